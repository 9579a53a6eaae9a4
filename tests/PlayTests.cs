using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void Job2_Shooting_RedTargetScores30OnTheHud()
    {
        string[] screen = Play(Mode("Arcade"), Shot("Scoring2Red"), "show");

        Assert.Contains("ScoreText: 30", screen);
    }
}
