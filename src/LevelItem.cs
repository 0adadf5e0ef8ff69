/*
 * Shows one level button, either unlocked with its number and stars or locked. On click it stores
 * the level under the "level" preference and loads the "GamePlay" scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour {

	public int level;
	public bool isActive;
	public int numStar;

	public GameObject Objactive;
	public GameObject ObjLock;
	public GameObject ObjstarParent;

	public GameObject star1;
	public GameObject star2;
	public GameObject star3;

	public GameObject star1Deactive;
	public GameObject star2Deactive;
	public GameObject star3Deactive;
	// Use this for initialization
	void Start () {
	
	}

	public void initLevel(int level,bool isActive, int numStar)
	{
		// Only level is stored; the button is drawn from the isActive and numStar arguments, not
		// from the fields.
		this.level = level;
		if (isActive) {
			Objactive.SetActive (true);
			ObjLock.SetActive (false);
			Objactive.transform.Find ("Text").GetComponent<Text> ().text = level + "";
			// Zero stars hides the whole star row, so setActiveStar always gets at least 1 from
			// here.
			if (numStar == 0) {
				ObjstarParent.SetActive (false);
			} else {
				ObjstarParent.SetActive (true);
				setActiveStar(numStar);
			}
		} else {
			Objactive.SetActive (false);
			ObjstarParent.SetActive (false);
			ObjLock.SetActive (true);
		}
	}

	private void setActiveStar(int numStar)
	{
		// star1 is switched on but never off, unlike the other two; numStar 2 lights stars one and
		// two and dims star three.
		if (numStar >= 1) {
			star1.SetActive (true);
			star1Deactive.SetActive (false);
		}
		if (numStar >= 2) {
			star2.SetActive (true);
			star2Deactive.SetActive (false);
		} else {
			star2.SetActive (false);
			star2Deactive.SetActive (true);
		}
		if (numStar >= 3) {
			star3.SetActive (true);
			star3Deactive.SetActive (false);
		} else {
			star3.SetActive (false);
			star3Deactive.SetActive (true);
		}

	}
	// Update is called once per frame
	void Update () {

	}

	public void onClick()
	{
		PlayerPrefs.SetInt("level",level);
		SceneManager.LoadScene("GamePlay");
	}


}
