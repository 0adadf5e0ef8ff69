/*
 * Drives the level-select screen, with nine LevelItem slots per page and pages 0 to 3, which
 * covers levels 1 to 36. Each slot gets its level number, whether that level is at or below the
 * saved unlocklevel, and its saved star count. Next and Back keep the page within range, replay
 * the background transition and redraw the slots.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{

    int page;
    int unlockLevel;
    public GameObject musicLoop;
    public GameObject bgWallRun;
    public GameObject textPage;
    public GameObject[] listItem;
    public LevelItem[] listItemControl;
    // Use this for initialization
    void Start()
    {
        page = 0;
        initPageItem();
        // Nine slots match the nine levels shown on each page.
        listItemControl = new LevelItem[9];
        for (int i = 0; i < listItem.Length; i++)
        {
            listItemControl[i] = listItem[i].GetComponent<LevelItem>();
        }

        unlockLevel = PlayerPrefs.GetInt("unlocklevel", 1);
        // This delayed redraw runs after unlockLevel has been read, so the locks reflect the saved
        // progress.
        Invoke("initPageItem", 0.2f);

        if (PlayerPrefs.GetInt("music", 1) == 1)
        {
            musicLoop.SetActive(true);
        }
        else
        {
            musicLoop.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickNext()
    {
        page++;
        // On the last page the click changes nothing and nothing is redrawn.
        if (page > 3)
        {
            page = 3;
        }
        else
        {
            runAnimation();
            initPageItem();
        }
    }

    public void OnClickBack()
    {
        page--;
        if (page < 0)
        {
            page = 0;
        }
        else
        {
            runAnimation();
            initPageItem();
        }
    }

    public void OnClickExit()
    {
        SceneManager.LoadScene("Menu");
    }


    public void runAnimation()
    {
        // Turning the object off and on again in one call replays whatever it runs when enabled.
        bgWallRun.SetActive(false);
        bgWallRun.SetActive(true);
    }

    void initPageItem()
    {
        textPage.GetComponent<Text>().text = "Page " + (page + 1);
        for (int i = 0; i < listItemControl.Length; i++)
        {
            // For example, slot 4 on page 2 shows level 4 + 18 + 1 = 23.
            int level = i + page * 9 + 1;
            int star = PlayerPrefs.GetInt("Star" + level, 0);
            Debug.Log("level " + level);
            bool isunlock;
            if (level <= unlockLevel)
            {
                isunlock = true;
            }
            else
            {
                isunlock = false;
            }
            // true: unlocked
            listItemControl[i].initLevel(level, isunlock, star);
        }

    }
}
