/*
 * Moves a bird through a small state machine run from Update, and only while isfullEgg is false.
 * reset picks a random speed, a rise count and a launch angle, then sets DOWN. DOWN sinks the bird
 * until it is below y -1100, and randomPosition then puts it back at y -1200 and switches it to
 * UP, or to FLYING once the rise count runs out. UP climbs until maxUpPosition and returns to
 * DOWN, and FLYING moves diagonally, mirrored by "Wall" triggers.
 */
using UnityEngine;

public class BirdController : MonoBehaviour {

	
	public const int PRE_FLY = 0;
	public const int FLYING = 1;
	public const int UP = 2;
	public const int DOWN = 3;
	public const int DIE = 4;

	public int state;
	private Vector3 speed;
	private float angle;
	private int maxUpPosition;
	private float speedUp;

	public GameObject egg;
	public bool isfullEgg;
	private int numberPre = 5;
	// Use this for initialization
	void Start () {

	}

	public void reset(GameObject egg)
	{
		speedUp = Random.Range (1.4f,5);
		numberPre = Random.Range (2,4);
		state = DOWN;
		randomPosition ();
		// Whole degrees from 10 to 54 become radians; for 30 degrees speed is (0.5, 0.866), mostly
		// up and leaning right.
		angle = Random.Range (10, 55) * Mathf.PI / 180;
		speed = new Vector3 (Mathf.Sin(angle),Mathf.Cos(angle),0);
		this.egg=egg;
	}

	
	// Update is called once per frame
	void Update () {
		if (!isfullEgg) {
			if (state == FLYING) {

				transform.Translate (speed * speedUp * Time.deltaTime);
				
			} else if (state == UP) {
			
				transform.Translate (Vector3.up * Time.deltaTime);
			
				if (transform.localPosition.y > maxUpPosition){
					state=DOWN;
				}
			} else if (state == DOWN) {
			
				if (transform.localPosition.y < -1100) {
					Invoke ("randomPosition",0.5f);
				}else{
					transform.Translate (Vector3.down * Time.deltaTime);
				}

			
			}
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (other.gameObject.tag == "Wall") {
			speed.x = -speed.x;
			transform.localScale = new Vector3(-transform.localScale.x,transform.localScale.y,transform.localScale.z);
		} 

	}

	void randomPosition () {

		if (state == DOWN) {
				transform.localScale = new Vector3(Mathf.Abs(-transform.localScale.x),transform.localScale.y,transform.localScale.z);
				state=UP;
				numberPre--;
				// With numberPre at 2 the calls give 1 and then 0, which are two rises, and the
				// next call gives -1 and switches to FLYING.
				if(numberPre<0){
					state=FLYING;
				}
				maxUpPosition = Random.Range (-900,-932);
				int x = Random.Range (-328,284);
				
				int y = -1200;
				transform.localPosition = new Vector2(x,y);
			}
	}

	public void destroyEgg()
	{
		egg.GetComponent<EggController>().setState(EggController.DESTROY);
		transform.localPosition = new Vector2(0,-1200);
		state = DIE;
	}

	public bool isOutScreen()
	{
		if (transform.localPosition.y > 1300) {
			return true;
		}
		return false;
	}
}
