/*
 * Fires shots through MyGameManager.Shoot along with the objects each shot touches, then checks
 * the score, balls or time, combo badge, power-up, goalkeeper level and sounds on the next show.
 * The expected numbers follow one scale: a goal scores 10, the third goal in a row counts
 * threefold and the fifth fivefold, and a miss breaks the row.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Shots, goals, misses, combos, power-ups and the keeper: BallController with MyGameManager.Shoot.
public class ShotTests : GameTest
{
    [Fact]
    public void Shooting_RedTargetScores30OnTheHud()
    {
        string[] screen = Play(Mode("Arcade"), Shot("Scoring2Red"), "show");

        Assert.Contains("ScoreText: 30", screen);
    }

    [Fact]
    public void Shooting_OneShotCountsOnce_AddsTimeOutsideChallenge_StartsTheTarget()
    {
        string[] screen = Play(Mode("TimeAttack"), Shot("TargetRed", "TargetGreen"), "show");

        // Only the first target a shot touches counts: red scores 30, while the green hit after it
        // scores nothing and its animator stays off.
        Assert.Contains("ScoreText: 30", screen);
        Assert.Contains("ScorePrefab(Clone): 30", screen);
        // A target hit adds 2 s to TimeAttack's 60 s.
        Assert.Contains("TimerText: 62", screen);
        Assert.Contains("sound: NormalApplause", Output);
        Assert.True(MyGameManager.instance.TargetRed.GetComponent<Animator>().enabled);
        Assert.False(MyGameManager.instance.TargetGreen.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void PowerUps_OneShownAfterFiveGoals_MultipliesTheGoalOfItsShotOnly()
    {
        string[] screen = Play(Mode("TimeAttack"), Repeat(5, Shot("Goal")), "show");
        Assert.DoesNotContain(screen, l => l.StartsWith("PowerUp"));

        // Goals 1 to 6 score 10, 10, 30 (3x), 10, 50 (5x), 10; the shown power-up is hit with the 7th.
        Play(Mode("TimeAttack"), Repeat(6, Shot("Goal")), "show", Shot("PowerUp2x", "PowerUp4x", "PowerUp6x", "PowerUpTime", "Goal"), Shot("Goal"), "show");
        string powerUp = Assert.Single(Screens()[0], l => l.StartsWith("PowerUp"));
        int multiplier = powerUp switch { "PowerUp2x" => 2, "PowerUp4x" => 4, "PowerUp6x" => 6, _ => 1 };
        // The 7th goal scores 10 times the multiplier (1 for the time power-up), and the 8th
        // scores a plain 10. With 4x, that gives 120 + 40 + 10 = 170.
        Assert.Contains("ScoreText: " + (120 + 10 * multiplier + 10), Screens()[1]);
        Assert.Contains("sound: PowerSound", Output);
    }

    [Fact]
    public void PowerUps_ArcadeOnesIncludeABall_ASolidHitResetsTheMultiplier()
    {
        Play(Mode("Arcade"), Repeat(6, Shot("Goal")), "show", Shot("PowerUpArcade2x", "PowerUpArcade4x", "PowerUpArcade6x", "PowerUpArcadeBall", "pole", "Goal"), "show");
        string powerUp = Assert.Single(Screens()[0], l => l.StartsWith("PowerUp"));
        Assert.StartsWith("PowerUpArcade", powerUp);
        // The pole hit between the power-up and the goal resets the multiplier, so the goal adds a
        // plain 10 to the 120 from six goals. Only the ball power-up adds an eleventh ball.
        Assert.Contains("ScoreText: 130", Screens()[1]);
        Assert.Contains(powerUp == "PowerUpArcadeBall" ? "TimerText: 11" : "TimerText: 10", Screens()[1]);
    }

    [Fact]
    public void PowerUps_HeldBackForTwoGoalsAfterAMiss()
    {
        string[] screen = Play(Mode("TimeAttack"), Repeat(5, Shot("Goal")), Shot("Miss"), Repeat(2, Shot("Goal")), "show");
        Assert.DoesNotContain(screen, l => l.StartsWith("PowerUp"));

        screen = Play(Mode("TimeAttack"), Repeat(5, Shot("Goal")), Shot("Miss"), Repeat(3, Shot("Goal")), "show");
        // After a miss, power-ups wait: two goals bring none, and the third brings one.
        Assert.Single(screen, l => l.StartsWith("PowerUp"));
    }

    [Fact]
    public void Combos_ThirdGoalInARowScoresThreefold_FifthFivefold_EachAddsTime()
    {
        string[] screen = Play(Mode("TimeAttack"), Repeat(3, Shot("Goal")), "show");
        Assert.Contains("ScoreText: 50", screen);
        Assert.Contains("ComboText: 3x", screen);
        Assert.Contains("TimerText: 65", screen);

        screen = Play(Mode("TimeAttack"), Repeat(5, Shot("Goal")), "show");
        Assert.Contains("ScoreText: 110", screen);
        Assert.Contains("ComboText: 5x", screen);
    }

    [Fact]
    public void Combos_AMissResetsTheRun_TheNextShotHidesTheBadge()
    {
        string[] screen = Play(Mode("TimeAttack"), Repeat(2, Shot("Goal")), Shot("Miss"), Repeat(2, Shot("Goal")), "show");
        // The miss restarts the row, so the four goals score 4 × 10 = 40 with no combo.
        Assert.Contains("ScoreText: 40", screen);

        screen = Play(Mode("TimeAttack"), Repeat(3, Shot("Goal")), Shoot, "show");
        // A shot that touches nothing clears the 3x badge left by the third goal.
        Assert.DoesNotContain("ComboText: 3x", screen);
    }

    [Fact]
    public void Misses_MissCostsABall_KeeperAndPostShowTheMissAndSound()
    {
        Play(Mode("Arcade"), Shot("Miss"), "show", Shot("pole"), "show", Shot("GoalKeeper0"));

        Assert.Contains("TimerText: 9", Screens()[0]);
        Assert.Contains("MissedText(Clone)", Screens()[0]);
        Assert.DoesNotContain("MissedShowHide", Screens()[0]);
        Assert.Contains("MissedShowHide", Screens()[1]);
        // A post hit shows MissedShowHide but costs no ball, unlike the miss that took the count
        // from 10 to 9.
        Assert.Contains("TimerText: 9", Screens()[1]);
        Assert.Contains("sound: BallHitPostSound", Output);
        // The keeper hit is the last command, so its sound ends the output.
        Assert.EndsWith("sound: BallHitSound", Output.Trim());
    }

    [Fact]
    public void Goalkeeper_UpgradesAfterTenGoals_ThenAfterTwelveMore()
    {
        string[] screen = Play(Mode("TimeAttack"), Repeat(10, Shot("Goal")), "show");
        Assert.Contains("GKUpgradedText(Clone)", screen);
        Assert.Contains("GoalKeeper1", screen);
        Assert.DoesNotContain("GoalKeeper0", screen);
        Assert.Equal(1, GoalKeeperLevel.share.Level);

        screen = Play(Mode("TimeAttack"), Repeat(21, Shot("Goal")), "show");
        Assert.Contains("GoalKeeper1", screen);
        screen = Play(Mode("TimeAttack"), Repeat(22, Shot("Goal")), "show");
        // The second upgrade needs 12 goals after the tenth: 21 goals keep keeper 1, and 22 bring
        // keeper 2.
        Assert.Contains("GoalKeeper2", screen);
        Assert.Equal(2, GoalKeeperLevel.share.Level);
    }

    [Fact]
    public void Goalkeeper_LevelOneBeforeTheFirstShot_ThenRandomBelowThree()
    {
        Play(Mode("Arcade"), "show");
        Assert.Equal(1, GoalKeeperLevel.share.Level);

        Play(Mode("Arcade"), Shot("Goal"), "show");
        Assert.InRange(GoalKeeperLevel.share.Level, 0, 2);
    }

    [Fact]
    public void MovingObject_TurnsBackPastItsLimits()
    {
        Play(Mode("Arcade"), Repeat(20, "wait 0.2\nshow"));

        // Substring(14) skips the "MovingWall: x " prefix, and the invariant culture parses the
        // point as a decimal separator.
        float[] x = Output.Split('\n').Where(l => l.StartsWith("MovingWall: x ")).Select(l => float.Parse(l.Substring(14), System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        // The turn back is the first index whose x is below the one before it. First throws if the
        // wall never turns, which fails the test.
        int turn = Enumerable.Range(1, x.Length - 1).First(i => x[i] < x[i - 1]);
        Assert.Contains(x.Skip(turn), v => v < 1.2f);
        Assert.InRange(x.Max(), 2.4f, 2.6f);
        // The wall peaks between 2.4 and 2.6 and, after turning, comes back to about 1.
        Assert.InRange(x.Skip(turn).Min(), 0.9f, 1.1f);
    }
}
