/*
 * Moves an egg through integer states: held, on the cannon, flying, fixed in the grid, falling,
 * destroyed, carried by a bird, or checking a cell. fire takes the gun's angle, then flies the egg
 * in its own rotated space under the egg layer. A hit on a stopped egg runs checknew, which rounds
 * the position to a grid cell and sets CHECKING. Each Update then asks GameManager.hasEgg about
 * that cell, repeats checknew while it is taken and snaps the egg into place with fixPosStop once
 * it is free. Cells follow x = -342 + 100i, plus 50 on odd rows, and y = 409 - 85j.
 */
using UnityEngine;
using UnityEngine.UI;

public class EggController : MonoBehaviour {
	public const int ON_HAND = 1;
	public const int ON_CANNON = 2;
	public const int FLYING = 3;
	public const int STOP = 4;
	public const int BREAK = 5;
	public const int FALLDOWN = 6;
	public const int DESTROY = 7;
	public const int ON_BIRD =8;
	public const int CHECKING = 9;
	public Vector3 speed= new Vector3(0,8,0);
	
	
	private GameObject EggLayer;
	private GameObject cannon;
	private Sprite[] styleEgg;
	private int style;
	public int state;
	private int maxRangeStyle = 2;
	/// <summary>
	/// These are the grid origin and pitch: setIndex(2, 1) places an egg at x -342 + 200 + 50 = -92
	/// and y 409 - 85 = 324.
	/// </summary>
	private int startPosI = -342;
	private int startPosJ = 409;

	private int w_h = 100;
	public int i;
	public int j;
	public int iTrigger;
	public int jTrigger;
	public int color;
	private RectTransform rt;

	private float angle;
	private bool onlySameLine;
	public bool moveUp;
	public bool moveDown;
	public bool fix;

	void Awake () {
		state = ON_HAND;
	}

	public void  initLayer(GameObject EggLayer,GameObject cannon)
	{
		this.EggLayer = EggLayer;
		this.cannon = cannon;
	}
	
	// Update is called once per frame
	void Update () {
		if (state == FLYING) {
			transform.Translate (speed * Time.deltaTime);
		} 
		else if (state == STOP) {
			
		} 
		
		else if (state == FALLDOWN) {
			transform.Translate(Vector3.down * 9  * Time.deltaTime);
			// setState(FALLDOWN) zeroes the rotation, so this Translate goes straight down; below
			// world y -4 the egg becomes DESTROY.
			if (transform.position.y < -4)
				state= DESTROY;
		}
		else if (state == CHECKING) {
			if (GameManager.getInstance ().hasEgg (i, j)) {
				checknew ();
			} else {
				state = STOP;
				fixPosStop ();
			}
		}	
	}

	public void setStyleEgg (Sprite[] styleEgg, int style,int maxRangeStyle) {
		this.styleEgg = styleEgg;
		this.style = style;
		this.maxRangeStyle = maxRangeStyle;
	}
	public void setIndex(int i,int j)
	{
		
		this.i = i;
		this.j = j;
		state = STOP;

		Destroy (GetComponent<Animator> ());

		if (j % 2 == 0) {
			transform.localPosition = new Vector3 (startPosI+i*w_h, startPosJ -j*85, transform.localPosition.z);
		} else {
			transform.localPosition = new Vector3 (startPosI+i*w_h+50, startPosJ -j*85, transform.localPosition.z);
		}
		
	}

	public void setStartPosition ()
	{
		rt = GetComponent<RectTransform> ();
		rt.localScale = new Vector3 (1.49190800f, 1.49190800f, 1.49190800f);
		rt.localPosition = new Vector3 (-96.0000f, -826f, 0);
		randomColor ();
	}

	public void setOnBird()
	{
		state = ON_BIRD;
		rt = GetComponent<RectTransform> ();
		rt.localScale = new Vector3 (0.6712359f, 0.6712359f, 0.6712359f);
		rt.localPosition = new Vector3 (7f, -35f, 0);
		Destroy (GetComponent<Animator>());
		setNextColor ();
	}
	
	void OnTriggerEnter2D (Collider2D other) {
		if (state == FLYING) {
			if (other.gameObject.tag == "Wall") {
				setAngle (-angle);
			} else if (other.gameObject.tag == "Grid") {

				state = STOP;
				
				// Hitting the grid edge puts the egg in row currentMinJ, with the column rounded
				// to the nearest 100-unit step from startPosI.
				j = GameManager.getInstance ().currentMinJ;
				float x = transform.localPosition.x;
				int diviX = (int)(x - startPosI)/ w_h;
				if ((x - startPosI) % w_h >= w_h/2) {
					diviX++; 
				}
				i = diviX;
				fixPosStop ();
			}else if (other.gameObject.tag == "Egg" && other.gameObject.GetComponent<EggController>().getState() == STOP) {
				checknew ();
			} else if (other.gameObject.tag == "Bird" && other.gameObject.GetComponent<BirdController>().state == BirdController.FLYING) {
				// A bird counts only while FLYING; both the shot egg and the egg the bird carries
				// end up DESTROY.
				state =DESTROY;
				other.gameObject.GetComponent<BirdController>().destroyEgg();
			}
		} else if (state == STOP) {
		}
	}

	void checknew()
	{
		state = CHECKING;
		// Translate works in the egg's rotated space, so this steps it back along its flight path,
		// and repeated calls from CHECKING keep backing it up until the computed cell is free.
		transform.Translate (new Vector3(0,-8,0) * Time.deltaTime);
		float y = transform.localPosition.y;
		// The cast happens before the division, so y 260 gives (int)149 / 85 = 1 with remainder
		// 64, which is above 40 and rounds j up to 2.
		int diviY = (int)(startPosJ-y)/85;
		Debug.Log ("divY = " + diviY);
		Debug.Log ("startPosJ- currentY = "+ (startPosJ-y)%85);
		// In endless mode the grid scrolls, so y can lie above startPosJ and the remainder can be
		// negative. Rounding therefore uses its magnitude and moves toward the side the egg is on.
		if (GameManager.getInstance().gameMode == GameManager.MODE_ENDLESS) {
			if (Mathf.Abs((startPosJ - y) % 85) >= 40) {
				if (startPosJ < y)
					diviY--;
				else 
					diviY++;
			}
		} else {
			if ((startPosJ - y) % 85 > 40) {
				diviY++;
			}
		}
		j = diviY;
		if (j % 2 == 0) {
			float x = transform.localPosition.x;
			// On an even row x -150 gives 192 / 100 = 1 with remainder 92, which is at least 50,
			// so i becomes 2; odd rows subtract the 50 offset first.
			int diviX = (int)(x - startPosI)/ w_h;
			if ((x - startPosI) % w_h >= w_h/2) {
				diviX++; 
			}
			i = diviX;
		} else {
			float x = transform.localPosition.x;
			int diviX = (int)(x - startPosI-50)/ w_h;
			if ((x - startPosI-50) % w_h >= w_h/2) {
				diviX++; 
			}
			i = diviX;
		}

	}

	private bool isSameLine(GameObject gameObject)
	{
		if (Mathf.Abs(transform.localPosition.y - gameObject.transform.localPosition.y) < 24) { 
			return true;
		} else {
			return false;
		}
	}

	private void fixPosStop()
	{
		state = STOP;
		if (j % 2 == 0) {
			transform.localPosition = new Vector3 (startPosI+i*w_h, startPosJ -j*85, transform.localPosition.z);
		} else {
			transform.localPosition = new Vector3 (startPosI+i*w_h+50, startPosJ -j*85, transform.localPosition.z);
		}
		GameManager.getInstance ().removeEgg (gameObject);




	}
	public void setAngle(float angle)
	{
		this.angle = angle;
		transform.rotation =  Quaternion.Euler(new Vector3(0,0,angle));
	}

	public void setAngleFromCannon(float angle)
	{
		if (state == ON_CANNON) {
			this.angle = angle;
			transform.rotation = Quaternion.Euler (new Vector3 (0, 0, angle));
		}
		
	}
	public void setState(int state)
	{
		this.state = state;
		if (state == FALLDOWN) {
			transform.rotation = Quaternion.Euler (new Vector3 (0, 0, 0));
		}
	}

	public int getState()
	{
		return state;
	}
	
	public void fire()
	{
		// ON_CANNON is set first because setAngleFromCannon ignores other states; readyOnCannon
		// then seats the egg at the muzzle under the cannon, and reparenting to EggLayer keeps
		// that world position as the launch point.
		state = ON_CANNON;
		setAngleFromCannon (cannon.GetComponentInParent<GunController>().angle);
		readyOnCannon ();
		state = FLYING;
	
		transform.parent = EggLayer.transform;
		
	}

	public void moveToCannon() {
		GetComponent<Animator> ().SetBool ("moveOnHand", false);
		GetComponent<Animator> ().Play ("EggMoveToCannon", 0, 0);

	}
	public void readyOnCannon()
	{
		Destroy (GetComponent<Animator> ());
		state = ON_CANNON;
		transform.parent = cannon.transform;

		if (rt == null) {
			rt = GetComponent<RectTransform>();
		}
		rt.localPosition = new Vector3(-0.28089330f,15.31769000f,0);
	}
	public void readyOnHand()
	{
		state = ON_HAND;

	}
	public void setNextColor()
	{
		// Uses the index one past randomColor's range: with style 1 and maxRangeStyle 2, random
		// eggs use sprites 16 or 17 and this picks 18.
		color = maxRangeStyle;
		GetComponent<Image>().sprite = styleEgg [style * 8 + 8 + color];
	}

	public void randomColor()
	{
		color = Random.Range(0,maxRangeStyle);
		GetComponent<Image>().sprite = styleEgg [style  * 8  + 8 + color];
	}
	public bool isSame(EggController egg)
	{
		if (egg.i == i && egg.j == j) {
			return true;
		} else {
			return false;
		}
	}
}
