/*
 * Covers the splash, the menu and the sample scenes through host commands and printed lines,
 * reading transforms for movement. Each Session starts its own scene with cleared prefs and sound
 * on.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StartTests
{
    /// <summary>
    /// Rounds to two decimals so tween positions can be compared as exact tuples.
    /// </summary>
    static (float, float) At(Transform t) => (MathF.Round(t.position.x, 2), MathF.Round(t.position.y, 2));

    [Fact]
    public void TheSplashPlaysBootupAndGivesWayToTheMenuAfterFourSeconds()
    {
        using var session = new Session("Scene_Splash");
        Assert.Contains("[sound] Bootup", session.Output);
        // At 3.9 seconds the splash is still showing. By 4.1 seconds the menu has loaded.
        Assert.Contains("[show] Scene_Splash", session.Run("wait 3.9", "show"));
        Assert.Contains("[scene] Scene_Menu_Selection", session.Run("wait 0.2"));
    }

    [Fact]
    public void SettingsOpenAndCloseByButtonAndByEscape()
    {
        using var session = new Session();
        // Settings opens with the Settings button or Escape and closes with ScrollView or Escape.
        // Both ways must leave the same state.
        foreach (var (open, close) in new[] { ("click Settings", "click ScrollView"), ("key Escape", "key Escape") })
        {
            session.Run(open, "wait 0.3");
            Assert.Contains("clip anim_menu_selection_transition_enter", session.Run("show Screens"));
            Assert.Contains("rotation (0, 0, 90)", session.Run("show Settings"));
            Assert.Contains("interactable True", session.Run("show ScrollView"));
            Assert.Contains("interactable False", session.Run("show Button_Game_Swipe"));
            // While settings are open the mode buttons are disabled, and the host reports that
            // they take no click.
            Assert.Contains("takes no click", session.Run("click Button_Game_Swipe"));

            session.Run(close, "wait 0.3");
            Assert.Contains("clip anim_menu_selection_transition_exit", session.Run("show Screens"));
            Assert.Contains("rotation (0, 0, 0)", session.Run("show Settings"));
            Assert.Contains("interactable False", session.Run("show ScrollView"));
            Assert.Contains("interactable True", session.Run("show Button_Game_Swipe"));
        }
    }

    [Fact]
    public void TheSoundToggleSilencesEverySound()
    {
        using var session = new Session();
        // Turning the sound off prints no click sound. Clicks made while it is off print none
        // either.
        Assert.DoesNotContain("[sound]", session.Run("click SoundToggle"));
        Assert.False(AudioManager.IS_SOUND_ON);
        Assert.Contains("sprite sound_off", session.Run("show SoundToggle"));
        Assert.DoesNotContain("[sound]", session.Run("click Settings", "click ScrollView"));

        // Turning it back on plays the click sound right away.
        Assert.Contains("[sound] Click", session.Run("click SoundToggle"));
        Assert.True(AudioManager.IS_SOUND_ON);
        Assert.Contains("sprite sound_on", session.Run("show SoundToggle"));
    }

    [Fact]
    public void FeedbackOpensTheStorePageAndQuitEndsTheProgram()
    {
        using var session = new Session();
        Assert.Contains("[open] https://", session.Run("click Feedback"));
        Assert.Contains("[quit]", session.Run("click Quit"));
        Assert.True(Engine.QuitRequested);
        // After Quit, "show" prints nothing.
        Assert.Equal("", session.Run("show"));
    }

    [Fact]
    public void TiltMovesTheBackgroundWithinATenthOfTheCanvas()
    {
        using var session = new Session();
        session.Run("tilt 10 -5");
        // Right after tilting, the background has moved only part of the way.
        Assert.Contains("position (580, 940, 0)", session.Run("show Tilt"));
        session.Run("wait 2");
        // After 2 seconds it has settled: 648 is 540 + 108 and 768 is 960 − 192, a tenth of the
        // 1080 and 1920 sizes the timer test uses.
        Assert.Contains("position (648, 768, 0)", session.Run("show Tilt"));
        session.Run("tilt -10 0", "wait 2");
        // Tilting the other way mirrors x to 540 − 108 = 432, while y stays at 768.
        Assert.Contains("position (432, 768, 0)", session.Run("show Tilt"));
    }

    [Fact]
    public void TheFpsLabelShowsFrameTimeAndRate()
    {
        using var session = new Session();
        // After 2 seconds the label shows about 16 ms per frame and sixty-odd frames per second.
        Assert.Matches(new Regex(@"^\[label\] 16\.\d ms \(6\d fps\)", RegexOptions.Multiline), session.Run("wait 2", "show"));
    }

    [Fact]
    public void TheTweenSamplesMoveAndComeBack()
    {
        using var session = new Session("Scene_Basics");
        Transform cubeA = GameObject.Find("CubeA").transform, cubeB = GameObject.Find("CubeB").transform;
        session.Run("wait 1");
        // In Scene_Basics, CubeA moves from (−2, 2) at one second to (0, 0) at two seconds, and
        // CubeB from (0, 2) to (2, 0).
        Assert.Equal((-2f, 2f), At(cubeA));
        Assert.Equal((0f, 2f), At(cubeB));
        session.Run("wait 1");
        Assert.Equal((0f, 0f), At(cubeA));
        Assert.Equal((2f, 0f), At(cubeB));

        using var sequences = new Session("Scene_Sequences");
        var target = GameObject.Find("Target").transform;
        sequences.Run("wait 1");
        // In Scene_Sequences, Target rises to y 2 and turns to 135 degrees in the first second,
        // reaches x 4 with y scale 0.2 in the next, and is back at the origin two seconds later.
        Assert.Equal(2, target.position.y, 2);
        Assert.Equal(135, target.rotation.eulerAngles.y, 1);
        sequences.Run("wait 1");
        Assert.Equal(4, target.position.x, 2);
        Assert.Equal(0.2f, target.localScale.y, 2);
        sequences.Run("wait 2");
        Assert.Equal(0, target.position.x, 2);
        Assert.Equal(0, target.position.y, 2);
    }
}
