using System.Linq;
using UnityEngine;
using Xunit;

public class MiniGameTests : SceneTest
{
    GameObject Player { get { return GameObject.FindGameObjectWithTag("MiniGame Player"); } }
    MiniGameBall CurrentBall { get { return Player.GetComponent<MiniGamePlayer>().objBall.First(b => b.activeSelf).GetComponent<MiniGameBall>(); } }

    /// <summary>
    /// This scores one hit and returns what the ball was worth, before any streak bonus.
    /// </summary>
    int Score(MiniGameBall ball)
    {
        Kick(Player);
        Cmd("trigger \"" + ball.name + "\" MiniGameTire");
        return ball.ballScoreValue;
    }

    [Fact]
    public void AFullRoundCountsDownScoresStreaksAndEndsOnTheLeaderboard()
    {
        Boot(5);
        Cmd("call MiniGameTitle OpenEventLogIn");
        Engine.Run(() => UserPlayerManager.GetInstance().USERNAME = "roundplayer");
        // The first call is made without a username. Only after one is set does the event scene,
        // index 3, load.
        Cmd("call MiniGameTitle OpenEventLogIn");
        Cmd("wait 1");
        Assert.Equal(3, Engine.LoadedSceneIndex);

        Cmd("call MiniGameUI StartLevelCounter");
        // The counter runs 3, 2, 1, GO! and then clears, and the panel hides before the timer
        // starts.
        Assert.Equal("3", TextOf("Counter"));
        Assert.False(Active("StartButton"));
        Cmd("wait 1");
        Assert.Equal("2", TextOf("Counter"));
        Cmd("wait 2");
        Assert.Equal("GO!", TextOf("Counter"));
        Cmd("wait 1");
        Assert.Equal(string.Empty, TextOf("Counter"));
        Assert.False(Active("Panel"));
        Cmd("wait 1");
        Assert.Equal("00:59", TextOf("Timer"));

        int first = Score(CurrentBall);
        Assert.Equal(first.ToString(), TextOf("Score"));
        Cmd("frames 2");
        Assert.Equal("+" + first, Find("ScoreUI").GetComponent<TextMesh>().text);
        Cmd("wait 1");
        int second = Score(CurrentBall);
        // A second hit in a row counts double: first + 2 × second.
        Assert.Equal((first + second * 2).ToString(), TextOf("Score"));
        Cmd("frames 2");
        Assert.Equal("+" + second * 2, Find("ScoreUI").GetComponent<TextMesh>().text);

        MiniGameBall missed = CurrentBall;
        Kick(Player);
        // A ball that hits the player misses, which ends the streak, so the third hit counts once.
        Cmd("collide \"" + missed.name + "\" MiniGamePlayer");
        Cmd("wait 3.2");
        int third = Score(CurrentBall);
        Assert.Equal((first + second * 2 + third).ToString(), TextOf("Score"));

        int adds = Server.Counts.TryGetValue("ADD_SCORE", out int n) ? n : 0;
        // Sixty seconds end the round, and the score is sent to the server exactly once.
        Cmd("wait 60");
        Assert.False(Active("Timer"));
        Assert.True(Active("Panel"));
        Assert.Equal(adds + 1, Server.Counts["ADD_SCORE"]);
        Assert.True(Active("LeaderboardScreen"));
        Assert.Contains(Logs, l => l.Contains("SHOW AD default"));
        Assert.Contains(Enumerable.Range(1, 10).Where(i => Active("Ranking" + i)), i => TextOf("Ranking" + i + "/UserName") == "roundplayer");

        Cmd("call FacebookTest FacebookBrag");
        Assert.Contains(Logs, l => l.Contains("Facebook stand-in: feed post 'I scored " + (first + second * 2 + third) + " points in the event!' - roundplayer"));

        Cmd("call MiniGameUI ResetGame");
        Assert.Equal("0", TextOf("Score"));
        Assert.Equal("02:00", TextOf("Timer"));
        Assert.False(Active("LeaderboardScreen"));
        Assert.Equal("3", TextOf("Counter"));

        Cmd("call MiniGameUI GoToMainMenu");
        Cmd("wait 1");
        Assert.Equal(0, Engine.LoadedSceneIndex);
    }
}
