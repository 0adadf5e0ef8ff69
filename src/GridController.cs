using UnityEngine;

public class GridController : MonoBehaviour {
	private float startPos;
	// Use this for initialization
	void Start () {
		startPos = transform.localPosition.y;
	}
	
	// Update is called once per frame
	void Update () {
		if (GameManager.getInstance () != null) {
			// Only endless mode scrolls, and it pauses while isWarning is set. With more lines the
			// descent gets slower.
			if (GameManager.getInstance ().gameMode == GameManager.MODE_ENDLESS && !GameManager.getInstance ().isWarning) {
				int lineEgg = GameManager.getInstance ().getLineEgg ();
				if (lineEgg < 7) {
					transform.Translate (new Vector3 (0, -0.25f, 0) * Time.deltaTime);
				} else if (lineEgg < 16) {
					transform.Translate (new Vector3 (0, -0.1f, 0) * Time.deltaTime);
				} else {
					transform.Translate (new Vector3 (0, -0.075f, 0) * Time.deltaTime);
				}
				// Each 85 units of descent equals one grid row. That triggers a new row and resets
				// the reference point.
				if (transform.localPosition.y - startPos < -85) {
					startPos = transform.localPosition.y;
					GameManager.getInstance ().addMoreEndLessEgg ();
				}
			}
		}
	}



}
