/*
 * Draws one shop entry in one of three looks, in use, unlocked, or locked with its price, by
 * toggling its child objects; Awake applies the inspector values. onClickUse marks the entry in
 * use and reports its id to Shopmanager as a gun or an item choice, while onClickUnlock hands the
 * entry itself to Shopmanager.
 */
using UnityEngine;
using UnityEngine.UI;

public class itemShopObject : MonoBehaviour {
	public const int TYPE_DINO_1 = 1;
	public int id;
	public int price;
	public bool isUnlock;
	public bool isUse;
	public  bool isGun;
	public GameObject bgActive;
	public GameObject bgWhite;
	public GameObject item;
	public GameObject itemActive;
	public GameObject used;
	public GameObject imgLock;
	public GameObject btnUse;
	public GameObject priceImage;
	public GameObject activeEff;
	// Use this for initialization
	void Awake (){
		setState (isUnlock, isUse, price);
	}

	/// <summary>
	/// Draws from its arguments rather than the fields; the callers shown here pass the fields.
	/// </summary>
	public void setState(bool isUnlock, bool isUse, int price)
	{
		// isUse is checked before isUnlock, so an entry in use shows as used even when isUnlock is
		// false.
		if (isUse) {
			bgActive.SetActive (true);
			bgWhite.SetActive (false);
			item.SetActive (false);
			itemActive.SetActive (true);
			activeEff.SetActive (true);
			used.SetActive (true);
			imgLock.SetActive (false);
			btnUse.SetActive (false);
			priceImage.SetActive(false);
		} else if (isUnlock ) {
			bgActive.SetActive (true);
			bgWhite.SetActive (false);
			item.SetActive (false);
			itemActive.SetActive (true);
			activeEff.SetActive (false);
			used.SetActive (false);
			imgLock.SetActive (false);
			btnUse.SetActive (true);
			priceImage.SetActive(false);
		} else {
			bgActive.SetActive (false);
			bgWhite.SetActive (true);
			activeEff.SetActive (false);
			item.SetActive (true);
			itemActive.SetActive (false);
			used.SetActive (false);
			imgLock.SetActive (true);
			btnUse.SetActive (false);
			priceImage.SetActive(true);
			// The price text is written only in the locked look.
			priceImage.transform.Find("Text").GetComponent<Text>().text = price+"";
		}
	}
	// Update is called once per frame
	void Update () {
	}

	public void setUnUse ()
	{
		// A locked entry ignores this and keeps its look.
		if (isUnlock) {
			isUse = false;
			setState (isUnlock, isUse, price);
		}
	}
	public void setUse()
	{
		isUse = true;
		setState (isUnlock, isUse, price);
	}

	public void onClickUse()
	{
		Shopmanager.getInstance ().playsound ();
		isUse = true;
		setState (isUnlock, isUse, price);
		if (isGun) {
			Shopmanager.getInstance().setSelectGun (id);
		}
		else {
			Shopmanager.getInstance().setSelectItem(id);
		}
	}

	public void onClickUnlock()
	{
		Shopmanager.getInstance ().onclickUnlock (this);
	}
	public void initItem()
	{
		setState (isUnlock, isUse, price);
	}
}
