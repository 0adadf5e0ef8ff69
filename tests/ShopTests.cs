/*
 * Drives the shop through its buttons and rewarded videos. Stars to spend are the Star prefs plus
 * video rewards, less what was bought. Bought items are saved as unlock prefs, and the item in use
 * for each kind is saved and changes what the game scene shows. A finished video starts a
 * countdown before the next, and every puzzle map is checked for eggs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ShopTests : GameTest
{
    [Fact]
    public void ShopUnlocksAndUsesItemsThatTheGameThenUses()
    {
        PlayerPrefs.SetInt("Star1", 3);
        PlayerPrefs.SetInt("Star2", 2);
        PlayerPrefs.SetInt("unlockdino1", 1);
        PlayerPrefs.SetInt("unlockgun2", 1);
        run("click MenuManager onClickShop");
        // Stars 3 + 2 = 5 are shown, and egg2 costs 5.
        Assert.Equal("5", text("txtNumStar"));
        Assert.Equal("5", find("egg2").transform.Find("priceImage").Find("Text").GetComponent<UnityEngine.UI.Text>().text);

        run("click Shopmanager OnNextPage", "wait 1");
        // One second of sliding brings the egg page to x 0 and moves the dino page far to the
        // left.
        Assert.Equal(0, find("parentEgg").transform.localPosition.x);
        Assert.True(find("parentDino").transform.localPosition.x < -1000);

        run("click egg3 onClickUnlock");
        // Unlocking egg3 opens the video popup instead of the buy confirmation.
        Assert.True(shown("popupVideo"));
        Assert.False(shown("popupConfirm"));
        run("click Shopmanager closePopup", "click egg2 onClickUnlock");
        Assert.True(shown("popupConfirm"));
        // Buying egg2 spends all 5 stars and saves unlockegg1; using it sets styleEgg to 2 and
        // takes egg1 out of use.
        run("click Shopmanager onclickBuy", "click egg2 onClickUse");
        Assert.Equal("0", text("txtNumStar"));
        Assert.Equal(1, PlayerPrefs.GetInt("unlockegg1"));
        Assert.Equal(2, PlayerPrefs.GetInt("styleEgg"));
        Assert.False(find("egg1").GetComponent<itemShopObject>().isUse);
        Assert.True(find("egg2").transform.Find("used").gameObject.activeSelf);

        // dino2 and gun3 were unlocked by the prefs set at the start, so they can be used without
        // buying.
        run("click Shopmanager OnBackPage", "wait 1", "click dino2 onClickUse", "click gun3 onClickUse");
        Assert.Equal(0, find("parentDino").transform.localPosition.x);
        Assert.False(find("gun1").GetComponent<itemShopObject>().isUse);
        // Reloading the shop shows that the spent stars and the egg in use were saved.
        Engine.loadScene("Shop");
        Assert.Equal("0", text("txtNumStar"));
        Assert.True(find("egg2").GetComponent<itemShopObject>().isUse);

        load("GamePlay", GameManager.MODE_PUZZULE, 1);
        // Egg style 2 gives sprites numbered 24 to 31, read after the first six characters of the
        // name; the chosen dinosaur and gun also show.
        Assert.All(eggs("EggLayer"), e => Assert.InRange(int.Parse(e.GetComponent<UnityEngine.UI.Image>().sprite.name.Substring(6)), 24, 31));
        Assert.Equal("dinosaurAnimaiton3", script<Animator>("dinosaur").state);
        Assert.True(shown("pivot3") && !shown("pivot1"));
    }

    [Fact]
    public void FinishedVideoGivesStarsAndStartsCountdown()
    {
        run("click MenuManager onClickShop");
        Assert.Equal("3 Free", text("textTime"));
        run("click Shopmanager ShowRewardedAd", "wait 0.1");
        Assert.Equal("3", text("txtNumStar"));
        Assert.Equal(3, PlayerPrefs.GetInt("watchVideoStar"));
        // A watched video adds 3 stars, saved in watchVideoStar, and the countdown then reads just
        // under two minutes.
        Assert.Matches("^01:5[89]$", text("textTime"));

        run("click Shopmanager ShowRewardedAd");
        // A second video before the countdown ends is refused and gives no stars.
        Assert.Contains("Please wait for countdown clock.", output.ToString());
        Assert.Equal("3", text("txtNumStar"));
    }

    [Fact]
    public void SkippedVideoGivesNothingButAnotherMayBeWatched()
    {
        Advertisement.result = ShowResult.Skipped;
        run("click MenuManager onClickShop", "click Shopmanager ShowRewardedAd", "wait 0.1");
        // A skipped video gives no stars and starts no countdown.
        Assert.Contains("You must watch full video to get coin.", output.ToString());
        Assert.Equal("0", text("txtNumStar"));
        Assert.Equal("3 Free", text("textTime"));

        Advertisement.result = ShowResult.Finished;
        // A finished video after that still pays 3 stars.
        run("click Shopmanager ShowRewardedAd", "wait 0.1");
        Assert.Equal("3", text("txtNumStar"));
    }

    [Fact]
    public void EveryPuzzleLevelHasEggsToWinOn()
    {
        MapPuzzule map = new MapPuzzule();
        for (int level = 1; level <= 36; level++)
        {
            int[,] m = map.getMap(level);
            // Adds up ten map rows, 8 cells on even rows and 7 on odd ones; a level needs at least
            // 2.
            int count = Enumerable.Range(0, 10).Sum(j => Enumerable.Range(0, j % 2 == 0 ? 8 : 7).Sum(i => m[j, i]));
            Assert.True(count >= 2, "level " + level);
            // maxEggStyle stays within 3 to 7 and numEggShotdown within 1 to 10 for every level.
            Assert.InRange(map.maxEggStyle, 3, 7);
            Assert.InRange(map.numEggShotdown, 1, 10);
        }
    }
}
