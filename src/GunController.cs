/*
 * Aims and fires the egg the cannon holds. Start reads the "styleGun" preference, which defaults
 * to 1, to show one of three cannon pivots and its fire animation. While the pointer is held, each
 * Update turns the cannon toward it and passes the angle to the egg. On release it calls the egg's
 * fire, replays the fire animation and plays the button sound if sound is on. No input is read
 * without an egg or while GameManager reports pause or game over.
 */
using UnityEngine;

public class GunController : MonoBehaviour {

	public GameObject cannon;
	public GameObject pivot1;
	public GameObject pivot2;
	public GameObject pivot3;
	private GameObject egg;
	private Vector3 mouse_pos;
	private Vector3 object_pos;
	private Transform target;
	public float angle;
	private bool startDrag ;
	private int styleGun;
	private int maxAngle = -55;
	private int minAngle = 55;
	private AudioSource audioButton;
	private bool enableSound;
	// Use this for initialization
	void Start () {
		startDrag = false;
		styleGun = PlayerPrefs.GetInt("styleGun",1);
		setStyleGun (styleGun);
		audioButton = GetComponent <AudioSource>();
		enableSound = (PlayerPrefs.GetInt ("sound", 1) == 1);

	}

	private void setStyleGun(int style)
	{
		// A style outside 1 to 3 leaves the pivots as they are and plays no animation.
		switch (style) {
		case 1:
			pivot1.SetActive(true);
			pivot2.SetActive(false);
			pivot3.SetActive(false);
			break;
		case 2:
			pivot1.SetActive(false);
			pivot2.SetActive(true);
			pivot3.SetActive(false);
			break;
		case 3:
			pivot1.SetActive(false);
			pivot2.SetActive(false);
			pivot3.SetActive(true);
			break;
		}
		playAnimation (style);
	}

	private void playAnimation(int style)
	{
		switch (style) {
		case 1:
			cannon.GetComponent<Animator>().SetInteger("type",1);
			cannon.GetComponent<Animator>().Play("fireCannon",0,0);
			break;
		case 2:
			cannon.GetComponent<Animator>().SetInteger("type",2);
			cannon.GetComponent<Animator>().Play("firecanon2",0,0);
			break;
		case 3:
			cannon.GetComponent<Animator>().SetInteger("type",3);
			cannon.GetComponent<Animator>().Play("firecanon3",0,0);
			break;
		}
	}
	public void setEggOnCannon(GameObject egg)
	{
		this.egg = egg;
	}
	public GameObject getEggOnCannon()
	{
		return egg;
	}
	// Update is called once per frame
	void Update () {
		if (egg == null || GameManager.getInstance().isPause || GameManager.getInstance().isGameOver ) {
			return;
		}

		if (Input.GetMouseButtonDown(0)) {
			startDrag = true;
		} else if (Input.GetMouseButtonUp(0)) {
			startDrag = false;
			egg.GetComponent<EggController>().fire();
			playAnimation (styleGun);
			if (enableSound) {
				audioButton.Play ();
			}
		} 
		if(startDrag){
			mouse_pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			object_pos = cannon.transform.position;
			// Atan2 gives 90 degrees for straight up. Subtracting 90 makes 0 point up, and the
			// result is clamped to ±55. For example, a pointer at 120 degrees gives 30, and one at
			// 170 degrees gives 55. Below the left side, -170 is taken as 190, so it gives 55 too.
			angle =  Mathf.Atan2(mouse_pos.y - object_pos.y, mouse_pos.x - object_pos.x) * Mathf.Rad2Deg;
			if(angle < -90){
				angle += 360;
			}
			if(angle-90 > 55){
				angle = 55;
			}else if(angle - 90 < - 55){
				angle = - 55;
			}else{
				angle-=90;
			}
			cannon.transform.rotation = Quaternion.Euler(new Vector3(0,0,angle));
			// The egg follows only while it is ON_CANNON, because setAngleFromCannon ignores other
			// states.
			egg.GetComponent<EggController>().setAngleFromCannon(angle);
		}
	}
}
