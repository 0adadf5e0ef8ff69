/*
 * Drives the menu through host click commands: mode and difficulty choice, sound and music, level
 * select, shop, store and leaderboard, checking the scene that loads, the prefs written and which
 * objects are shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MenuShowsBestAndSwitchesModesSoundAndMusic()
    {
        // With no best0 saved the label is empty; after saving 120 the menu has to be reloaded to
        // show it.
        Assert.Equal("", text("txtBest"));
        PlayerPrefs.SetInt("best0", 120);
        Engine.loadScene("Menu");
        Assert.Equal("Best: 120", text("txtBest"));

        run("click MenuManager onClickPlay");
        Assert.True(shown("btnEndless") && shown("btnPuzzle") && shown("btnBack"));
        // Showing the mode choice adds three children to effLayer.
        Assert.Equal(3, find("effLayer").transform.childCount);
        run("click MenuManager onClickBack");
        Assert.False(shown("btnEndless") || shown("btnPuzzle") || shown("btnBack"));

        run("click MenuManager onClickPlay", "click MenuManager onClickEndless");
        Assert.True(shown("popUpMode"));
        Assert.False(shown("btnEndless"));
        // onClickClocePopup closes the mode popup and brings the mode buttons back.
        run("click MenuManager onClickClocePopup");
        Assert.False(shown("popUpMode"));
        Assert.True(shown("btnEndless"));

        run("click MenuManager onClickSound", "click MenuManager onClickMusic");
        // One click each turns sound and music off: the sound pref goes from its default 1 to 0,
        // both buttons drop to half alpha and musicLoop is no longer shown.
        Assert.Equal(0, PlayerPrefs.GetInt("sound", 1));
        Assert.Equal(0.5f, script<Image>("btnSound").color.a);
        Assert.Equal(0.5f, script<Image>("btnMusic").color.a);
        Assert.False(shown("musicLoop"));
        // Reloading the menu keeps music off, so its state outlives the scene; another click
        // brings musicLoop back.
        Engine.loadScene("Menu");
        Assert.Equal(0.5f, script<Image>("btnMusic").color.a);
        run("click MenuManager onClickMusic");
        Assert.True(shown("musicLoop"));
    }

    [Theory]
    [InlineData("onClickEasy", 4)]
    [InlineData("onClickNormal", 5)]
    [InlineData("onClickHard", 6)]
    public void EndlessDifficultyStartsWithItsColours(string button, int colours)
    {
        // Each difficulty button loads the endless scene, spelled GamePlayEnless, with its own
        // colour count; 0.1 s lets it appear.
        run("click MenuManager " + button, "wait 0.1");
        Assert.Equal("GamePlayEnless", Engine.sceneName);
        // The bird brings the first colour past those in play.
        Assert.Equal(colours, eggs("bird")[0].color);
        // Every egg in the grid uses colours 0 to colours - 1, for example 0 to 3 on easy.
        Assert.All(eggs("EggLayer"), e => Assert.InRange(e.color, 0, colours - 1));
    }

    [Fact]
    public void MenuOpensPuzzleShopStoreAndLeaderboard()
    {
        PlayerPrefs.SetInt("best0", 75);
        run("click MenuManager onClickRate", "click MenuManager onLeader");
        Assert.Contains("open url: market://details?id=", output.ToString());
        Assert.Contains("leaderboard: score 75 reported", output.ToString());
        run("click MenuManager onClickShop");
        Assert.Equal("Shop", Engine.sceneName);
        // Leaving the shop returns to the menu, where onClickPuzzle stores puzzle mode in gameMode
        // and opens level select.
        run("click Shopmanager OnclickExit", "click MenuManager onClickPuzzle");
        Assert.Equal("levelSelect", Engine.sceneName);
        Assert.Equal(GameManager.MODE_PUZZULE, PlayerPrefs.GetInt("gameMode"));
        run("click LevelManager OnClickExit");
        Assert.Equal("Menu", Engine.sceneName);
    }

    [Fact]
    public void LevelSelectPagesLocksStarsAndStartsLevel()
    {
        // Level 11 is unlocked and level 1 has two stars, so its item shows two lit stars and the
        // third grey.
        PlayerPrefs.SetInt("unlocklevel", 11);
        PlayerPrefs.SetInt("Star1", 2);
        run("click MenuManager onClickPuzzle", "wait 0.3");
        Assert.True(shown("star1") && shown("star2") && shown("star3Deactive"));
        Assert.False(shown("star3"));
        // Item2 on the first page is labelled level 2.
        Assert.Equal("2", find("Item2").transform.Find("Objactive").transform.Find("Text").GetComponent<Text>().text);

        // Back on page 1 stays on page 1.
        run("click LevelManager OnClickBack");
        Assert.Equal("Page 1", text("textPage"));
        run("click LevelManager OnClickNext");
        Assert.Equal("Page 2", text("textPage"));
        // These hold if page 2 starts at level 10: Item2 is then level 11, the last one unlocked,
        // and Item3 is level 12.
        Assert.True(find("Item2").transform.Find("Objactive").gameObject.activeSelf);
        Assert.True(find("Item3").transform.Find("ObjLock").gameObject.activeSelf);
        Assert.False(find("Item3").transform.Find("Objactive").gameObject.activeSelf);
        // Three more clicks from page 2 stop at page 4, the last page.
        run("click LevelManager OnClickNext", "click LevelManager OnClickNext", "click LevelManager OnClickNext");
        Assert.Equal("Page 4", text("textPage"));

        // Back to page 1, where Item2 starts level 2 in the puzzle scene and saves it as level.
        run("click LevelManager OnClickBack", "click LevelManager OnClickBack", "click LevelManager OnClickBack", "click Item2 onClick");
        Assert.Equal("GamePlay", Engine.sceneName);
        Assert.Equal(2, PlayerPrefs.GetInt("level"));
        run("click GameManager OnClickMenu");
        Assert.Equal("Menu", Engine.sceneName);
    }

    [Fact]
    public void UnknownObjectOrMethodChangesNothing()
    {
        run("click Nobody onClickPlay", "click MenuManager onClickNothing", "click btnEndless onClickPlay");
        // Exact output: the host prints one line for each failed click and nothing else;
        // btnEndless exists but is hidden until Play, so it is not active.
        Assert.Equal("no active object Nobody\nMenuManager has no onClickNothing\nno active object btnEndless\n", output.ToString());
        Assert.False(shown("btnPuzzle"));
    }
}
