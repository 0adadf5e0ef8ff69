// The five scenes that the scripts load by name, built as the Unity scenes hold them: the objects,
// their components and the public fields that the scripts use. Positions are canvas units.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Only the builders are stored; a scene is built when Engine.loadScene calls one by name, so
    /// these keys must match the names passed to it, spelled as they stand. Both game scenes share
    /// one builder and differ only in the endless flag.
    /// </summary>
    public static void register()
    {
        Engine.scenes["Menu"] = menu;
        Engine.scenes["levelSelect"] = levelSelect;
        Engine.scenes["Shop"] = shop;
        Engine.scenes["GamePlay"] = () => game(false);
        Engine.scenes["GamePlayEnless"] = () => game(true);
    }

    /// <summary>
    /// Every new object first becomes a scene root and is then moved under the parent; with
    /// worldPositionStays false its local values are untouched, and the position set afterwards is
    /// local, so x and y are in the parent's units whatever its scale.
    /// </summary>
    static GameObject add(string name, GameObject parent, float x = 0, float y = 0, bool active = true)
    {
        GameObject g = new GameObject(name) { activeSelf = active };
        if (parent != null)
        {
            g.transform.SetParent(parent.transform, false);
        }
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static Text text(string name, GameObject parent, float x, float y)
    {
        // Returns the Text rather than its object, so a field that holds the object takes
        // .gameObject, as textPage does.
        return add(name, parent, x, y).AddComponent<Text>();
    }

    static GameObject image(string name, GameObject parent, float x, float y, bool active = true)
    {
        GameObject g = add(name, parent, x, y, active);
        g.AddComponent<Image>();
        return g;
    }

    static GameObject sound(string name, GameObject parent)
    {
        GameObject g = add(name, parent);
        g.AddComponent<AudioSource>();
        return g;
    }

    // One world unit is 100 canvas units.
    static GameObject canvas()
    {
        GameObject c = add("Canvas", null);
        // Children keep canvas values as local positions, so an object at y 560 lies at 5.6 in
        // world units, the units that trigger tests and ScreenToWorldPoint work in.
        c.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        return c;
    }

    static GameObject eggDropPrefab()
    {
        // Taken out of the scene roots at once, so this object never updates, meets triggers or
        // wakes; only its copies made with Instantiate take part.
        GameObject g = Engine.prefab(new GameObject("EggDrop"));
        g.AddComponent<DropEggController>();
        g.AddComponent<Animator>();
        g.AddComponent<AudioSource>();
        return g;
    }

    static void menu()
    {
        GameObject c = canvas();
        MenuManager m = sound("MenuManager", c).AddComponent<MenuManager>();
        m.txtBest = text("txtBest", c, 0, 420);
        m.btnSound = image("btnSound", c, 260, 560);
        m.btnMusic = image("btnMusic", c, 160, 560);
        // These five start inactive; at first txtBest, the two sound buttons and effLayer are what
        // shows.
        m.inviBg = image("inviBg", c, 0, 0, false);
        m.btnEndless = image("btnEndless", c, 0, 100, false);
        m.btnPuzzle = image("btnPuzzle", c, 0, -50, false);
        m.btnBack = image("btnBack", c, -280, 560, false);
        m.popUpMode = image("popUpMode", c, 0, 0, false);
        m.effLayer = add("effLayer", c, 0, 150);
        m.EggDropPrepab = eggDropPrefab();
        m.musicLoop = sound("musicLoop", c);
    }

    static void levelSelect()
    {
        GameObject c = canvas();
        LevelManager m = add("LevelManager", c).AddComponent<LevelManager>();
        m.textPage = text("textPage", c, 0, 500).gameObject;
        m.bgWallRun = image("bgWallRun", c, 0, 0);
        m.musicLoop = sound("musicLoop", c);
        m.listItem = new GameObject[9];
        for (int k = 0; k < 9; k++)
        {
            // Column k % 3 and row k / 3 give x = -220 + 220 * column and y = 250 - 250 * row;
            // Item6 (k 5) lands at (220, 0).
            GameObject g = add("Item" + (k + 1), c, -220 + k % 3 * 220, 250 - k / 3 * 250);
            LevelItem item = g.AddComponent<LevelItem>();
            item.Objactive = image("Objactive", g, 0, 0);
            text("Text", item.Objactive, 0, 0);
            item.ObjLock = image("ObjLock", g, 0, 0, false);
            item.ObjstarParent = add("ObjstarParent", g, 0, -70, false);
            GameObject[] s = new GameObject[6];
            for (int n = 0; n < 6; n++)
            {
                // n 0 to 2 make star1 to star3, inactive; n 3 to 5 make star1Deactive to
                // star3Deactive, active. x = -50 + 50 * (n % 3) puts each lit star on the spot of
                // its dark one: n 4, star2Deactive, sits at 0 like star2.
                s[n] = image(n < 3 ? "star" + (n + 1) : "star" + (n - 2) + "Deactive", item.ObjstarParent, -50 + n % 3 * 50, 0, n >= 3);
            }
            item.star1 = s[0];
            item.star2 = s[1];
            item.star3 = s[2];
            item.star1Deactive = s[3];
            item.star2Deactive = s[4];
            item.star3Deactive = s[5];
            m.listItem[k] = g;
        }
    }

    static void shop()
    {
        GameObject c = canvas();
        Shopmanager m = sound("Shopmanager", c).AddComponent<Shopmanager>();
        m.parentDino = add("parentDino", c);
        // The egg page sits 1200 units right of the dino page, which holds both the dinosaurs and
        // the guns.
        m.parentEgg = add("parentEgg", c, 1200, 0);
        m.dino = shopItems("dino", 3, m.parentDino, 200, 10, false);
        m.guns = shopItems("gun", 3, m.parentDino, -200, 10, true);
        // Six eggs wrap onto a second row 300 lower: egg 4 (n 3) is at (-240, -100), and with a
        // step of 5 the prices run 0 to 25.
        m.eggs = shopItems("egg", 6, m.parentEgg, 200, 5, false);
        m.txtNumStar = text("txtNumStar", c, 200, 560);
        m.textTime = text("textTime", c, 0, -500);
        m.popupVideo = image("popupVideo", c, 0, 0, false);
        m.popupConfirm = image("popupConfirm", c, 0, 0, false);
        m.musicLoop = sound("musicLoop", c);
    }

    // Ids from 1; the first is free and the prices rise.
    static GameObject[] shopItems(string name, int count, GameObject parent, float y, int priceStep, bool isGun)
    {
        GameObject[] list = new GameObject[count];
        for (int n = 0; n < count; n++)
        {
            GameObject g = add(name + (n + 1), parent, -240 + n % 3 * 240, y - n / 3 * 300);
            itemShopObject item = g.AddComponent<itemShopObject>();
            item.id = n + 1;
            // The price is n times the step, so id 1 costs 0 and dino 3 costs 20.
            item.price = n * priceStep;
            item.isGun = isGun;
            // All nine parts start active and overlap; the used mark, use button and price sit 90
            // below the item's centre.
            item.bgActive = image("bgActive", g, 0, 0);
            item.bgWhite = image("bgWhite", g, 0, 0);
            item.item = image("item", g, 0, 0);
            item.itemActive = image("itemActive", g, 0, 0);
            item.activeEff = image("activeEff", g, 0, 0);
            item.used = image("used", g, 0, -90);
            item.imgLock = image("imgLock", g, 0, 0);
            item.btnUse = image("btnUse", g, 0, -90);
            item.priceImage = image("priceImage", g, 0, -90);
            text("Text", item.priceImage, 0, 0);
            list[n] = g;
        }
        return list;
    }

    static GameObject trigger(string name, GameObject parent, float x, float y, float width, float height, string tag)
    {
        GameObject g = add(name, parent, x, y);
        g.tag = tag;
        // The size is in the object's own units; the trigger test scales it by the world scale, so
        // a 20 by 1280 wall on the canvas is 0.2 by 12.8 world units.
        g.AddComponent<Collider2D>().size = new Vector2(width, height);
        return g;
    }

    static PopupGameover popup(string name, GameObject parent)
    {
        PopupGameover p = image(name, parent, 0, 0, false).AddComponent<PopupGameover>();
        p.txtScore = text("txtScore", p.gameObject, 0, 60);
        p.txtBest = text("txtBest", p.gameObject, 0, 0);
        return p;
    }

    // Rows are 85 apart and eggs 100 wide; the gun sits before GameManager so that it sees a release first.
    static void game(bool endless)
    {
        GameObject c = canvas();
        GameObject egg = Engine.prefab(new GameObject("Egg") { tag = "Egg" });
        egg.AddComponent<EggController>();
        egg.AddComponent<Image>();
        egg.AddComponent<Animator>();
        // As a prefab the egg's 60-unit box takes part in trigger tests only through its copies.
        egg.AddComponent<Collider2D>().size = new Vector2(60, 60);

        // EggLayer sits at 130, so a puzzle gridTop at 464 inside it starts at canvas 594, the
        // height the endless one keeps.
        GameObject eggLayer = add("EggLayer", c, 0, 130);
        GameObject eggLayerBorn = add("EggLayerBorn", c, 0, 250);
        // Walls 20 wide at plus and minus 410 leave inner edges at plus and minus 400, matching
        // the 800-wide grid edge.
        trigger("wallLeft", c, -410, 0, 20, 1280, "Wall");
        trigger("wallRight", c, 410, 0, 20, 1280, "Wall");
        // The grid's top edge comes down with a puzzle grid; in endless play new rows come in under it.
        trigger("gridTop", endless ? c : eggLayer, 0, endless ? 594 : 464, 800, 20, "Grid");

        GameObject gun = sound("gun", c);
        gun.transform.localPosition = new Vector3(0, -560, 0);
        GunController gunController = gun.AddComponent<GunController>();
        gunController.cannon = add("cannon", gun);
        gunController.cannon.AddComponent<Animator>();
        gunController.pivot1 = image("pivot1", gun, 0, 0);
        gunController.pivot2 = image("pivot2", gun, 0, 0);
        gunController.pivot3 = image("pivot3", gun, 0, 0);
        GameObject dinosaur = add("dinosaur", c, -220, -540);
        dinosaur.AddComponent<Animator>();

        GameObject bird = null;
        if (endless)
        {
            eggLayer.AddComponent<GridController>();
            GameObject birdLayer = add("birdLayer", c);
            // At half scale the bird's local -1200 is -600 on the canvas and its 100-unit box
            // spans 50 canvas units.
            birdLayer.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            bird = trigger("bird", birdLayer, 0, -1200, 100, 100, "Bird");
            bird.AddComponent<Image>();
            bird.AddComponent<BirdController>();
        }
        else
        {
            // Only a puzzle scene has the gauge; endless play has the bird and GridController
            // instead.
            image("gauge", c, 250, -560).AddComponent<GaugeController>();
        }

        GameObject forceGround = image("forceGround", c, 0, 0);
        forceGround.GetComponent<Image>().enabled = false;
        GameObject scoreBoard = add("scoreBoard", c, 0, 600);
        scoreBoard.AddComponent<Text>();
        // ScoreAnimation writes into the Text on this same object, so both must share it.
        scoreBoard.AddComponent<ScoreAnimation>();
        PopupGameover win = popup("popupWin", c);
        // Only the win popup gets stars; the game-over popup leaves them null.
        win.star1 = image("star1", win.gameObject, -100, 150);
        win.star2 = image("star2", win.gameObject, 0, 150);
        win.star3 = image("star3", win.gameObject, 100, 150);

        // Update runs in the order objects were put under the canvas, parents first, so the
        // manager, added after the gun and the other scripts above, updates after them each frame.
        GameManager m = sound("GameManager", c).AddComponent<GameManager>();
        m.EggPrepab = egg;
        m.EggDropPrepab = eggDropPrefab();
        m.EggLayer = eggLayer;
        m.EggLayerBorn = eggLayerBorn;
        m.gun = gun;
        m.cannon = gunController.cannon;
        m.dinosaur = dinosaur;
        m.bird = bird;
        m.forceGround = forceGround;
        m.scoreBoard = scoreBoard;
        m.popupPause = image("popupPause", c, 0, 0, false);
        m.popupGameover = popup("popupGameover", c).gameObject;
        m.popupWin = win.gameObject;
        m.musicLoop = sound("musicLoop", c);
        m.musicWarning = sound("musicWarning", c);
    }
}
