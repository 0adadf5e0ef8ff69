/*
 * Drives the main menu. Start restores the sound and music toggles and the best score from
 * PlayerPrefs. The click handlers open or close the mode and difficulty layers, write the chosen
 * mode into PlayerPrefs and load the next scene. The keys "sound" and "music" hold 1 for on and
 * default to 1, and a button dimmed to alpha 0.5 marks a setting that is off. The flow is Play,
 * then Endless and a difficulty, or Play, then Puzzle. Back and the popup close handler each step
 * back one layer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{

    /// <summary>
    /// Scene references set in the inspector. inviBg, btnEndless, btnPuzzle and btnBack form the
    /// mode-choice layer that onClickPlay shows and onClickBack hides, and popUpMode is the popup
    /// that onClickEndless opens.
    /// </summary>
    public GameObject inviBg, btnEndless, btnPuzzle, popUpMode, btnBack, EggDropPrepab, effLayer, btnSound, btnMusic,musicLoop;
    public Text txtBest;
    /// <summary>
    /// Click sound source, taken from this GameObject in Start, so the click handlers depend on
    /// Start having run.
    /// </summary>
    private AudioSource audioButton;
    private int playMode = 0;
    // Use this for initialization
    void Start()
    {
        Image imgTmp = btnSound.GetComponent<Image>();
        Color mTmp = imgTmp.color;
        // The default of 1 means a fresh install starts with sound on and the button fully opaque.
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            mTmp.a = 1f;
            imgTmp.color = mTmp;
        }
        else
        {
            mTmp.a = 0.5f;
            imgTmp.color = mTmp;
        }
        Image imgTmp2 = btnMusic.GetComponent<Image>();
        Color mTmp2 = imgTmp2.color;
        // The music setting also switches musicLoop on or off, so the loop object's active state
        // mirrors the saved value from the first frame.
        if (PlayerPrefs.GetInt("music", 1) == 1)
        {
            mTmp2.a = 1f;
            imgTmp2.color = mTmp2;
            musicLoop.SetActive(true);
        }
        else
        {
            mTmp2.a = 0.5f;
            imgTmp2.color = mTmp2;
            musicLoop.SetActive(false);
        }
        // Only a positive best score is shown. A value of 0, which is also the default when
        // nothing was saved, clears the label.
        int mBest = PlayerPrefs.GetInt("best0", 0);
        if (mBest > 0)
        {
            txtBest.text = "Best: " + mBest;
        }
        else
        {
            txtBest.text = string.Empty;
        }
       audioButton= GetComponent<AudioSource>();

    }
    // Update is called once per frame
    void Update()
    {

    }
    public void onClickPlay()
    {
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            audioButton.Play();
        }
        // Opens the mode choice. onClickBack hides these same four objects again.
        inviBg.SetActive(true);
        btnEndless.SetActive(true);
        btnPuzzle.SetActive(true);
        btnBack.SetActive(true);
        playEffClick();
    }
    public void onLeader()
    {
        // Passes the stored best score, or 0 if none was saved, to StaticInterop.gotoLeaderBoard.
        StaticInterop.gotoLeaderBoard(PlayerPrefs.GetInt("best0", 0));
    }
    public void onClickEndless()
    {
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            audioButton.Play();
        }
        // Swaps the mode buttons for the popup. onClickClocePopup reverses exactly this swap and
        // leaves inviBg and btnBack showing.
        popUpMode.SetActive(true);
        btnEndless.SetActive(false);
        btnPuzzle.SetActive(false);
        playMode = GameManager.MODE_ENDLESS;
    }
    public void onClickPuzzle()
    {
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            audioButton.Play();
        }
        // Puzzle play goes through level selection instead of straight to a game scene.
        PlayerPrefs.SetInt("gameMode", GameManager.MODE_PUZZULE);
        SceneManager.LoadScene("levelSelect");
    }
    public void onClickShop()
    {
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            audioButton.Play();
        }
        SceneManager.LoadScene("Shop");
    }
    public void onClickRate()
    {
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            audioButton.Play();
        }
        StaticInterop.gotoStore();
    }
    public void onClickEasy()
    {
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            audioButton.Play();
        }
        // Every Endless difficulty stores MODE_ENDLESS, and only levelMode differs. The game
        // scene reads these keys after the load.
        PlayerPrefs.SetInt("gameMode", GameManager.MODE_ENDLESS);
        PlayerPrefs.SetInt("levelMode", GameManager.LEVEL_EASY);
        SceneManager.LoadScene("GamePlayEnless");
    }
    public void onClickNormal()
    {
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            audioButton.Play();
        }
        PlayerPrefs.SetInt("gameMode", GameManager.MODE_ENDLESS);
        PlayerPrefs.SetInt("levelMode", GameManager.LEVEL_NORMAL);
        SceneManager.LoadScene("GamePlayEnless");
    }
    public void onClickHard()
    {
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            audioButton.Play();
        }
        PlayerPrefs.SetInt("gameMode", GameManager.MODE_ENDLESS);
        PlayerPrefs.SetInt("levelMode", GameManager.LEVEL_HARD);
        SceneManager.LoadScene("GamePlayEnless");
    }
    public void onClickBack()
    {
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            audioButton.Play();
        }
        // Hides the mode layer but leaves popUpMode in whatever state it is in.
        inviBg.SetActive(false);
        btnEndless.SetActive(false);
        btnPuzzle.SetActive(false);
        btnBack.SetActive(false);
    }
    public void onClickClocePopup()
    {
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            audioButton.Play();
        }
        popUpMode.SetActive(false);
        btnEndless.SetActive(true);
        btnPuzzle.SetActive(true);
    }
    public void onClickSound()
    {
        // The toggle reads the stored value rather than a field, so the button state follows
        // PlayerPrefs even if another scene changed it.
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            PlayerPrefs.SetInt("sound", 0);
            Image imgTmp = btnSound.GetComponent<Image>();
            Color mTmp = imgTmp.color;
            mTmp.a = 0.5f;
            imgTmp.color = mTmp;
        }
        else
        {
            PlayerPrefs.SetInt("sound", 1);
            Image imgTmp = btnSound.GetComponent<Image>();
            Color mTmp = imgTmp.color;
            mTmp.a = 1f;
            imgTmp.color = mTmp;
            // The click plays only after sound is switched on, so turning sound off is silent and
            // turning it on is heard.
            audioButton.Play();
        }
    }
    public void onClickMusic()
    {
        // Here the click depends only on the sound setting and plays before the music state
        // changes.
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            audioButton.Play();
        }
        if (PlayerPrefs.GetInt("music", 1) == 1)
        {
            PlayerPrefs.SetInt("music", 0);
            Image imgTmp = btnMusic.GetComponent<Image>();
            Color mTmp = imgTmp.color;
            mTmp.a = 0.5f;
            imgTmp.color = mTmp;
            musicLoop.SetActive(false);
        }
        else
        {
            PlayerPrefs.SetInt("music", 1);
            Image imgTmp = btnMusic.GetComponent<Image>();
            Color mTmp = imgTmp.color;
            mTmp.a = 1f;
            imgTmp.color = mTmp;
            musicLoop.SetActive(true);
        }
    }
    private void playEffClick()
    {
        // Spawns three copies under effLayer. One stays at the prefab's own local position, and
        // the other two are moved one unit down and one unit right or left in their own local
        // space.
        Instantiate(EggDropPrepab, effLayer.transform);
        GameObject t1 = Instantiate(EggDropPrepab, effLayer.transform);
        t1.transform.Translate(new Vector3(1f, -1f, 0));
        GameObject t2 = Instantiate(EggDropPrepab, effLayer.transform);
        t2.transform.Translate(new Vector3(-1f, -1f, 0));
    }
}
