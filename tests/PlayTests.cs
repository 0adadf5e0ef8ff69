/*
 * Plays the puzzle and endless scenes through the host: aiming, bouncing and snapping shots onto
 * the grid, popping and dropping eggs, the gauge that lowers the grid, win and game-over popups
 * with saved bests and ads, pause, sharing a screenshot and the endless bird. Grid cell (i, j)
 * sits at local x = -342 + 100i, plus 50 on odd rows, and y = 409 - 85j.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void PuzzleLevelIsLaidOutAndShotAimsBouncesAndSticks()
    {
        load("GamePlay", GameManager.MODE_PUZZULE, 1);
        Assert.Equal(23, eggs("EggLayer").Count);
        // Row 2 sits at 409 - 85 × 2 = 239.
        Assert.Contains(eggs("EggLayer"), e => e.j == 2 && e.transform.localPosition.y == 239);

        run("press 0 100");
        // Pressing far left gives 55 degrees; dragging lower still keeps 55, so the angle is
        // capped there, and far right mirrors it at -55.
        Assert.Equal(55, script<GunController>("gun").angle);
        run("drag 0 60");
        Assert.Equal(55, script<GunController>("gun").angle);
        run("drag 720 300");
        Assert.Equal(-55, script<GunController>("gun").angle);
        EggController egg = script<GunController>("gun").getEggOnCannon().GetComponent<EggController>();
        run("release 720 300", "wait 0.3");
        // Heading right, the egg first leans with a negative z; 0.7 s later its lean has flipped,
        // as after striking the right side.
        Assert.True(egg.transform.rotation.z < 0 && egg.transform.position.x > 0);
        run("wait 0.7");
        Assert.True(egg.transform.rotation.z > 0);
        run("wait 2");
        Assert.Equal(EggController.STOP, egg.state);
        Vector3 p = egg.transform.localPosition;
        // Where it stopped matches the grid formula; cell (3, 1), for example, would be at x =
        // -342 + 300 + 50 = 8, y = 324.
        Assert.Equal(409 - 85 * egg.j, p.y);
        Assert.Equal(-342 + 100 * egg.i + (egg.j % 2) * 50, p.x);
    }

    [Fact]
    public void MatchingEggsPopAndHangingEggsFallWithBonus()
    {
        load("GamePlay", GameManager.MODE_PUZZULE, 1);
        // Only cells (3, 2) and (4, 2) get colour 0 and the rest get 2, so the colour 1 shot
        // matches nothing.
        paint(e => e.j == 2 && (e.i == 3 || e.i == 4) ? 0 : 2);
        // Fired straight up from the centre column, the colour 1 egg sticks under row 2 at (3, 3),
        // hanging from the eggs above it.
        shoot(360, 1000, 1);
        EggController hanging = eggs("EggLayer").Single(e => e.j == 3);
        Assert.Equal(3, hanging.i);
        Assert.Equal("", text("scoreBoard"));

        // The colour 0 shot joins the two colour 0 eggs; three pop and the egg at (3, 3) loses its
        // hold and falls.
        shoot(268, 924, 0);
        run("wait 1");
        // 23 eggs plus 2 shots, less 3 popped and 1 fallen, leaves 21 standing.
        Assert.Equal(21, eggs("EggLayer").Count(e => e.state == EggController.STOP));
        Assert.DoesNotContain(eggs("EggLayer"), e => e.color == 0);
        // The fallen egg has been destroyed, so it compares equal to null.
        Assert.True(hanging == null);
        Assert.Equal("50", text("scoreBoard"));
    }

    [Fact]
    public void ClearingTheGridWinsStarsUnlocksAndShowsAd()
    {
        load("GamePlay", GameManager.MODE_PUZZULE, 1);
        // With every egg colour 0, one colour 0 shot clears the whole grid.
        paint(e => 0);
        shoot(360, 1000, 0);
        Assert.True(shown("popupWin"));
        Assert.Equal("240", text("txtScore"));
        Assert.Equal("Best: 240", text("txtBest"));
        Assert.True(shown("star3"));
        // Three stars for level 1 and level 2 unlocked are saved on winning.
        Assert.Equal(3, PlayerPrefs.GetInt("Star1"));
        Assert.Equal(2, PlayerPrefs.GetInt("unlocklevel"));
        Assert.Contains("ads: interstitial shown", output.ToString());

        run("click GameManager OnClickNext", "wait 0.2");
        Assert.Equal(2, PlayerPrefs.GetInt("level"));
        // Level 2 starts with 21 eggs and no win popup.
        Assert.Equal(21, eggs("EggLayer").Count);
        Assert.False(shown("popupWin"));
        run("click GameManager OnClickRestart");
        Assert.Equal("GamePlay", Engine.sceneName);
    }

    [Fact]
    public void GaugeLowersGridAndTooLowEndsTheGame()
    {
        load("GamePlay", GameManager.MODE_PUZZULE, 36);
        // Colour 7 matches none of the shots, which alternate between 0 and 1, so nothing pops and
        // every shot only fills the gauge.
        paint(e => 7);
        shoot(360, 1000, 0);
        // One shot fills a fifth of the gauge on this level.
        Assert.Equal(0.2f, script<Image>("gauge").fillAmount, 3);
        for (int shot = 1; shot < 4; shot++)
        {
            shoot(360, 1000, shot % 2);
        }
        Assert.Equal(130, find("EggLayer").transform.localPosition.y);
        Assert.False(script<Image>("forceGround").enabled);

        shoot(360, 1000, 0);
        // The fifth shot fills the gauge, which resets to 0 and lowers the grid one row, 130 - 85
        // = 45, low enough to turn on the floor and the warning music.
        Assert.Equal(45, find("EggLayer").transform.localPosition.y);
        Assert.Equal(0, script<Image>("gauge").fillAmount);
        Assert.True(script<Image>("forceGround").enabled && shown("musicWarning"));

        // Game over comes between 2.5 and 4.5 s later, by which time every egg is falling.
        run("wait 2.5");
        Assert.False(shown("popupGameover"));
        run("wait 2");
        Assert.DoesNotContain(eggs("EggLayer"), e => e.state == EggController.STOP);
        Assert.True(shown("popupGameover"));
        Assert.Equal("Best: " + text("txtScore"), text("txtBest"));
        // The score is saved as best36 for this level and shown as best.
        Assert.Equal(int.Parse(text("txtScore")), PlayerPrefs.GetInt("best36"));
        Assert.Contains("ads: interstitial shown", output.ToString());
    }

    [Fact]
    public void PauseStopsShotsUntilResumed()
    {
        load("GamePlay", GameManager.MODE_PUZZULE, 1);
        // Resuming from the background does not open the pause popup.
        Engine.applicationPause(false);
        Assert.False(shown("popupPause"));
        // While paused, a press and release fires nothing, so the gauge stays empty.
        run("click GameManager onClickPause", "press 360 1000", "release 360 1000");
        Assert.True(shown("popupPause"));
        Assert.Equal(0, script<Image>("gauge").fillAmount);
        run("click GameManager OnClickResume", "wait 0.2", "press 360 1000", "release 360 1000", "wait 0.1");
        Assert.False(shown("popupPause"));
        // After resuming, one shot fills an eighth of level 1's gauge.
        Assert.Equal(0.125f, script<Image>("gauge").fillAmount);
        // The host's pause line does open the popup, unlike the applicationPause(false) call
        // above.
        run("pause");
        Assert.True(shown("popupPause"));
    }

    [Fact]
    public void EndlessGridComesDownAddsRowsAndSavesBest()
    {
        run("click MenuManager onClickEasy", "wait 0.2");
        // Easy starts with four full rows: 8 + 7 + 8 + 7 = 30 eggs in rows 0 to 3.
        Assert.Equal(30, eggs("EggLayer").Count);
        Assert.Equal(new[] { 0, 1, 2, 3 }, eggs("EggLayer").Select(e => e.j).Distinct().OrderBy(j => j));
        run("wait 3.5");
        // Within 3.5 s a new row of 7 appears above, as row -1.
        Assert.Equal(7, eggs("EggLayer").Count(e => e.j == -1));

        GameManager game = script<GameManager>("GameManager");
        for (int row = 0; row < 14; row++)
        {
            // Fourteen extra rows bring the grid low enough for the warning, and 6 s later the
            // game is over.
            game.addMoreEndLessEgg();
        }
        run("wait 0.1");
        Assert.True(game.isWarning);
        run("wait 6");
        Assert.True(shown("popupGameover"));
        int best = PlayerPrefs.GetInt("best0");
        // Endless mode saves its best as best0, which the menu then shows.
        Assert.True(best > 0);
        run("click GameManager OnClickMenu");
        Assert.Equal("Best: " + best, text("txtBest"));
    }

    [Fact]
    public void ShareSavesScreenAndHandsItToThePhone()
    {
        load("GamePlay", GameManager.MODE_PUZZULE, 1);
        run("click GameManager OnClickShare");
        // Single holds because each run of this test deletes its file at the end and the folder is
        // shared by every test.
        string png = Directory.GetFiles(Application.persistentDataPath, "*.png").Single();
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png).Take(4));
        // The screenshot reaches Android as the EXTRA_STREAM extra of an Intent, after which
        // startActivity is called.
        Assert.Contains("android: android.content.Intent.putExtra(android.content.Intent.EXTRA_STREAM, android.net.Uri.parse())", output.ToString());
        Assert.Contains("startActivity", output.ToString());
        File.Delete(png);
    }

    [Fact]
    public void BirdBringsNextColourAndFallsWhenShot()
    {
        run("click MenuManager onClickEasy", "wait 0.1");
        BirdController bird = script<BirdController>("bird");
        Assert.Equal(4, bird.egg.GetComponent<EggController>().color);
        float start = bird.transform.localPosition.y;
        run("wait 1");
        // Over one second the bird moves up.
        Assert.True(bird.transform.localPosition.y > start);

        run("wait 25");
        // After 25 s it carries a colour above 4.
        Assert.True(bird.egg.GetComponent<EggController>().color > 4);

        int score = int.Parse(text("scoreBoard"));
        GameObject birdEgg = bird.egg;
        // Forcing the bird to fly at y -960 puts it in the straight-up path of the next shot.
        bird.state = BirdController.FLYING;
        bird.transform.localPosition = new Vector3(0, -960, 0);
        shoot(360, 1000, 0);
        Assert.True(birdEgg == null);
        Assert.NotEqual(BirdController.FLYING, bird.state);
        Assert.NotEqual(birdEgg, bird.egg);
        // Hitting the bird destroys its egg, ends its flight, gives it a new egg and adds 40
        // points.
        Assert.Equal(score + 40, int.Parse(text("scoreBoard")));
    }
}
