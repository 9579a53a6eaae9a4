/*
 * Drives Challenge mode through host commands and checks the printed screens, the logged output
 * and the saved preferences. Later Play calls in a test start from the preferences earlier ones
 * left, which is how the checkpoint is seen to survive.
 */
using UnityEngine;
using Xunit;

// Challenge: levels against the timer, the target, checkpoints and the checkpoint ad.
public class ChallengeTests : GameTest
{
    [Fact]
    public void Challenge_LevelCompleteWhenTheTimerEndsAtTheTarget()
    {
        string[] screen = Play(Mode("Challenge"), Begin, "show");
        Assert.Contains("TimerText: 20", screen);
        Assert.Contains("LevelNoText: 1", screen);

        // The first show comes a second before the 20 seconds shown on TimerText have run out, and
        // the second comes a second after.
        Play(Mode("Challenge"), Begin, Shot("TargetRed"), Shot("TargetRed"), "wait 19", "show", "wait 2", "show");
        Assert.DoesNotContain("ChallengeCompletePanel", Screens()[0]);
        Assert.Contains("ChallengeCompletePanel", Screens()[1]);
        Assert.Contains("LevelNumberTextComplete: 2", Screens()[1]);
        Assert.Contains("sound: WinningSound", Output);
    }

    [Fact]
    public void Challenge_TargetsUseIntegerDivision_OnEvenAndOddLevels()
    {
        Play(Mode("Challenge"), Begin, FiveGreens, "wait 21", "show", Begin, "wait 21", "show");

        Assert.Contains("TargetScoreTextComplete: 100", Screens()[0]);
        Assert.Contains("TargetScoreTextComplete: 300", Screens()[1]);
    }

    [Fact]
    public void Challenge_FailsBelowTheTarget_AfterTheOffer()
    {
        // One red hit scores 30, below the target, and declining the extra-time offer turns the
        // run into a failure.
        string[] screen = Play(Mode("Challenge"), Begin, Shot("TargetRed"), "wait 21", "click LevelManager.btnNoExtraTime", "show");

        Assert.Contains("ChallengeFailedPanel", screen);
        Assert.Contains("YourScoreTextFail: 30", screen);
        Assert.Contains("LevelNumberRestartTextFail: 1", screen);
    }

    [Fact]
    public void Challenge_CheckpointAtLevelFive_ResumedOnEntry_ClearedByReset()
    {
        string[] screen = Play(Mode("Challenge"), ToCheckpoint, "show");
        Assert.Contains("LevelNumberTextComplete: 5", screen);
        Assert.Contains("CheckPointImage", screen);
        Assert.Contains("ad: REWARDED_VIDEO played", Output);
        // The checkpoint stores level 5 and the score reached, 990.
        Assert.Equal(5, PlayerPrefs.GetInt("CPLevelID"));
        Assert.Equal(990, PlayerPrefs.GetInt("CPLevelScore"));

        // With no Begin, the screen is the one the resumed checkpoint level opens with.
        screen = Play(Mode("Challenge"), "show");
        Assert.Contains("LevelNoText: 5", screen);
        Assert.Contains("ChallengeCompletePanel", screen);
        screen = Play(Mode("Challenge"), Begin, "show");
        Assert.Contains("GoalKeeper1", screen);

        // Closing the confirmation leaves the checkpoint in place. Only ResetChallenges clears it,
        // after which GetInt gives 0.
        screen = Play(Mode("Challenge"), "click LevelManager.ShowConfromReset", "click LevelManager.HideConfromReset", "show");
        Assert.DoesNotContain("ResetConfirmPanel", screen);
        Assert.Equal(5, PlayerPrefs.GetInt("CPLevelID"));
        screen = Play(Mode("Challenge"), "click LevelManager.ShowConfromReset", "click LevelManager.ResetChallenges", "show");
        Assert.Contains("ChallengeInfoPanel", screen);
        Assert.Contains("LevelNoText: 1", screen);
        Assert.Equal(0, PlayerPrefs.GetInt("CPLevelID"));
    }
}
