/*
 * Runs the shop scene, where stars are spent on dino, egg and gun styles and more stars are earned
 * by watching a rewarded ad. Start rebuilds every item's state from PlayerPrefs: the selected
 * style ids, the unlock flags by position, and a star balance that countStar computes rather than
 * reads. onclickUnlock remembers the tapped item and opens the confirm popup, and onclickBuy then
 * charges for it and saves the unlock. Update slides between the dino and egg pages and refreshes
 * the ad cooldown clock each frame through checkEnoughTime. ShowRewardedAd and notEnoughMoney use
 * the same check to gate the ad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;

public class Shopmanager : MonoBehaviour
{
    /// <summary>
    /// Unlock flags by array position, loaded in Start from keys such as "unlockegg0". Position 0
    /// is always treated as unlocked.
    /// </summary>
    private bool[] listUnlockEgg;
    private bool[] listUnlockGun;
    private bool[] listUnlockDino;
    /// <summary>
    /// Set in Update on every frame and returned by getInstance, so callers of getInstance rely on
    /// at least one Update having run.
    /// </summary>
    public static Shopmanager instance;
    /// <summary>
    /// True while a page slide is animating. OnNextPage and OnBackPage ignore taps until Update
    /// clears it.
    /// </summary>
    private bool slideDing = false;
    private static int PAGE_DINO = 0,PAGE_EGG=1;
    private int currentPage;

    /// <summary>
    /// Slide direction: -1 moves the pages left for the next page, and 1 moves them right for the
    /// previous page.
    /// </summary>
    private int dir;
    public GameObject parentDino, parentEgg;
    public GameObject[] dino,eggs,guns;
    private int styleEgg, styleDino, styleGun;
    public int numStar;
    public Text txtNumStar;

    public Text textTime;
    private AudioSource audioButton;
    public GameObject musicLoop,popupVideo,popupConfirm;
    /// <summary>
    /// Slide velocity along x in units per second. drawItemOnPage resets it to 8, and Update
    /// multiplies it by 1.1 on each frame.
    /// </summary>
    private Vector3 speed = new Vector3(8f,0f,0f);
    /// <summary>
    /// Ad cooldown in minutes. checkEnoughTime converts it into 100-nanosecond file-time ticks.
    /// </summary>
    private long delaytime = 2;
    /// <summary>
    /// The item from the last onclickUnlock, which onclickBuy then charges for.
    /// </summary>
    private itemShopObject itemPrice;
    /// <summary>
    /// Blocks a second ShowRewardedAd while a video's result is still pending.
    /// </summary>
    private bool videoShowed = false;


    public static Shopmanager getInstance()
    {
        return instance;
    }

    // Use this for initializations
    void Start()
    {
        currentPage = PAGE_DINO;
        styleEgg = PlayerPrefs.GetInt("styleEgg", 1);
        styleDino = PlayerPrefs.GetInt("styleDino", 1);
        styleGun = PlayerPrefs.GetInt("styleGun", 1);
        initValueUnlockEgg();
        initValueUnlockDino();
        initValueUnlockGun();

        // The selected id is forced to used and unlocked even if its flag is unset. Every other
        // item takes the flag at its array position, so eggs, dino and guns can hold at most 6, 3
        // and 3 entries.
        for (int i = 0; i < eggs.Length; i++)
        {
            itemShopObject tmp = eggs[i].GetComponent<itemShopObject>();
            if (tmp.id == styleEgg)
            {
                tmp.isUse = true;
                tmp.isUnlock = true;
            }
            else
            {
                tmp.isUse = false;
                tmp.isUnlock = listUnlockEgg[i];
            }
            tmp.initItem();

        }
        for (int i = 0; i < dino.Length; i++)
        {
            itemShopObject tmp = dino[i].GetComponent<itemShopObject>();
            if (tmp.id == styleDino)
            {
                tmp.isUse = true;
                tmp.isUnlock = true;
            }
            else
            {
                tmp.isUse = false;
                tmp.isUnlock = listUnlockDino[i];
            }
            tmp.initItem();

        }
        for (int i = 0; i < guns.Length; i++)
        {
            itemShopObject tmp = guns[i].GetComponent<itemShopObject>();
            if (tmp.id == styleGun)
            {
                tmp.isUse = true;
                tmp.isUnlock = true;
            }
            else
            {
                tmp.isUse = false;
                tmp.isUnlock = listUnlockGun[i];
            }
            tmp.initItem();

        }
        // The balance is derived, not stored. On each Start countStar recomputes it from earned,
        // video and spent totals.
        numStar = countStar();
        txtNumStar.text = numStar + "";
        // Sets the cooldown label right away instead of waiting for the first Update.
        checkEnoughTime();
        audioButton = GetComponent<AudioSource>();
      
        if(PlayerPrefs.GetInt("music", 1)==1)
        {
            musicLoop.SetActive(true);
        }
        else
        {
            musicLoop.SetActive(false);
        }
    }

    /// <summary>
    /// tính số lượng sao từ xưa đến nay để xem còn bnh sao
    /// </summary>
    /// <returns></returns>
    private int countStar()
    {
        // Sums the stars saved under Star1 to Star36, adds the stars earned from videos and
        // subtracts the stars spent. For example, 20 earned, 3 from videos and 10 used gives 13.
        int num = 0;
        int usedStar = PlayerPrefs.GetInt("usedStar", 0);
        int watchVideoStar = PlayerPrefs.GetInt("watchVideoStar", 0);
        for (int i = 1; i <= 36; i++)
        {
            num = num + PlayerPrefs.GetInt("Star" + i, 0);
        }
        return num + watchVideoStar - usedStar;
    }
    private void initValueUnlockEgg()
    {
        // Keys run from unlockegg0 to unlockegg5. Index 0 is set to true after loading, so the
        // first egg counts as unlocked whatever was saved.
        listUnlockEgg = new bool[6];
        for (int i = 0; i < listUnlockEgg.Length; i++)
        {
            listUnlockEgg[i] = PlayerPrefs.GetInt("unlockegg" + i, 0) == 1;
        }
        listUnlockEgg[0] = true;
    }
    private void initValueUnlockDino()
    {
        listUnlockDino = new bool[3];
        for (int i = 0; i < listUnlockDino.Length; i++)
        {
            listUnlockDino[i] = PlayerPrefs.GetInt("unlockdino" + i, 0) == 1;
        }
        listUnlockDino[0] = true;
    }
    private void initValueUnlockGun()
    {
        listUnlockGun = new bool[3];
        for (int i = 0; i < listUnlockGun.Length; i++)
        {
            listUnlockGun[i] = PlayerPrefs.GetInt("unlockgun" + i, 0) == 1;
        }
        listUnlockGun[0] = true;
    }
    // Update is called once per frame
    void Update()
    {
        instance = this;
        if (slideDing)
        {
            // Speed grows by 10% each frame, so the slide speeds up until the page arrives.
            speed =speed*1.1f;
            // Both parents move on every frame, but only the current page's parent is tested
            // against x = 0 and snapped there, which ends the slide.
            parentDino.transform.Translate(dir * speed * Time.deltaTime);
            parentEgg.transform.Translate(dir * speed * Time.deltaTime);
            if (currentPage == PAGE_DINO)
            {
                if (dir == -1)
                {
                    // A page coming from x = 1200 with dir -1 stops on the frame it reaches or
                    // passes 0, and snapping it to exactly 0 removes any overshoot.
                    if (parentDino.transform.localPosition.x <= 0f)
                    {
                        parentDino.transform.localPosition = new Vector3(0f, 0f, 0f);
                        slideDing = false;
                    }
                }
                if (dir == 1)
                {
                    if (parentDino.transform.localPosition.x >= 0f)
                    {
                        parentDino.transform.localPosition = new Vector3(0f, 0f, 0f);
                        slideDing = false;
                    }
                }
            }
            else if(currentPage == PAGE_EGG)
            {
                if (dir == -1)
                {
                    if (parentEgg.transform.localPosition.x <= 0f)
                    {
                        parentEgg.transform.localPosition = new Vector3(0f, 0f, 0f);
                        slideDing = false;
                    }
                }
                if (dir == 1)
                {
                    if (parentEgg.transform.localPosition.x >= 0f)
                    {
                        parentEgg.transform.localPosition = new Vector3(0f, 0f, 0f);
                        slideDing = false;
                    }
                }

            }
        }
        // Runs on every frame so the countdown label keeps ticking.
        checkEnoughTime();
    }

    public void playsound()
    {
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            audioButton.Play();
        }
    }
    public void OnclickExit()
    {
        // Leaving is safe at any time, because selections and purchases are written to PlayerPrefs
        // as soon as they happen.
        SceneManager.LoadScene("Menu");
    }
    /// <summary>
    /// next trang
    /// </summary>
    public void OnNextPage()
    {
        if (slideDing == true)
        {
            return;
        }

        slideDing = true;
        // With only two pages, next and back both toggle. From PAGE_EGG (1), the increment gives
        // 2, which wraps to PAGE_DINO (0).
        currentPage++;
        if (currentPage > PAGE_EGG)
        {
            currentPage = PAGE_DINO;
        }
        dir = -1;
        drawItemOnPage();
    }
    /// <summary>
    /// back trang
    /// </summary>
    public void OnBackPage()
    {
        if (slideDing == true)
        {
            return;
        }

        slideDing = true;
        currentPage--;
        if (currentPage < PAGE_DINO)
        {
            currentPage = PAGE_EGG;
        }
        dir = 1;
        drawItemOnPage();
    }
    public void drawItemOnPage()
    {
        // Each slide starts again at the base speed, because Update raised it during the previous
        // slide.
        speed = new Vector3(8f,0f,0f);
        if (currentPage == PAGE_DINO)
        {
            if (dir == -1)
            {
                // With dir -1 the incoming page starts 1200 units to the right and moves left to
                // 0. With dir 1 it starts at -1200 and moves right.
                parentDino.transform.localPosition = (new Vector3(1200f, 0f, 0f));
            }
            else
            {
                parentDino.transform.localPosition = (new Vector3(-1200f, 0f, 0f));
            }

        }
        else if (currentPage == PAGE_EGG)
        {
            if (dir == -1)
            {
                parentEgg.transform.localPosition = (new Vector3(1200f, 0f, 0f));
            }
            else
            {
                parentEgg.transform.localPosition = (new Vector3(-1200f, 0f, 0f));
            }
        }
    }

    /// <summary>
    /// click cho phép sử dụng
    /// </summary>
    /// <param name="id"></param>
    public void setSelectItem(int id)
    {
        // Any page other than the dino page is treated as the egg page. Guns go through
        // setSelectGun instead.
        if (currentPage == PAGE_DINO)
        {
            selectDino(id);
            // Saved at once, so the next Start marks this id as the one in use.
            PlayerPrefs.SetInt("styleDino", id);
        }
        else
        {
            selectEgg(id);
            PlayerPrefs.SetInt("styleEgg", id);
        }
        
    }
    /// <summary>
    /// sau khi mở khóa
    /// </summary>
    /// <param name="id"></param>
    public void setUnlockItem(int id)
    {
        // onclickBuy has already lowered numStar, so this line only refreshes the label.
        txtNumStar.text = numStar + "";
        if (currentPage == PAGE_DINO)
        {
            // The key index is id - 1, while Start reads flags by array position, so the two match
            // when the item at position i carries id i + 1.
            PlayerPrefs.SetInt("unlockdino" + (id-1), 1);
        }
        else 
        {
            PlayerPrefs.SetInt("unlockegg" + (id - 1), 1);
        }
    }
    /// <summary>
    /// gun
    /// </summary>
    /// <param name="id"></param>
    public void setSelectGun(int id)
    {
        // Marks the gun with this id as in use and every other gun as not in use, then saves the
        // choice.
        for (int i = 0; i < guns.Length; i++)
        {
            itemShopObject tmp = guns[i].GetComponent<itemShopObject>();
            if (tmp.id == id)
            {
                tmp.setUse();
            }
            else
            {
                tmp.setUnUse();
            }
        }
        PlayerPrefs.SetInt("styleGun", id);
    }
    /// <summary>
    /// khi mở khóa
    /// </summary>
    /// <param name="id"></param>
    public void setUnlockGun(int id)
    {
        txtNumStar.text = numStar + "";
        PlayerPrefs.SetInt("unlockgun" + (id - 1), 1);
    }
    /// <summary>
    /// số sao ko đủ hiển thị video
    /// </summary>
    public void notEnoughMoney()
    {
        // The video popup opens only after the cooldown has passed. Otherwise nothing opens,
        // though the clock label is still refreshed.
        if(checkEnoughTime())
        popupVideo.SetActive(true);
    }
    /// <summary>
    /// click phần unlock starEater
    /// </summary>
    /// <param name="item"></param>
    public void onclickUnlock(itemShopObject item)
    {
        playsound();
        itemPrice = item;
            // The balance is checked here and not in onclickBuy, so the confirm popup is reached
            // only with enough stars.
            if (numStar >= itemPrice.price)
            {
                popupConfirm.SetActive(true);
            }
            else
            {
                notEnoughMoney();
            }
    }
    /// <summary>
    /// click nút 
    /// </summary>
    public void onclickBuy()
    {
        // Charges both the live balance and the saved usedStar total, so countStar gives the same
        // balance next time. With 13 stars and a price of 5, 8 are left and usedStar goes from 10
        // to 15, so the next count is 20 + 3 - 15 = 8.
        getInstance().numStar = getInstance().numStar - itemPrice.price;
        int spend = PlayerPrefs.GetInt("usedStar", 0);
        PlayerPrefs.SetInt("usedStar", spend + itemPrice.price);
        itemPrice.isUnlock = true;
        // Hands the new unlocked state to the item through setState before the flag is saved.
        itemPrice.setState(itemPrice.isUnlock, itemPrice.isUse, itemPrice.price);
        // Guns and dino or egg items use separate key families, so this branch picks which unlock
        // key to write.
        if (itemPrice.isGun)
        {
             setUnlockGun(itemPrice.id);
        }
        else
        {
            setUnlockItem(itemPrice.id);
        }
        popupConfirm.SetActive(false);
    }
    public void closePopup()
    {
        getInstance().playsound();
        popupVideo.SetActive(false);
        popupConfirm.SetActive(false);
    }
    /// <summary>
    /// region dino
    /// </summary>
    /// <param name="id"></param>
    private void selectDino(int id)
    {
        for (int i = 0; i < dino.Length; i++)
        {
            itemShopObject tmp = dino[i].GetComponent<itemShopObject>();
            if (tmp.id == id)
            {
                tmp.setUse();
            }
            else
            {
                tmp.setUnUse();
            }
        }
    }
   /// <summary>
   /// eggs
   /// </summary>
   /// <param name="id"></param>
    private void selectEgg(int id)
    {
        for (int i = 0; i < eggs.Length; i++)
        {
            itemShopObject tmp = eggs[i].GetComponent<itemShopObject>();
            if (tmp.id == id)
            {
                tmp.setUse();
            }
            else
            {
                tmp.setUnUse();
            }
        }
    }
    /// <summary>
    /// check draw clock
    /// </summary>
    /// <returns></returns>
    private bool checkEnoughTime()
    {

        // Both times are file-time ticks of 100 nanoseconds. A missing lastTime parses as 0, so a
        // fresh install counts as past the cooldown.
        long currentTime = DateTime.Now.ToFileTimeUtc();
        long previousTime = long.Parse(PlayerPrefs.GetString("lastTime","0"));
        // 2 minutes times 600,000,000 ticks per minute gives 1,200,000,000 ticks, which is 120
        // seconds.
        long delayTicks = delaytime * 600000000;
        long numDelay = currentTime - previousTime;
        
        // Once the cooldown has passed, the label offers 3 stars and the method reports that an ad
        // may be shown.
        if (numDelay > delayTicks)
        {
            textTime.text = 3 + " Free";
            return true;
        }
        else
        {
            long delayRemainer = delayTicks - numDelay;
            // Example: with 90 s left, delayRemainer is 900,000,000. numMinute is 1, and
            // the remainder of 300,000,000 ticks gives 30 seconds, so the text reads "01:30".
            long numMinute = delayRemainer / 600000000;
            long remainTicks = (delayRemainer % 600000000);
            // Under 10 seconds (100,000,000 ticks) the seconds get a leading zero. With 65 s left
            // this gives 1 minute and 50,000,000 ticks, shown as "01:05".
            if (remainTicks < 100000000)
            {
                textTime.text = "0" + (numMinute) + ":" + "0" + remainTicks / 10000000;
            }
            else
            {
                textTime.text = "0" + (numMinute) + ":" + (remainTicks / 10000000);
            }
        }
        return false;
    }
    /// <summary>
    /// region advertisement
    /// </summary>
    public void ShowRewardedAd()
    {
        getInstance().playsound();
        popupVideo.SetActive(false);
        // Requires the cooldown to be over and no earlier video still waiting for its result.
        if (checkEnoughTime()  && !videoShowed)
        {

            if (Advertisement.IsReady("rewardedVideo"))
            {
                // The outcome arrives later in HandleShowResult, which is where stars are granted.
                var options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show("rewardedVideo", options);
                // This is set after Show returns. The result callback resets it, whatever the result.
                videoShowed = true;
            }
            else
            {
                StaticInterop.showToast("Cannot load Video. Try later!");
            }
        }
        else
        {
            StaticInterop.showToast("Please wait for countdown clock.");
        }
    }
    private void HandleShowResult(ShowResult result)
    {
        // Cleared first so that another video can be requested whatever the outcome.
        videoShowed = false;
        switch (result)
        {
            case UnityEngine.Advertisements.ShowResult.Finished:
                {
                    // Only a finished video restarts the cooldown, by saving the current time.
                    // Skipped or failed videos leave lastTime unchanged.
                    PlayerPrefs.SetString("lastTime", DateTime.Now.ToFileTimeUtc() + "");
                    numStar = numStar + 3;
                    // The 3 stars go both to numStar and to the saved watchVideoStar total, which
                    // countStar adds back on the next Start.
                    PlayerPrefs.SetInt("watchVideoStar", PlayerPrefs.GetInt("watchVideoStar", 0) + 3);
                    txtNumStar.text = numStar + "";
                    break;
                }
            case UnityEngine.Advertisements.ShowResult.Skipped:
                {
                    StaticInterop.showToast("You must watch full video to get coin.");
                    break;
                }
            case UnityEngine.Advertisements.ShowResult.Failed:
                {
                    StaticInterop.showToast("You must watch full video to get coin");
                   break;
                }
        }
    }
}
