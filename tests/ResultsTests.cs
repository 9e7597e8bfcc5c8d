/*
 * Checks the results screen: a round's end is handed straight to the scene manager, and the test
 * waits or presses keys, then reads the shown texts, the ring segments and the graph points.
 * Counters and the stored high score carry over between results within one Session, because only a
 * new Session clears the prefs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultsTests
{
    // A round's end hands its figures over as Script_Game_BaseLogic.OnGameOver does.
    static void GameOver(SceneType mode, int score, int speed, int streak, int questions, params int[] mistakes) =>
        Script_SceneManager.getInstance().LoadSceneAsync(mode, score, speed, streak, questions, mistakes.ToList());

    /// <summary>
    /// Skips the first Image found. The remaining Images are the ring segments, one for each
    /// mistakes entry.
    /// </summary>
    static float[] RingFills() =>
        GameObject.Find("playerLevelCircleOuter").GetComponentsInChildren<Image>().Skip(1).Select(i => i.fillAmount).ToArray();

    [Fact]
    public void ResultsCountUpTheRoundAndTheHighScore()
    {
        using var session = new Session(null);
        Script_PlayerPrefs.getInstance().setPlayerPrefs(SceneType.Game_Swipe, PrefsType.HighScore, 1000);
        GameOver(SceneType.Game_Swipe, 1500, 200, 100, 10, 3, 7);
        // Seven seconds let the count-up animations finish before the texts are read.
        var output = session.Run("wait 7");
        var shown = session.Show();
        Assert.Contains("[scene] Scene_Results", output);
        Assert.Contains("[sound] LevelComplete", output);
        // The thousands separator is a comma because Session sets the invariant culture.
        Assert.Equal("1,500", shown["playerScoreText"]);
        Assert.Equal("Speed Bonus + 200", shown["playerScoreSpeedText"]);
        Assert.Equal("Streak Bonus + 100", shown["playerScoreStreakText"]);
        Assert.Equal("10", shown["playerQuestionTotalText"]);
        Assert.Equal("1 times played", shown["playedText"]);
        Assert.Equal("1,500", shown["highScoreText"]);
        // With mistakes 3 and 7 the two segments fill 0.7 and 0.3.
        Assert.Equal(new[] { 0.7f, 0.3f }, RingFills());
        Assert.Contains("[sound] NewHighScore", output);
        Assert.Contains("active True", session.Run("show highScoreNewTextAnimator"));

        // 900 does not beat the stored 1,500: the record stays, the play count still rises, and no
        // new-record sound or badge shows.
        GameOver(SceneType.Game_Swipe, 900, 0, 0, 5, 1);
        output = session.Run("wait 7");
        shown = session.Show();
        Assert.Equal("2 times played", shown["playedText"]);
        Assert.Equal("1,500", shown["highScoreText"]);
        Assert.DoesNotContain("[sound] NewHighScore", output);
        Assert.Contains("active False", session.Run("show highScoreNewTextAnimator"));

        // A base score of zero or less leaves its count out.
        GameOver(SceneType.Game_Swipe, 0, 0, 0, 3, 1, 2, 3);
        session.Run("wait 7");
        Assert.Equal("", session.Show()["playerScoreText"]);
        // Three mistakes entries give three segments, even when the score is hidden.
        Assert.Equal(3, RingFills().Length);
    }

    [Fact]
    public void EscapeSkipsToTheEndAndThenReplaysTheMode()
    {
        using var session = new Session(null);
        GameOver(SceneType.Game_Measurement, 1500, 200, 100, 4, 2);
        session.Run("wait 0.2");
        // Escape during the count-up jumps to the final state at once: the full score, the new
        // record and its sound.
        var output = session.Run("key Escape");
        var shown = session.Show();
        Assert.Contains("[sound] Click", output);
        Assert.Contains("[sound] NewHighScore", output);
        Assert.Contains("active True", session.Run("show highScoreNewTextAnimator"));
        Assert.Equal("1,500", shown["playerScoreText"]);
        Assert.Equal("1,500", shown["highScoreText"]);
        var points = GameObject.Find("Graph").GetComponentsInChildren<Image>();
        Assert.Equal(4, points.Length);
        Assert.All(points, p => Assert.Equal(1, p.transform.localScale.x));
        // For four questions with mistakes {2}, the second point sits lower at y 400 and the
        // others at 700.
        Assert.Equal(new[] { 700f, 400f, 700f, 700f }, points.Select(p => p.transform.position.y));
        // A second Escape on the finished screen replays the mode that was played.
        Assert.Contains("[scene] Scene_Game_Measurement", session.Run("key Escape", "wait 0.1"));

        GameOver(SceneType.Game_Swipe, 100, 0, 0, 1);
        Assert.Contains("[scene] Scene_Game_Swipe", session.Run("wait 0.1", "click Restart", "wait 0.1"));
    }

    [Fact]
    public void AnAdShowsOnTheFifthResultsAndEveryFourthAfter()
    {
        using var session = new Session(null);
        for (int round = 1; round <= 9; round++)
        {
            GameOver(SceneType.Game_Swipe, 100, 0, 0, 1);
            // Ads come at results 5 and 9 and at no other results within this Session.
            Assert.Equal(round == 5 || round == 9, session.Run("wait 0.2").Contains("[ad] shown"));
        }
    }
}
