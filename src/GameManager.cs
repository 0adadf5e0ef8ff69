/*
 * Runs one round of an egg-shooting game. Start reads saved settings from PlayerPrefs, builds the
 * starting grid (a stored map in puzzle mode, four random rows in endless mode) and loads the
 * first egg for the cannon. Each frame Update passes a new egg to the cannon on mouse release,
 * removes eggs marked DESTROY, gives the bird its color egg in endless mode, runs the warning
 * countdown and checks for a puzzle win. removeEgg and removeFreeEgg share the needVist and
 * visited scratch lists for breadth-first searches over the offset grid: the first pops a
 * same-color group, the second drops eggs no longer linked to the anchor row. The public click
 * handlers and end-of-round methods show popups, load scenes, save stars and unlocks, share a
 * screenshot and show ads.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
public class GameManager : MonoBehaviour
{

    public const int MODE_PUZZULE = 1;
    public const int MODE_ENDLESS = 2;
    public const int LEVEL_EASY = 1; // 4 mau
    public const int LEVEL_NORMAL = 2; //5 mau
    public const int LEVEL_HARD = 3;  //6 mau

    /// <summary>
    /// Assigned at the start of every Update rather than in Start, so getInstance returns null
    /// until this component has run its first frame.
    /// </summary>
    public static GameManager instance;
    public GameObject EggPrepab;
    public GameObject EggDropPrepab;
    public GameObject EggLayer;
    public GameObject EggLayerBorn;
    public GameObject gun;
    public GameObject cannon;
    public GameObject dinosaur;
    public GameObject bird; // bird endless
    public GameObject forceGround;
    public GameObject popupPause;
    public GameObject popupGameover;
    public GameObject popupWin;
    public GameObject scoreBoard;

    public GameObject musicLoop;
    public GameObject musicWarning;

    private Animator dinoAnimator;
    private BirdController birdController;
    private int styleEgg;
    /// <summary>
    /// Holds every egg this class creates: grid eggs, the waiting eggs, the cannon egg and the egg
    /// carried by the bird. Only their EggController state tells them apart, and eggs leave this
    /// list only through removeEgg and DestroyEgg.
    /// </summary>
    List<GameObject> eggList;
    List<GameObject> removeList;
    /// <summary>
    /// needVist, visited and linkList are scratch lists reused by both searches and cleared when
    /// each search starts, so one search must finish before the next begins.
    /// </summary>
    List<GameObject> needVist;
    List<GameObject> visited;
    List<GameObject> linkList;

    /// <summary>
    /// Starts at 0. addMoreEndLessEgg decrements it, so rows added later have negative j. At game
    /// over it is set to -999999, so removeFreeEgg finds no anchor egg and every stopped egg falls.
    /// </summary>
    public int currentMinJ; //vi tri hang thap nhat de endless

    private Sprite[] allEggSprite;
    /// <summary>
    /// Number of colors passed to setStyleEgg. Start sets it from levelMode, the map replaces it in
    /// puzzle mode, and in endless mode it grows by one each time the bird leaves the screen.
    /// </summary>
    int maxRangeStyle;
    public int gameMode;

    public int levelMode;

    public bool canfire;
    public bool isWarning;
    public bool isPause;
    public bool isGameOver;
    public bool isWin;
    /// <summary>
    /// Seconds since the current warning began. More than 4 ends the game.
    /// </summary>
    float timeWarning;
    int level;
    MapPuzzule map;
    ScoreAnimation scoreAnimation;

    /// <summary>
    /// currentShot counts shots since the last downGate and drives getPercent. countStar counts
    /// every shot in the level and sets the star rating. shootTarget is the shot budget computed in
    /// initEggByLevel.
    /// </summary>
    private int currentShot;
    private int numshotTodown;
    private int currentDown;
    private int shootTarget;
    private int countStar;


    int styleDino;

    AudioSource audioButton;

    // Use this for initialization
    void Start()
    {
        eggList = new List<GameObject>();
        removeList = new List<GameObject>();
        needVist = new List<GameObject>();
        visited = new List<GameObject>();
        linkList = new List<GameObject>();
        scoreAnimation = scoreBoard.GetComponent<ScoreAnimation>();
        allEggSprite = Resources.LoadAll<Sprite>("Sprite/trung");
        styleEgg = PlayerPrefs.GetInt("styleEgg", 1);
        styleDino = PlayerPrefs.GetInt("styleDino", 1);

        // A stored value outside 1..3 matches no branch, so maxRangeStyle keeps its default of 0.
        levelMode = PlayerPrefs.GetInt("levelMode", GameManager.LEVEL_EASY);
        if (levelMode == GameManager.LEVEL_EASY)
        {
            maxRangeStyle = 4;
        }
        else if (levelMode == GameManager.LEVEL_NORMAL)
        {
            maxRangeStyle = 5;
        }
        else if (levelMode == GameManager.LEVEL_HARD)
        {
            maxRangeStyle = 6;
        }

        // Endless mode forces levelMode to LEVEL_EASY but keeps maxRangeStyle from the stored
        // setting, since that value was already chosen above.
        gameMode = PlayerPrefs.GetInt("gameMode", MODE_ENDLESS);
        if (gameMode == MODE_ENDLESS)
        {
            levelMode = LEVEL_EASY;
            initEndLessEgg();
            level = 0;
        }
        else
        {
            map = new MapPuzzule();
            level = PlayerPrefs.GetInt("level", 1);
            initEggByLevel(level);
        }



        
        // Runs after the grid is built because in puzzle mode initEggByLevel replaces
        // maxRangeStyle with the map's color count. Called earlier, the first waiting egg would
        // use the level-mode value instead.
        initPreEgg();
        playAnimationDinosaur(styleDino);
        if (PlayerPrefs.GetInt("music", 1) == 1)
        {
            musicLoop.SetActive(true);
        }
        else
        {
            musicLoop.SetActive(false);
        }
        musicWarning.SetActive(false);
        audioButton = GetComponent<AudioSource>();
    }

    public void playsound()
    {
        // The sound setting defaults to 1 (on) when it has never been saved.
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            audioButton.Play();
        }
    }

    void initEggByLevel(int level)
    {
        // The map is indexed [row j, column i], with rows 0..9 and columns 0..7. Odd rows skip
        // column 7, so they hold seven cells while even rows hold eight.
        int[,] mapSelect = map.getMap(level);
        currentShot = 0;
        countStar = 0;
        numshotTodown = map.numEggShotdown;
        maxRangeStyle = map.maxEggStyle;
        for (int i = 0; i < 8; i++)
        {
            for (int j = currentMinJ; j < 10; j++)
            {
                if (j % 2 != 0 && i == 7)
                {
                    continue;
                }
                if (mapSelect[j, i] == 1)
                {
                    // Counts every egg placed. This count is turned into the shot budget below.
                    shootTarget++;
                    GameObject egg = Instantiate(EggPrepab);
                    EggController eggController = egg.GetComponent<EggController>();
                    eggController.initLayer(EggLayer, cannon);
                    eggController.setStyleEgg(allEggSprite, styleEgg, maxRangeStyle);
                    egg.transform.parent = EggLayer.transform;
                    eggController.setStartPosition();
                    eggController.setIndex(i, j);
                    eggList.Add(egg);
                }

            }
        }

        // Half the egg count, then scaled by level band using integer math. For example, 30 eggs
        // at level 25 gives 15, then 15 * 4 / 3 = 20. Levels 40 and above keep the plain half.
        shootTarget /= 2;
        if (level < 10)
        {

        }
        else if (level < 20)
        {
            shootTarget = shootTarget * 3 / 2;
        }
        else if (level < 30)
        {
            shootTarget = shootTarget * 4 / 3;
        }
        else if (level < 40)
        {
            shootTarget = shootTarget * 2;
        }



    }

    void initEndLessEgg()
    {
        // Fills rows 0..3, which gives 8 + 7 + 8 + 7 = 30 eggs, all with random colors from
        // maxRangeStyle.
        for (int i = 0; i < 8; i++)
        {
            for (int j = currentMinJ; j < 4; j++)
            {
                if (j % 2 != 0 && i == 7)
                {
                    continue;
                }
                GameObject egg = Instantiate(EggPrepab);
                EggController eggController = egg.GetComponent<EggController>();
                eggController.initLayer(EggLayer, cannon);
                eggController.setStyleEgg(allEggSprite, styleEgg, maxRangeStyle);
                egg.transform.parent = EggLayer.transform;
                eggController.setStartPosition();
                eggController.setIndex(i, j);
                eggList.Add(egg);
            }
        }
    }

    /// <summary>
    /// Counts rows from the topmost to the lowest attached egg, and only STOP eggs count. With
    /// no such eggs it returns -199997, which stays below every warning threshold.
    /// </summary>
    public int getLineEgg()
    {
        int min = 99999;
        int max = -99999;
        foreach (GameObject g in eggList)
        {
            var eggController = g.GetComponent<EggController>();
            // Only attached eggs count, so flying, falling or waiting eggs do not push the height
            // toward a warning.
            if (eggController.getState() == EggController.STOP)
            {
                if (eggController.j > max)
                {
                    max = eggController.j;
                }
                if (eggController.j < min)
                {
                    min = eggController.j;
                }
            }

        }
        return max - min + 1;
    }

    public void addMoreEndLessEgg()
    {
        // The new row goes above the current top. For negative rows C# gives a negative remainder,
        // e.g. -1 % 2 == -1, which is still non-zero, so odd negative rows also skip column 7.
        currentMinJ--;
        for (int i = 0; i < 8; i++)
        {
            if ((currentMinJ % 2 != 0 && i == 7))
            {
                continue;
            }
            GameObject egg = Instantiate(EggPrepab);
            EggController eggController = egg.GetComponent<EggController>();
            eggController.initLayer(EggLayer, cannon);
            eggController.setStyleEgg(allEggSprite, styleEgg, maxRangeStyle);
            egg.transform.parent = EggLayer.transform;
            eggController.setStartPosition();
            eggController.setIndex(i, currentMinJ);
            eggList.Add(egg);
        }
    }

    /// <summary>
    /// Creates the first waiting egg as ON_HAND, then a short delay later moves it to the cannon.
    /// That delay lets the newly made egg initialise first.
    /// </summary>
    void initPreEgg()
    {
        GameObject egg = Instantiate(EggPrepab);
        egg.GetComponent<EggController>().initLayer(EggLayer, cannon);
        egg.GetComponent<EggController>().setStyleEgg(allEggSprite, styleEgg, maxRangeStyle);
        egg.transform.parent = EggLayerBorn.transform;
        egg.GetComponent<EggController>().setStartPosition();
        egg.GetComponent<EggController>().setState(EggController.ON_HAND);
        eggList.Add(egg);

        Invoke("UpdateEgg", 0.1f);
    }




    // Update is called once per frame
    void Update()
    {
        instance = this;

        // Pause and win freeze everything, including the warning timer and the shot counters.
        if (isPause || isWin)
        {
            return;
        }


        // After game over, eggs that reach DESTROY are still removed each frame, so the falling
        // eggs finish clearing.
        if (isGameOver)
        {
            musicWarning.SetActive(false);
            DestroyEgg();
            return;
        }

        // Each left-button release counts as one shot. It advances the egg queue, restarts the
        // dinosaur animation and increments both shot counters.
        if (Input.GetMouseButtonUp(0))
        {
            UpdateEgg();
            playAnimationDinosaur(styleDino);
            currentShot++;
            countStar++;
        }

        DestroyEgg();


        checkBirdEgg();
        checkWarning();

        // Only puzzle mode can be won. Endless mode ends only through the warning timeout.
        if (gameMode == MODE_PUZZULE)
        {
            if (!isGameOver)
                if (checkNoEgg())
                {
                    winGame();
                }
        }

    }

    void playAnimationDinosaur(int styleDino)
    {
        // The Animator is fetched once and cached.
        if (dinoAnimator == null)
        {
            dinoAnimator = dinosaur.GetComponent<Animator>();
        }
        // Style 2 drives animator type 3 and style 3 drives type 2. Any other style plays nothing.
        switch (styleDino)
        {
            case 1:
                dinoAnimator.SetInteger("type", 1);
                dinoAnimator.Play("dinosaurAnimaiton", 0, 0f);
                break;
            case 2:
                dinoAnimator.SetInteger("type", 3);
                dinoAnimator.Play("dinosaurAnimaiton3", 0, 0f);
                break;

            case 3:
                dinoAnimator.SetInteger("type", 2);
                dinoAnimator.Play("dinosaurAnimaiton2", 0, 0f);
                break;
        }
    }

    void checkWarning()
    {
        if (gameMode == MODE_ENDLESS)
        {
            checkWarningEndless();
        }
        else
        {
            checkWarningPuzzule();
        }

    }

    void checkWarningEndless()
    {
        // For example, if stopped eggs span rows -15 to 3, the height is 3 - (-15) + 1 = 19, which
        // triggers the warning.
        int lineEgg = getLineEgg();
        if (isWarning)
        {
            timeWarning += Time.deltaTime;
            // Clearing resets timeWarning to 0, so the timeout check just below cannot fire in the
            // same frame.
            if (lineEgg < 19)
            {
                clearWarning();
            }
            if (timeWarning > 4f)
            {
                // isGameOver stops shooting in Update. The popup appears one second later through
                // Invoke, and the row sentinel makes removeFreeEgg mark every stopped egg as
                // FALLDOWN.
                isGameOver = true;
                Invoke("gameOver", 1);
                currentMinJ = -999999;
                forceGround.GetComponent<Image>().enabled = false;
                removeFreeEgg();
            }
        }
        else
        {

            if (lineEgg >= 19)
            {
                warning();
            }
        }
    }

    void checkWarningPuzzule()
    {
        int lineEgg = getLineEgg();
        if (isWarning)
        {
            timeWarning += Time.deltaTime;
            // currentDown counts downGate calls, and each one moves the egg layer down one more
            // step. The limit therefore adds rows and drops together: 10 rows after 3 drops gives
            // 13, which warns.
            if (lineEgg + currentDown < 13)
            {
                clearWarning();
            }
            if (timeWarning > 4)
            {
                isGameOver = true;
                Invoke("gameOver", 1f);
                currentMinJ = -999999;
                forceGround.GetComponent<Image>().enabled = false;
                removeFreeEgg();
            }
        }
        else
        {
            if (lineEgg + currentDown >= 13)
            {

                warning();
            }
        }
    }

    void checkBirdEgg()
    {
        if (gameMode == MODE_ENDLESS)
        {
            // On the first call the bird controller is cached and the bird gets its first color
            // egg.
            if (birdController == null)
            {
                birdController = bird.GetComponent<BirdController>();
                addColorEgg();
            }
            else
            {
                if (birdController.isOutScreen())
                {
                    birdController.destroyEgg();
                    // Each time the bird leaves the screen, one more color joins the random range.
                    // From 8 colors onward, isfullEgg stops the bird from receiving new eggs.
                    maxRangeStyle++;
                    if (maxRangeStyle >= 8)
                    {
                        birdController.isfullEgg = true;
                    }
                }
                // A bird that died, shot or flown off, comes back with the next color.
                if (birdController.state == BirdController.DIE && !birdController.isfullEgg)
                {
                    addColorEgg();
                }
            }
        }
    }

    /// <summary>
    /// Linear scan over all eggs. A cell occupied by an egg that is not STOP reads as empty.
    /// </summary>
    public bool hasEgg(int i, int j)
    {
        foreach (GameObject g in eggList)
        {
            if (g.GetComponent<EggController>().i == i && g.GetComponent<EggController>().j == j && g.GetComponent<EggController>().getState() == EggController.STOP)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Breadth-first search from egg1 over same-color STOP eggs. Neighbours are i ± 1 in the same
    /// row, the same i in rows j ± 1, and the diagonal i - 1 on even rows or i + 1 on odd rows. For
    /// example, (3,2) links to (2,2), (4,2), (3,1), (3,3), (2,1) and (2,3).
    /// </summary>
    public void removeEgg(GameObject egg1)
    {
        removeList.Clear();
        needVist.Clear();
        visited.Clear();
        removeList.Add(egg1);
        needVist.Add(egg1);
        while (needVist.Count > 0)
        {
            // The list acts as a first-in first-out queue: the oldest entry is taken and removed
            // by reference.
            GameObject egg2 = needVist[0];
            needVist.Remove(egg2);
            visited.Add(egg2);
            //check the nabe;
            foreach (GameObject g in eggList)
            {
                // Colors are compared before the state check, so egg2 itself must already be in
                // STOP for its neighbours to be found.
                if (egg2.GetComponent<EggController>().color == g.GetComponent<EggController>().color)
                {
                    if (g.GetComponent<EggController>().getState() == EggController.STOP)
                    {
                        if (egg2.GetComponent<EggController>().j == g.GetComponent<EggController>().j && Mathf.Abs(egg2.GetComponent<EggController>().i - g.GetComponent<EggController>().i) == 1)
                        {
                            if (!contain(needVist, g) && !contain(visited, g))
                            {
                                needVist.Add(g);
                                removeList.Add(g);
                            }
                        }
                        else if (egg2.GetComponent<EggController>().i == g.GetComponent<EggController>().i && Mathf.Abs(egg2.GetComponent<EggController>().j - g.GetComponent<EggController>().j) == 1)
                        {
                            if (!contain(needVist, g) && !contain(visited, g))
                            {
                                needVist.Add(g);
                                removeList.Add(g);
                            }
                        }
                        else if (egg2.GetComponent<EggController>().j % 2 == 0)
                        {
                            if ((egg2.GetComponent<EggController>().i - 1 == g.GetComponent<EggController>().i) && Mathf.Abs(egg2.GetComponent<EggController>().j - g.GetComponent<EggController>().j) == 1)
                            {
                                if (!contain(needVist, g) && !contain(visited, g))
                                {
                                    needVist.Add(g);
                                    removeList.Add(g);
                                }
                            }
                        }
                        else
                        {
                            if ((egg2.GetComponent<EggController>().i + 1 == g.GetComponent<EggController>().i) && Mathf.Abs(egg2.GetComponent<EggController>().j - g.GetComponent<EggController>().j) == 1)
                            {
                                if (!contain(needVist, g) && !contain(visited, g))
                                {
                                    needVist.Add(g);
                                    removeList.Add(g);
                                }
                            }
                        }
                    }

                }
            }
        }


        // Groups of one or two stay in place. A shot egg touching two matching eggs makes three,
        // which pops them and passes 3 to addScore.
        if (removeList.Count >= 3)
        {
            scoreAnimation.addScore(removeList.Count);
            foreach (GameObject g in removeList)
            {
                GameObject eggdrop = Instantiate(EggDropPrepab, EggLayer.transform);
                eggdrop.GetComponent<DropEggController>().setPosition(g.transform.position);
                // The egg leaves eggList at once, so later searches ignore it even though Destroy
                // waits 0.05 s.
                eggList.Remove(g);
                Destroy(g, 0.05f);
            }
        }

        // Runs even when nothing popped, so the attach check happens after every call.
        removeFreeEgg();

    }

    /// <summary>
    /// Marks every STOP egg that cannot reach the anchor row currentMinJ through neighbours as
    /// FALLDOWN; DestroyEgg removes those later. Here egg color is ignored.
    /// </summary>
    public void removeFreeEgg()
    {
        linkList.Clear();
        needVist.Clear();
        visited.Clear();
        // The search is seeded with the STOP eggs in the anchor row currentMinJ and follows the
        // same neighbour rule as removeEgg.
        foreach (GameObject g in eggList)
        {
            if (g.GetComponent<EggController>().j == currentMinJ)
                if (g.GetComponent<EggController>().getState() == EggController.STOP)
                {
                    needVist.Add(g);
                    linkList.Add(g);
                }
        }
        while (needVist.Count > 0)
        {
            GameObject egg2 = needVist[0];
            needVist.Remove(egg2);
            visited.Add(egg2);
            //check the nabe;
            foreach (GameObject g in eggList)
            {
                if (egg2.GetComponent<EggController>().getState() == EggController.STOP)
                    if (egg2.GetComponent<EggController>().j == g.GetComponent<EggController>().j && Mathf.Abs(egg2.GetComponent<EggController>().i - g.GetComponent<EggController>().i) == 1)
                    {
                        if (!contain(needVist, g) && !contain(visited, g))
                        {
                            needVist.Add(g);
                            linkList.Add(g);
                        }
                    }
                    else if (egg2.GetComponent<EggController>().i == g.GetComponent<EggController>().i && Mathf.Abs(egg2.GetComponent<EggController>().j - g.GetComponent<EggController>().j) == 1)
                    {
                        if (!contain(needVist, g) && !contain(visited, g))
                        {
                            needVist.Add(g);
                            linkList.Add(g);
                        }
                    }
                    else if (egg2.GetComponent<EggController>().j % 2 == 0)
                    {
                        if ((egg2.GetComponent<EggController>().i - 1 == g.GetComponent<EggController>().i) && Mathf.Abs(egg2.GetComponent<EggController>().j - g.GetComponent<EggController>().j) == 1)
                        {
                            if (!contain(needVist, g) && !contain(visited, g))
                            {
                                needVist.Add(g);
                                linkList.Add(g);
                            }
                        }
                    }
                    else
                    {
                        if ((egg2.GetComponent<EggController>().i + 1 == g.GetComponent<EggController>().i) && Mathf.Abs(egg2.GetComponent<EggController>().j - g.GetComponent<EggController>().j) == 1)
                        {
                            if (!contain(needVist, g) && !contain(visited, g))
                            {
                                needVist.Add(g);
                                linkList.Add(g);
                            }
                        }
                    }
            }
        }

        // Eggs not reached from the anchor row go from STOP to FALLDOWN. Eggs in any other state
        // are left unchanged.
        for (int i = 0; i < eggList.Count; i++)
        {
            GameObject g = eggList[i];
            if (!linkList.Contains(g))
            {
                if (g.GetComponent<EggController>().getState() == EggController.STOP)
                    g.GetComponent<EggController>().setState(EggController.FALLDOWN);

            }
        }
    }

    /// <summary>
    /// Matches through EggController.isSame rather than by object reference.
    /// </summary>
    public bool contain(List<GameObject> list, GameObject gameobject)
    {
        foreach (GameObject g in list)
        {
            if (gameobject.GetComponent<EggController>().isSame(g.GetComponent<EggController>()))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Removes every DESTROY egg with a falling effect and a bonus score. i-- undoes the shift of
    /// the list caused by Remove, so no egg is skipped.
    /// </summary>
    void DestroyEgg()
    {
        for (int i = 0; i < eggList.Count; i++)
        {
            GameObject egg = eggList[i];
            if (egg.GetComponent<EggController>().getState() == EggController.DESTROY)
            {
                i--;

                GameObject eggdrop = Instantiate(EggDropPrepab, EggLayer.transform);


                eggdrop.GetComponent<DropEggController>().setPosition(egg.transform.position);
                eggList.Remove(egg);

                Destroy(egg, 0.05f);
                // Each removed egg adds one bonus award on top of the group score.
                scoreAnimation.bonusScore();
            }
        }
    }

    /// <summary>
    /// Moves the first waiting egg (ON_HAND) to the cannon and creates its replacement. The new egg
    /// has no state set here, unlike in initPreEgg.
    /// </summary>
    void UpdateEgg()
    {
        // Takes the first ON_HAND egg in list order and places it on the gun.
        foreach (GameObject g in eggList)
        {
            if (g.GetComponent<EggController>().getState() == EggController.ON_HAND)
            {
                g.GetComponent<EggController>().moveToCannon();
                gun.GetComponent<GunController>().setEggOnCannon(g);
                break;
            }
        }
        // A replacement waiting egg is created only when the gun reports an egg on the cannon.
        if (gun.GetComponent<GunController>().getEggOnCannon() != null)
        {
            GameObject egg = Instantiate(EggPrepab);
            egg.GetComponent<EggController>().initLayer(EggLayer, cannon);
            egg.GetComponent<EggController>().setStyleEgg(allEggSprite, styleEgg, maxRangeStyle);
            egg.transform.parent = EggLayerBorn.transform;
            egg.GetComponent<EggController>().setStartPosition();
            eggList.Add(egg);
        }

    }

    public void addColorEgg()
    {
        GameObject egg = Instantiate(EggPrepab);
        egg.GetComponent<EggController>().setStyleEgg(allEggSprite, styleEgg, maxRangeStyle);
        egg.transform.parent = bird.transform;
        // Sibling index 0 puts the egg first among the bird's children.
        egg.transform.SetSiblingIndex(0);
        egg.GetComponent<EggController>().setOnBird();
        // reset hands the new egg to the bird, and the egg also joins eggList like every other
        // egg.
        bird.GetComponent<BirdController>().reset(egg);
        eggList.Add(egg);
    }


    public void warning()
    {
        timeWarning = 0;
        isWarning = true;
        forceGround.GetComponent<Image>().enabled = true;
        // The warning sound plays only when sound is on, but clearWarning always turns it off.
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            musicWarning.SetActive(true);
        }
    }

    public void clearWarning()
    {
        timeWarning = 0;
        isWarning = false;
        forceGround.GetComponent<Image>().enabled = false;
        musicWarning.SetActive(false);
    }

    /// <summary>
    /// Called through Invoke one second after the game-over flag is set.
    /// </summary>
    public void gameOver()
    {
        popupGameover.SetActive(true);
        popupGameover.GetComponent<PopupGameover>().setScore(scoreAnimation.getScore(), level);
        showUnityAds("");

    }

    public bool checkNoEgg()
    {
        foreach (GameObject g in eggList)
        {
            if (g.GetComponent<EggController>().getState() == EggController.STOP)
            {
                return false;
            }
        }
        return true;
    }

    public void winGame()
    {
        // For example, with a target of 20 shots, 25 shots gives 25 / 20 = 1, so 2 stars; 45 shots
        // gives 1 star; 60 shots gives 0, which is raised to 1. Fewer shots than the target gives
        // 3 stars.
        int star = 3 - (countStar / shootTarget);
        if (star <= 0)
        {
            star = 1;
        }
        // Only a better star count overwrites the saved one.
        if (PlayerPrefs.GetInt("Star" + level, 0) < star)
        {
            PlayerPrefs.SetInt("Star" + level, star);
        }

        int unlock = PlayerPrefs.GetInt("unlocklevel", 1);
        // Unlocks the next level only when it is beyond the current unlock.
        if (unlock < (level + 1))
        {
            PlayerPrefs.SetInt("unlocklevel", level + 1);
        }
        isWin = true;
        popupWin.SetActive(true);
        popupWin.GetComponent<PopupGameover>().setScore(scoreAnimation.getScore(), level);
        popupWin.GetComponent<PopupGameover>().setStar(star);
        showUnityAds("");
    }

    public void onClickPause()
    {
        playsound();
        isPause = true;
        popupPause.SetActive(true);
    }

    public void OnClickResume()
    {
        playsound();
        // isPause stays true for 0.1 s, so the mouse release from this click is not taken as a
        // shot in Update.
        Invoke("resumeGame", 0.1f);
        popupPause.SetActive(false);
    }

    void resumeGame()
    {

        isPause = false;
    }

    public void OnClickRestart()
    {
        playsound();
        if (gameMode == MODE_ENDLESS)
            SceneManager.LoadScene("GamePlayEnless");
        else
            SceneManager.LoadScene("GamePlay");
    }

    public void OnClickMenu()
    {
        playsound();
        SceneManager.LoadScene("Menu");
    }

    public void OnClickNext()
    {
        playsound();
        // Levels run from 1 to 36. Finishing level 36 returns to the menu.
        if (level < 36)
        {
            PlayerPrefs.SetInt("level", level + 1);
            SceneManager.LoadScene("GamePlay");
        }
        else
        {
            SceneManager.LoadScene("Menu");
        }

    }

    public void OnClickShare()
    {
        playsound();
        // The flag stays set until the coroutine ends, so repeated taps do not start a second
        // capture.
        if (!isProcessing)
            StartCoroutine(ShareScreenshot());

    }

    public static GameManager getInstance()
    {
        return instance;
    }

    void OnApplicationPause(bool pauseStatus)
    {

        // Leaving the app in the middle of a game pauses it and shows the pause popup; coming back
        // (pauseStatus false) leaves the popup for the player to close.
        if (pauseStatus && !isGameOver && !isWin)
        {
            isPause = true;
            popupPause.SetActive(true);
        }
    }

    public void downGate()
    {
        // Moves the egg layer down 85 units and restarts the shot count, so getPercent starts
        // again from 0.
        currentDown++;
        currentShot = 0;
        EggLayer.transform.localPosition = new Vector3(EggLayer.transform.localPosition.x, EggLayer.transform.localPosition.y - 85f, EggLayer.transform.localPosition.z);
    }

    public float getPercent()
    {
        // The float cast avoids integer division. For example, 3 shots out of 6 gives 0.5.
        return currentShot / ((float)numshotTodown);
    }

    bool isProcessing;

    public IEnumerator ShareScreenshot()
    {
        isProcessing = true;
        // Waits for the end of the frame so ReadPixels reads the fully rendered screen.
        yield return new WaitForEndOfFrame();
        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        screenTexture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0); screenTexture.Apply();
        byte[] dataToSave = screenTexture.EncodeToPNG();
        Destroy(screenTexture);
        // The PNG is saved under persistentDataPath with a name built from the local time down to
        // the second.
        string destination = Path.Combine(Application.persistentDataPath,
                                System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        File.WriteAllBytes(destination, dataToSave);
        // Outside the editor, this builds an Android ACTION_SEND intent with a file URI and an
        // image/png type, and opens it through a chooser.
        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction",
                                                intentClass.GetStatic<string>("ACTION_SEND"));
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse",
                                                "file://" + destination);
            intentObject.Call<AndroidJavaObject>("putExtra",
                                                intentClass.GetStatic<string>("EXTRA_STREAM"),
                                                uriObject);
            intentObject.Call<AndroidJavaObject>("setType", "image/png");
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            // Always show chooser dialog when sharing
            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Choise app");
            currentActivity.Call("startActivity", chooser);
        }
        isProcessing = false;


    }

    public void showUnityAds(string message)
    {
        // If ads are already initialized they are shown. Otherwise ads are initialized and shown
        // only when supported, and nothing happens on platforms without support.
        if (Advertisement.isInitialized)
        {
            Advertisement.Show();
        }
        else if (Advertisement.isSupported)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
            Advertisement.Show();
        }
    }

}
