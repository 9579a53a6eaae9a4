/*
 * Drives the main menu through Play, starting from the empty preferences file GameTest gives each
 * test, and checks each mode's first screen, the no-ads purchase with UnityPurchasing.TestPays off
 * and on, and when a level button becomes clickable.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The main menu: the mode buttons, the no-ads purchase and its effect, locked level buttons.
public class MenuTests : GameTest
{
    [Theory]
    [InlineData("Challenge", "ChallengeInfoPanel", "TargetScoreText: 50")]
    [InlineData("Arcade", "imgBall", "TimerText: 10")]
    [InlineData("TimeAttack", "imgTime", "TimerText: 60")]
    [InlineData("NotMiss", "imgBall", "TimerText: 1")]
    [InlineData("Tut", "Arrow0", "PopUp1")]
    public void MainMenu_EachModeLoadsItsSetUp(string mode, string shown, string alsoShown)
    {
        string[] screen = Play(Mode(mode), "show");

        Assert.Equal("GamePlay ==", screen[0]);
        Assert.Contains(shown, screen);
        Assert.Contains(alsoShown, screen);
        // Challenge starts with time scale 0 until its info panel is left; every other mode starts
        // at 1.
        Assert.Equal(mode == "Challenge" ? 0 : 1, Time.timeScale);
    }

    [Fact]
    public void Store_NoAdsAnswersUnpaid_PaysOnlyWhenTheTestSaysSo_RestoreUnsupportedHere()
    {
        Play("click MenuManager.btnNoAds", "click StoreManager.RestorePurchases");
        Assert.Contains("OnPurchaseFailed", Output);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform", Output);
        // With the purchase unpaid, ShowAds is never written, so GetInt gives its default of 0.
        Assert.Equal(0, PlayerPrefs.GetInt("ShowAds"));

        UnityPurchasing.TestPays = true;
        Play("click MenuManager.btnNoAds");
        // Only the paid purchase stores 2, the value the checkpoint test below relies on.
        Assert.Equal(2, PlayerPrefs.GetInt("ShowAds"));
        Assert.Contains("analytics: business event USD 105 NonConsumable", Output);
    }

    [Fact]
    public void NoAds_ACheckpointShowsNoAdOnceBought()
    {
        UnityPurchasing.TestPays = true;
        string[] screen = Play("click MenuManager.btnNoAds", Mode("Challenge"), ToCheckpoint, "show");

        Assert.Contains("CheckPointImage", screen);
        // No ad line is printed, even though AdsManager.AdReady is true.
        Assert.DoesNotContain("played", Output);
    }

    [Fact]
    public void LockedLevels_AButtonOpensWhenItsKeyHoldsOne()
    {
        Assert.Contains("Level2: not clickable", Play("show"));

        PlayerPrefs.SetInt("Level2", 1);
        Assert.Contains("Level2: clickable", Play("show"));
    }
}
