/*
 * Plays whole runs through Play and reads the results from the screens each show printed, from the
 * captured Output and from saved preferences. The offer tests cover the extra ball or time paid
 * for by an ad, its five-second countdown, the single offer per level and the path with no ad
 * ready. The other tests check each mode's saved best, the tutorial pop-ups, the pause counts and
 * the finish panel's buttons.
 */
using UnityEngine;
using Xunit;

// A run in each mode from start to end: offers, high scores, the tutorial, pause and the finish panel.
public class RunTests : GameTest
{
    [Fact]
    public void Offers_OutOfBallsOffersABallForAnAd()
    {
        Play(Mode("NotMiss"), Shot("Miss"), "wait 1", "show", "click LevelManager.btnYesExtraBalls2", "wait 0.2", "show");

        Assert.Contains("ExtraBallsPanel2", Screens()[0]);
        // One second after the only NotMiss ball is missed, the extra-ball offer shows 4 of its 5
        // seconds.
        Assert.Contains("TimerText3: 4", Screens()[0]);
        Assert.Contains("ad: REWARDED_VIDEO played", Output);
        Assert.DoesNotContain("ExtraBallsPanel2", Screens()[1]);
        Assert.Contains("TimerText: 1", Screens()[1]);
    }

    [Fact]
    public void Offers_OncePerLevel_TheCountdownEndsTheRun()
    {
        // Waiting 61 s ends the 60 s countdown, and the accepted offer adds 10 s. After 11 more
        // seconds the run ends with no second offer.
        Play(Mode("TimeAttack"), "wait 61", "click LevelManager.btnYesExtraTime", "wait 0.2", "show", "wait 11", "show");
        Assert.Contains("TimerText: 10", Screens()[0]);
        Assert.DoesNotContain("ExtraTimePanel", Screens()[1]);
        Assert.Contains("FinishPanel", Screens()[1]);

        // Ten misses use up all ten Arcade balls. The offer is left for 5.1 s, past its 5 s
        // countdown, so the returned screen, shown before the last 3 s wait, already has the
        // finish panel.
        string[] screen = Play(Mode("Arcade"), Repeat(10, Shot("Miss")), "wait 5.1", "show", "wait 3");
        Assert.DoesNotContain("ExtraBallsPanel", screen);
        Assert.Contains("FinishPanel", screen);
        // The ended countdown stops where it ended, and the run ends once.
        Assert.InRange(float.Parse(LevelManager.instance.TimerText2.text), -0.5f, 0f);
    }

    [Fact]
    public void Offers_ASecondOfferInOneSceneCountsFiveSecondsAgain()
    {
        // Level 1 runs its timer out, takes the extra-time offer after 2 s of its countdown,
        // scores a green shot to pass its target of 50, then waits for the next level.
        string level1 = "click LevelManager.btnHideChallengeInfo\nwait 20.1\nwait 2\nclick LevelManager.btnYesExtraTime\nwait 0.2\n" + Shot("TargetGreen") + "\nwait 10";
        Play(Mode("Challenge"), level1, "click LevelManager.btnHideChallengeInfo", "wait 20.1", "show", "wait 4", "show", "wait 1.2", "show");

        // On level 2 the offer shows a fresh 5 after 20.1 s. It is still open 4 s later, and 1.2 s
        // after that it has become the failed panel.
        Assert.Contains("TimerText1: 5", Screens()[0]);
        Assert.Contains("ExtraTimePanel", Screens()[1]);
        Assert.Contains("ChallengeFailedPanel", Screens()[2]);
    }

    [Fact]
    public void Offers_NoAdReadyShowsTheNoAdsPanel_ItsOkEndsTheRun()
    {
        string[] screen = Play("ads off", Mode("TimeAttack"), "wait 61", "click LevelManager.btnYesExtraTime", "show");
        Assert.Contains("NoAdsPanel", screen);
        // With no ad ready, accepting an offer shows NoAdsPanel and plays no ad.
        Assert.DoesNotContain("played", Output);

        screen = Play("ads off", Mode("Challenge"), "click LevelManager.btnHideChallengeInfo", "wait 21", "click LevelManager.btnYesExtraTime", "click LevelManager.btnNoAdOk", "show");
        Assert.DoesNotContain("NoAdsPanel", screen);
        Assert.Contains("ChallengeFailedPanel", screen);
    }

    [Fact]
    public void Arcade_TenBalls_NewBestSavedWithOneBanner()
    {
        string[] screen = Play(Mode("Arcade"), Shot("Scoring2Yellow"), Shot("Goal"), "show");

        Assert.Contains("TimerText: 10", screen);
        // The 70 is the yellow shot plus a 10-point goal. Scoring shots leave the 10 balls
        // untouched, and the new best is both shown and saved.
        Assert.Contains("HighScoreText: 70", screen);
        Assert.Equal(70, PlayerPrefs.GetInt("ArcadeHighScore"));
        Assert.Single(screen, l => l == "NewHighScoreText(Clone)");
    }

    [Fact]
    public void TimeAttack_SixtySecondCountdown_NewBestSaved()
    {
        string[] screen = Play(Mode("TimeAttack"), "wait 30", Shot("Goal"), "show");

        Assert.Contains("TimerText: 30", screen);
        // With 30 of 60 seconds left, the timer image is filled to 0.5.
        Assert.Contains("TimerImage: fill 0.5", screen);
        Assert.Equal(10, PlayerPrefs.GetInt("TimeHighScore"));
        Assert.Contains("NewHighScoreText(Clone)", screen);
    }

    [Fact]
    public void NotMiss_OneBall_NewBestSaved()
    {
        string[] screen = Play(Mode("NotMiss"), Shot("Scoring2Green"), "show");

        Assert.Contains("TimerText: 1", screen);
        Assert.Equal(90, PlayerPrefs.GetInt("MissHighScore"));
        Assert.Contains("NewHighScoreText(Clone)", screen);
    }

    [Fact]
    public void Tutorial_PopupsFollowTheGoals_LastOkGoesHome()
    {
        string[] screen = Play(Mode("Tut"), "show");
        Assert.Contains("TutDescPanel", screen);

        Play(Mode("Tut"), "click LevelManager.btnOKtxt1", "click LevelManager.btnPopUp1OK", Shot("Goal"), "show",
            "click LevelManager.btnPopUp1DoneOK", Shot("Goal"), "show", "click LevelManager.btnPopUp3OK", Shot("Miss"), "show",
            "click LevelManager.btnPopUpTryagainOK", Shot("Goal"), "show", "click LevelManager.btnPopUp3DoneOK", "show");
        Assert.DoesNotContain("TutDescPanel", Screens()[0]);
        // The pause button stays unclickable while the tutorial pop-ups run.
        Assert.DoesNotContain("btnPause: clickable", Screens()[0]);
        Assert.Contains("PopUp1Done", Screens()[0]);
        Assert.Contains("PopUp3", Screens()[1]);
        Assert.Contains("PopUpTryAgain", Screens()[2]);
        Assert.Contains("PopUp3Done", Screens()[3]);
        Assert.StartsWith("MainMenu", Screens()[4][0]);
    }

    [Fact]
    public void Pause_ShowsTheRunsCounts_FreezesTime()
    {
        string[] screen = Play(Mode("TimeAttack"), "click MyGameManager.btnPause", "show");
        Assert.Contains("PausePanel", screen);
        Assert.Contains("PauseSuccess: 0", screen);

        Play(Mode("TimeAttack"), Shot("Goal"), Shot("Miss"), "click MyGameManager.btnPause", "wait 5", "show", "click MyGameManager.btnResume", "wait 5", "show");
        Assert.Contains("PauseShotsCount: 2", Screens()[0]);
        Assert.Contains("PauseGoalCount: 1", Screens()[0]);
        Assert.Contains("PauseMissedCount: 1", Screens()[0]);
        Assert.Contains("PauseSuccess: 50%", Screens()[0]);
        // Five seconds paused leave the timer at 60; five seconds resumed take it to 55.
        Assert.Contains("TimerText: 60", Screens()[0]);
        Assert.DoesNotContain("PausePanel", Screens()[1]);
        Assert.Contains("TimerText: 55", Screens()[1]);
    }

    [Fact]
    public void EndOfRun_FinishPanel_RestartReloads_HomeLoadsTheMenu()
    {
        Play(Mode("NotMiss"), Shot("Goal"), Shot("Miss"), "click LevelManager.btnNoExtraBalls2", "show",
            "click MyGameManager.btnRestart", "show", "click MyGameManager.btnHome", "show");

        Assert.Contains("FinishPanel", Screens()[0]);
        // The goal scores 10, which is also the high score because it is the first NotMiss best.
        // Declining the ball offer opens the finish panel.
        Assert.Contains("FinishYourScore: 10", Screens()[0]);
        Assert.Contains("FinishHighScore: 10", Screens()[0]);
        Assert.DoesNotContain("FinishPanel", Screens()[1]);
        Assert.Contains("ScoreText: 0", Screens()[1]);
        Assert.StartsWith("MainMenu", Screens()[2][0]);
    }
}
