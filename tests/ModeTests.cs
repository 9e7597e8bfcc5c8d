/*
 * Drives the game modes through the console host's commands (click, drag, press, move, release,
 * key, wait, show) and asserts on the lines it prints, such as "[sound] Correct" or "[scene]
 * Scene_Results", and on engine objects found by name. The helpers work out the expected answer
 * from the shown equation texts with Session.Evaluate, so each test answers whatever question the
 * round happens to ask. A new Session wipes PlayerPrefs, so any stored record is written after the
 * Session is built and before the host starts the menu. Times come only from "wait", so every
 * check is tied to simulated seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ModeTests
{
    /// <summary>
    /// Evaluates both equation texts and names the sign that fits. For example, "3 x 4" against
    /// "10" gives 12 &gt; 10, so "Greater". The name is also that of the draggable sign object.
    /// </summary>
    static string RightSign(Dictionary<string, string> shown)
    {
        int a = Session.Evaluate(shown["Equation1"]), b = Session.Evaluate(shown["Equation2"]);
        return a > b ? "Greater" : a < b ? "Lower" : "Equal";
    }

    /// <summary>
    /// Gives a sign that is never the right one: "Equal" unless "Equal" is right, in which case
    /// "Greater".
    /// </summary>
    static string WrongSign(Dictionary<string, string> shown) => RightSign(shown) == "Equal" ? "Greater" : "Equal";

    /// <summary>
    /// Stores how many tutorial rounds a mode has had. With 3, the loading counter starts by
    /// itself, as TheCounterWaitsForTheButtonInTheFirstThreeRounds shows.
    /// </summary>
    static void TutorialPlayed(SceneType mode, int rounds) =>
        Script_PlayerPrefs.getInstance().setPlayerPrefs(mode, PrefsType.TutorialCounter, rounds);

    [Fact]
    public void ModeButtonsShowTheirHighScoreAndLoadTheirMode()
    {
        using (var session = new Session(null))
        {
            // Written between Session(null), which deletes all prefs, and Host.Start, so the menu
            // reads it when it builds its labels.
            Script_PlayerPrefs.getInstance().setPlayerPrefs(SceneType.Game_Measurement, PrefsType.HighScore, 1234);
            session.Host.Start("Scene_Menu_Selection");
            var shown = session.Show();
            Assert.Equal("1234", shown["HighScore_Game_Measurement"]);
            // A mode with no stored record shows "0".
            Assert.Equal("0", shown["HighScore_Game_Swipe"]);
        }
        // Each mode gets its own Session, so every click starts from a fresh menu.
        foreach (SceneType mode in new[] { SceneType.Game_TippingScaleSurvival, SceneType.Game_TippingScaleTimer, SceneType.Game_Swipe, SceneType.Game_Measurement })
        {
            using var session = new Session();
            // EndsWith checks that the scene load is the last thing printed, right after the click
            // sound.
            Assert.EndsWith("[sound] Click\n[scene] Scene_" + mode + "\n", session.Run("click Button_" + mode, "wait 0.1"));
        }
    }

    [Fact]
    public void TheCounterWaitsForTheButtonInTheFirstThreeRounds()
    {
        using var session = new Session();
        session.Run("click Button_Game_Swipe");
        for (int round = 1; round <= 3; round++)
        {
            Assert.DoesNotContain("[sound] ReadyUp", session.Run("wait 3"));
            Script_SceneManager.getInstance().LoadSceneAsync(SceneType.Game_Swipe);
        }
        Assert.Contains("[sound] ReadyUp", session.Run("wait 0.6"));

        // A new Session clears the prefs again, so this is once more a first round that waits for
        // LoadingButton.
        using var first = new Session();
        first.Run("click Button_Game_Swipe", "wait 0.1");
        Assert.Contains("[sound] ReadyUp", first.Run("click LoadingButton", "wait 0.5"));
        Assert.Contains("[sound] Go", first.Run("wait 1.5"));
        Assert.Contains("active False", first.Run("show LoadingButton"));
        // After Go there is still a gap before the first question appears. EquationLeft stays
        // empty until the further 2.1 seconds have passed.
        Assert.Equal("", first.Show()["EquationLeft"]);
        first.Run("wait 2.1");
        Assert.NotEqual("", first.Show()["EquationLeft"]);
        // The clock has started to run down but is not yet half empty.
        Assert.InRange(GameObject.Find("Clock").GetComponent<Image>().fillAmount, 0.5f, 0.99f);
    }

    [Fact]
    public void TippingScaleSurvivalScoresAndCostsLives()
    {
        using var session = new Session();
        session.StartRound(SceneType.Game_TippingScaleSurvival);
        // A drop on Equation1 is not an answer, and the sign ends at (300, 400, 0).
        Assert.Contains("position (300, 400, 0)", session.Run("drag Greater Equation1", "show Greater"));
        var sign = RightSign(session.Show());
        var place = GameObject.Find(sign).transform.position;
        Assert.Contains("[sound] Correct", session.Run("drag " + sign + " DropZone"));
        // Right after a right drop the sign sits on the drop zone. Half a second later it is back
        // home.
        Assert.Contains("position (540, 800, 0)", session.Run("show " + sign));
        session.Run("wait 0.5");
        Assert.Equal(place, GameObject.Find(sign).transform.position);
        // One right answer from the start scores 120.
        Assert.Equal("120", session.Show()["Score"]);

        Assert.Contains("[sound] Wrong", session.Run("drag " + WrongSign(session.Show()) + " DropZone", "wait 0.6"));
        // Losing a life makes the last heart fully transparent.
        Assert.Contains("RGBA(1, 1, 1, 0)", session.Run("show Life3"));

        var right = RightSign(session.Show());
        // One click with a pause after it does not answer, but two clicks in a row do.
        Assert.DoesNotContain("[sound] Correct", session.Run("click " + right, "wait 0.6"));
        Assert.Contains("[sound] Correct", session.Run("click " + right, "click " + right, "wait 0.5"));
        var score = session.Show()["Score"];

        // Five seconds without an answer count as wrong and cost the next life. Another 5.5
        // seconds end the round.
        Assert.Contains("[sound] Wrong", session.Run("wait 5"));
        Assert.Contains("RGBA(1, 1, 1, 0)", session.Run("show Life2"));
        Assert.Contains("[scene] Scene_Results", session.Run("wait 5.5"));
        // The score shown at the end is the one handed to the scene manager for the results.
        Assert.Equal(score, Script_SceneManager.getInstance().GetPlayerScore.ToString());
    }

    [Fact]
    public void TippingScaleTimerPlaysAgainstOneClock()
    {
        using var session = new Session(null);
        TutorialPlayed(SceneType.Game_TippingScaleTimer, 3);
        session.Host.Start("Scene_Menu_Selection");
        // With the tutorial count at 3, no LoadingButton click is needed, and 4.2 seconds get past
        // the counter.
        session.Run("click Button_Game_TippingScaleTimer", "wait 4.2");
        var clock = GameObject.Find("Clock").GetComponent<Image>();

        Assert.Contains("[sound] Wrong", session.Run("drag " + WrongSign(session.Show()) + " DropZone", "wait 0.5"));
        // In this mode a wrong answer costs no life: Life3 stays opaque.
        Assert.Contains("RGBA(1, 1, 1, 1)", session.Run("show Life3"));
        Assert.Contains("[sound] Correct", session.Run("drag " + RightSign(session.Show()) + " DropZone", "wait 0.5"));
        // About a second after the start the single round clock is still nearly full. A right
        // answer does not refill it to 1.
        Assert.InRange(clock.fillAmount, 0.96f, 0.985f);
        var score = session.Show()["Score"];

        // Ticktock starts between 53 and 54 seconds later. It plays on a looping AudioManager
        // source, so it is printed only once, and the round ends within five more seconds.
        Assert.DoesNotContain("[sound] Ticktock", session.Run("wait 53"));
        Assert.Contains("[sound] Ticktock", session.Run("wait 1"));
        Assert.Contains(GameObject.Find("AudioManager").GetComponents<AudioSource>(), s => s.clip.name == "Ticktock" && s.loop);
        var output = session.Run("wait 5");
        Assert.Contains("[scene] Scene_Results", output);
        Assert.Equal(1, Session.Count(session.Output, "[sound] Ticktock"));
        Assert.Equal(score, Script_SceneManager.getInstance().GetPlayerScore.ToString());
    }

    [Fact]
    public void SwipeRightForTrueLeftForFalse()
    {
        using var session = new Session();
        session.StartRound(SceneType.Game_Swipe);
        // Dragging the card 100 pixels right moves it with the pointer. Releasing there snaps it
        // back to 540 and gives no answer.
        session.Run("press 540 1000", "move 640 1000");
        Assert.Contains("position (640, 1000, 0)", session.Run("show Equation"));
        var output = session.Run("release 640 1000", "show Equation");
        Assert.Contains("position (540, 1000, 0)", output);
        Assert.DoesNotContain("[sound] ", output);

        foreach (var (answer, sound) in new[] { (true, "Correct"), (false, "Wrong") })
        {
            // The answer flag says whether this swipe should be right. For answer true, a true
            // statement goes right to 800 and a false one goes left to 280, both correct. For
            // answer false the directions swap, so both are wrong.
            int x = IsTrue(session.Show()) == answer ? 800 : 280;
            Assert.Contains("[sound] " + sound, session.Run("press 540 1000", "move " + x + " 1000", "release " + x + " 1000", "wait 0.5"));
        }
        // The Yes and No buttons answer the same question as a swipe.
        Assert.Contains("[sound] Correct", session.Run("click " + (IsTrue(session.Show()) ? "Yes" : "No"), "wait 0.5"));
        Assert.Contains("[sound] Wrong", session.Run("click " + (IsTrue(session.Show()) ? "No" : "Yes"), "wait 0.5"));
    }

    /// <summary>
    /// Reads the shown statement: both sides are evaluated and compared with the sign text. Any
    /// sign other than "&gt;" or "&lt;" is taken as "=".
    /// </summary>
    static bool IsTrue(Dictionary<string, string> shown)
    {
        int a = Session.Evaluate(shown["EquationLeft"]), b = Session.Evaluate(shown["EquationRight"]);
        var sign = shown["EquationSign"];
        return sign == ">" ? a > b : sign == "<" ? a < b : a == b;
    }

    [Fact]
    public void MeasurementCountsAReleaseWithinTwoAsRight()
    {
        using var session = new Session();
        session.StartRound(SceneType.Game_Measurement);
        // A press and release at y 1500 gives no answer: no sound and an empty PlayerSolution.
        var output = session.Run("press 700 1500", "release 700 1500", "wait 1");
        Assert.DoesNotContain("[sound] ", output);
        Assert.Equal("", session.Show()["PlayerSolution"]);

        int value = Session.Evaluate(session.Show()["Equation"]);
        // The scale maps a value v to y = 400 + 20v. For a value of 10, y = 640 selects 12, which
        // is two above the value.
        int y = 400 + (value + 2) * 20;
        session.Run("press 700 " + y, "release 700 " + y, "wait 0.3");
        var shown = session.Show();
        Assert.Equal((value + 2).ToString(), shown["PlayerSolution"]);
        // The accepted window runs from value − 2 to value + 2, both ends included, and the edge
        // value + 2 still counts as right.
        Assert.Equal((value - 2).ToString(), shown["SolutionMin"]);
        Assert.Equal((value + 2).ToString(), shown["SolutionMax"]);
        Assert.Contains("[sound] Correct", session.Run("wait 1"));

        value = Session.Evaluate(session.Show()["Equation"]);
        // The release is 10 away from the value, outside the ±2 window. It goes below for values
        // above 25 and above otherwise.
        y = 400 + (value > 25 ? value - 10 : value + 10) * 20;
        Assert.Contains("[sound] Wrong", session.Run("press 700 " + y, "move 700 " + y, "release 700 " + y, "wait 1"));

        // While paused the scale takes no answer, then or after Resume.
        session.Run("click Pause", "wait 0.5", "press 700 800", "release 700 800");
        Assert.Equal("", session.Show()["PlayerSolution"]);
        Assert.DoesNotMatch("Correct|Wrong", session.Run("click Resume", "wait 1.5"));
    }

    [Fact]
    public void BackgroundTimersRunDownAndRestartWithTheNextQuestion()
    {
        using var session = new Session();
        session.StartRound(SceneType.Game_TippingScaleSurvival);
        var clock = GameObject.Find("Clock").GetComponent<Image>();
        var horizontal = (RectTransform)GameObject.Find("Horizontal").transform;
        var vertical = (RectTransform)GameObject.Find("Vertical").transform;

        // The two bars follow the clock: Horizontal's local y is 1920 × fill and Vertical's width
        // is 1080 × fill, each within 2 pixels.
        Action<float, float> runDown = (from, to) =>
        {
            Assert.InRange(clock.fillAmount, from, to);
            Assert.InRange(horizontal.localPosition.y, 1920 * clock.fillAmount - 2, 1920 * clock.fillAmount + 2);
            Assert.InRange(vertical.sizeDelta.x, 1080 * clock.fillAmount - 2, 1080 * clock.fillAmount + 2);
        };
        session.Run("wait 2.5");
        // After 2.5 seconds the clock is a little over half empty.
        runDown(0.45f, 0.5f);
        session.Run("drag " + RightSign(session.Show()) + " DropZone", "wait 0.1");
        // A right answer starts the next question with a nearly full clock.
        runDown(0.97f, 0.99f);
    }

    [Fact]
    public void PauseStopsTimeAndResumeGivesItBack()
    {
        using var session = new Session();
        session.StartRound(SceneType.Game_TippingScaleSurvival);
        var music = Camera.main.GetComponent<AudioSource>();
        var clock = GameObject.Find("Clock").GetComponent<Image>();
        // Pause and Resume are checked both ways: with the buttons and with Escape, which toggles.
        foreach (var (pause, resume) in new[] { ("click Pause", "click Resume"), ("key Escape", "key Escape") })
        {
            Assert.Contains("[sound] Click", session.Run(pause, "wait 0.5"));
            Assert.Equal(0, Time.timeScale);
            Assert.False(music.enabled);
            Assert.Contains("clip anim_screen_transition_pause_enter", session.Run("show Screens"));
            Assert.Contains("RGBA(0, 0, 0, 1)", session.Run("show Blur"));
            var fill = clock.fillAmount;
            // While paused the clock does not move, and no timeout Wrong comes even after 6
            // seconds.
            Assert.DoesNotContain("[sound] Wrong", session.Run("wait 6"));
            Assert.Equal(fill, clock.fillAmount);
            Assert.Contains("takes no click", session.Run("click Greater"));

            session.Run(resume, "wait 0.5");
            Assert.Equal(1, Time.timeScale);
            Assert.True(music.enabled);
            Assert.Contains("interactable True", session.Run("show Greater"));
            Assert.Contains("clip anim_screen_transition_pause_exit", session.Run("show Screens"));
            // After Resume the clock runs again from the value it had when paused.
            Assert.True(clock.fillAmount < fill);
        }
    }
}
