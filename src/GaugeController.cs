using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shot gauge of a puzzle level: fills with each shot and, once full, brings the grid down one row.
/// </summary>
public class GaugeController : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		if (GameManager.getInstance () != null && GameManager.getInstance ().gameMode == GameManager.MODE_PUZZULE) {
			if (GameManager.getInstance ().getPercent () >= 1) {
				GameManager.getInstance ().downGate ();
			}
			GetComponent<Image> ().fillAmount = GameManager.getInstance ().getPercent ();
		}
	}
}
