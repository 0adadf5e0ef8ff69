/*
 * Shows a broken egg at a given position, picking one of two animations at random and playing its
 * sound when the "sound" preference, which defaults to 1, is on; DestroyAfterAnimation removes the
 * object.
 */
using UnityEngine;

public class DropEggController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void setPosition(Vector3 pos)
	{
		if (Random.Range (0, 2) == 1) {
			GetComponent<Animator>().SetInteger("type",1);
			GetComponent<Animator>().Play("brokenEgg",0,0);
		} else {
			GetComponent<Animator>().SetInteger("type",2);
			GetComponent<Animator>().Play("brokenEgg2",0,0);
		}
		transform.position = pos;
		if (PlayerPrefs.GetInt ("sound", 1) == 1) {
			GetComponent<AudioSource>().Play();
		}

	}

	public void DestroyAfterAnimation()
	{
		Destroy (gameObject);
	}

}
