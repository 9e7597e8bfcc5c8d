// The game's scenes, built in code with only the objects, fields, tags and clips that the scripts
// read, as the engine would load them from the scene files. Art and sound are blank placeholders;
// positions are screen points on a canvas of 1080 x 1920.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// This order sets both the registration order and the menu's mode buttons from top to bottom.
    /// Each mode's scene is registered as "Scene_" plus the mode name, for example
    /// "Scene_Game_Swipe".
    /// </summary>
    static readonly SceneType[] Modes =
    {
        SceneType.Game_TippingScaleSurvival, SceneType.Game_TippingScaleTimer, SceneType.Game_Swipe, SceneType.Game_Measurement,
    };

    public static void Register()
    {
        Engine.AddScene("Scene_Splash", SplashScene);
        Engine.AddScene("Scene_Menu_Selection", MenuScene);
        Engine.AddScene("Scene_Results", ResultsScene);
        Engine.AddScene("Scene_Basics", BasicsScene);
        Engine.AddScene("Scene_Sequences", SequencesScene);
        // Since C# 5 each foreach iteration gets its own mode variable, so each registered builder
        // keeps the mode it was made for.
        foreach (var mode in Modes) Engine.AddScene("Scene_" + mode, () => GameScene(mode));
    }

    /// <summary>
    /// Every UI object gets a RectTransform first, then the requested components. The parent is set
    /// before the position, so the x and y given are the final world position whatever the parent.
    /// </summary>
    static GameObject Ui(string name, Transform parent, float x, float y, params Type[] types)
    {
        var go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(types).ToArray());
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// The default position is the centre of the 1080 by 1920 canvas.
    /// </summary>
    static T Ui<T>(string name, Transform parent, float x = 540, float y = 960) where T : Component =>
        Ui(name, parent, x, y, typeof(T)).GetComponent<T>();

    /// <summary>
    /// This creates an object with only a RectTransform, used as a container, a slot or a position
    /// marker.
    /// </summary>
    static RectTransform Rect(string name, Transform parent, float x = 540, float y = 960) =>
        (RectTransform)Ui(name, parent, x, y).transform;

    static Text Txt(string name, Transform parent, float x, float y) => Ui<Text>(name, parent, x, y);

    /// <summary>
    /// A button is an Image plus a Button, so the Host's reach check looks at this Image's
    /// raycastTarget. The tipping-scale signs and the swipe Yes and No buttons use the
    /// "Interactable" tag; all other buttons stay "Untagged".
    /// </summary>
    static Button Btn(string name, Transform parent, float x, float y, string tag = "Untagged")
    {
        var go = Ui(name, parent, x, y, typeof(Image), typeof(Button));
        go.tag = tag;
        return go.GetComponent<Button>();
    }

    /// <summary>
    /// This deactivates the object and returns the same component, so a field can be assigned and
    /// hidden in one expression.
    /// </summary>
    static T Hidden<T>(T component) where T : Component
    {
        component.gameObject.SetActive(false);
        return component;
    }

    /// <summary>
    /// The canvas is a root object whose sizeDelta matches the coordinate space used for every
    /// position here.
    /// </summary>
    static Transform Canvas()
    {
        var canvas = Rect("Canvas", null);
        canvas.gameObject.AddComponent<Canvas>();
        canvas.sizeDelta = new Vector2(1080, 1920);
        return canvas;
    }

    /// <summary>
    /// One blank clip is made per SoundType name, in enum order, so clips[(int)soundType] in
    /// PlayNewSound picks the matching entry. Every scene builds its own AudioManager, and that
    /// manager's Awake makes it Main.
    /// </summary>
    static void Audio()
    {
        var audio = new GameObject("AudioManager", typeof(AudioManager)).GetComponent<AudioManager>();
        audio.clips = Enum.GetNames(typeof(AudioManager.SoundType)).Select(n => new AudioClip(n)).ToArray();
    }

    static void SplashScene()
    {
        Audio();
        new GameObject("Splash", typeof(Script_WaitForLoadLevel));
    }

    static void MenuScene()
    {
        Audio();
        var canvas = Canvas();
        var background = Rect("Background", canvas);
        // "Tilt" is the only object in the menu that carries the accelerometer script.
        Ui("Tilt", background, 540, 960, typeof(Image), typeof(Script_Accelerometer));

        var screens = Ui<Animation>("Screens", canvas);
        // Both transition clips on the screens animation last 0.3 s.
        screens.AddClip("anim_menu_selection_transition_enter", 0.3f);
        screens.AddClip("anim_menu_selection_transition_exit", 0.3f);

        var menu = Ui<Script_MenuSelection_Buttons>("Menu", canvas);
        menu.ScreensAnimation = screens;
        menu.Button_SettingsButton = Btn("Settings", screens.transform, 980, 1820);
        menu.Button_SoundToggleObject = Btn("SoundToggle", screens.transform, 100, 1820).gameObject;
        menu.Button_SoundSpriteEnable = new Sprite("sound_on");
        menu.Button_SoundSpriteDisable = new Sprite("sound_off");
        menu.Button_FeedbackButton = Btn("Feedback", screens.transform, 380, 150);
        menu.Button_Quit = Btn("Quit", screens.transform, 700, 150);
        menu.Button_ScrollViewButton = Btn("ScrollView", screens.transform, 540, 960);
        // The ScrollView button is both non-interactable and not a raycast target, so "click
        // ScrollView" prints that it takes no click.
        menu.Button_ScrollViewButton.interactable = menu.Button_ScrollViewButton.image.raycastTarget = false;

        var panel = Rect("ScrollViewPanel", screens.transform);
        menu.ScrollViewPanelObject = panel.gameObject;
        for (int i = 0; i < Modes.Length; i++)
        {
            // Mode buttons step down by 250 from y 1400: i = 0 gives 1400, 1 gives 1150, 2 gives
            // 900 and 3 gives 650. Each high-score text sits at x 800 on its button's row.
            var button = Btn("Button_" + Modes[i], panel, 540, 1400 - i * 250);
            var load = button.gameObject.AddComponent<Script_Button_LoadSceneAsync>();
            load.sceneToLoad = Modes[i];
            // Each button loads the mode in its sceneToLoad field and writes to the HighScore_
            // text made for that mode.
            load.highScoreText = Txt("HighScore_" + Modes[i], button.transform, 800, 1400 - i * 250);
        }

        new GameObject("FPS", typeof(FPSDisplay));
    }

    static void BasicsScene()
    {
        Audio();
        var basics = new GameObject("Basics", typeof(Basics)).GetComponent<Basics>();
        basics.cubeA = new GameObject("CubeA").transform;
        basics.cubeB = new GameObject("CubeB").transform;
        // CubeA stays at the origin and CubeB starts 2 units to the right.
        basics.cubeB.position = new Vector3(2, 0, 0);
    }

    static void SequencesScene()
    {
        Audio();
        new GameObject("Sequences", typeof(Sequences)).GetComponent<Sequences>().target = new GameObject("Target").transform;
    }

    static void ResultsScene()
    {
        Audio();
        var canvas = Canvas();
        var results = Ui<Script_Results>("Results", canvas);
        var t = results.transform;
        results.playerScoreText = Txt("playerScoreText", t, 540, 1500);
        results.playerScoreSpeedText = Txt("playerScoreSpeedText", t, 540, 1400);
        results.playerScoreStreakText = Txt("playerScoreStreakText", t, 540, 1330);
        results.playedText = Txt("playedText", t, 540, 1200);
        results.highScoreText = Txt("highScoreText", t, 540, 1000);
        results.playerQuestionTotalText = Txt("playerQuestionTotalText", t, 540, 800);
        results.attemptedText = Txt("attemptedText", t, 540, 700);
        // attemptedText starts with "questions" already set; the other texts start empty.
        results.attemptedText.text = "questions";
        results.highestTransform = Rect("highestTransform", t, 540, 1000);
        results.highScoreNewTextAnimator = Hidden(Ui<Animator>("highScoreNewTextAnimator", t, 540, 1080));
        // The high-score animator and the pulsating rect both start inactive.
        results.highScoreNewTextPulsatingRectTransform = Hidden(Rect("highScoreNewTextPulsatingRectTransform", t, 540, 1080));
        results.playerLevelCircleOuter = Ui<Image>("playerLevelCircleOuter", t, 540, 800);
        results.playerCircle = Rect("playerCircle", t, 540, 800);
        results.dividerLine = Rect("dividerLine", t, 540, 1100);
        results.scoreCounterTickAudioSource = Ui<AudioSource>("scoreCounterTick", t);
        results.scoreCounterTickAudioSource.clip = new AudioClip("Tick");
        results.Button_RestartBUtton = Btn("Restart", t, 540, 200);

        var graph = Ui<Script_Graph>("Graph", t, 140, 400);
        // The template itself stays inactive, and Script_Graph activates each copy it makes. With
        // width 800 and the graph at x 140, four questions put points at x 340, 540, 740 and 940.
        // A point sits at y 400 for a wrong answer and at 700 otherwise.
        graph.pointTemplate = Hidden(Ui<Image>("Point", graph.transform, 140, 400)).gameObject;

        // The ad manager is tagged "AdManager" and has no parent.
        new GameObject("AdManager", typeof(Script_AdManager)).tag = "AdManager";
    }

    static void GameScene(SceneType mode)
    {
        Audio();
        var camera = new GameObject("Main Camera", typeof(Camera), typeof(AudioSource));
        // The main camera carries the looping music source and the MainCamera tag.
        camera.tag = "MainCamera";
        camera.GetComponent<AudioSource>().clip = new AudioClip("Music");
        camera.GetComponent<AudioSource>().loop = true;

        var canvas = Canvas();
        var screens = Ui("Screens", canvas, 540, 960, typeof(Animation), typeof(Script_AnimationEvents)).GetComponent<Animation>();
        // Each pair passed to AddClip gives a time within the clip and an event name. Here "Pause"
        // is at 0.3 s, the end of the pause-enter clip.
        screens.AddClip("anim_screen_transition_pause_enter", 0.3f, (0.3f, "Pause"));
        screens.AddClip("anim_screen_transition_pause_exit", 0.3f);
        var game = Rect("Screen_Game", screens.transform);

        var animator = Ui("GameAnimator", game, 540, 960, typeof(Animator), typeof(Script_GameAnimationEvent)).GetComponent<Animator>();
        // Swipe and Measurement each have their own entry clip, and both tipping-scale modes share
        // anim_scale_onEnter.
        var onEnter = mode == SceneType.Game_Swipe ? "anim_swipe_onEnter" : mode == SceneType.Game_Measurement ? "anim_measurement_onEnter" : "anim_scale_onEnter";
        animator.AddClip(onEnter, 1, (1, "OnGameStarted"));
        // All five answer clips last 0.4 s, with OnCreateEquation halfway through at 0.2 s.
        foreach (var answer in new[] { "anim_scale_lesser", "anim_scale_greater", "anim_scale_equals", "anim_swipe_onSwipe", "anim_measurement_onSolving" })
            animator.AddClip(answer, 0.4f, (0.2f, "OnCreateEquation"));

        var pause = Ui<Script_Game_Button_PauseResume>("PauseResume", canvas);
        pause.Screen_Game_gameObject = game.gameObject;
        pause.Button_Pause_button = Btn("Pause", game, 980, 1820);
        var pauseScreen = Rect("Screen_Pause", screens.transform);
        pause.Button_Resume_button = Btn("Resume", pauseScreen, 540, 960);
        pause.Screen_Blur_image = Ui<Image>("Blur", pauseScreen);
        // The blur image starts fully transparent.
        pause.Screen_Blur_image.color = Color.clear;

        var counterScreen = Rect("Screen_Counter", screens.transform);
        var counter = Ui("Counter", counterScreen, 540, 960, typeof(Animator), typeof(Script_Button_Menu_LoadingGame));
        // The 3 s countdown clip fires PlaySoundReadyUp at 0.5 s, PlaySoundGo at 2 s and
        // OnCounterEnd at its end.
        counter.GetComponent<Animator>().AddClip("anim_loading_counter", 3, (0.5f, "PlaySoundReadyUp"), (2, "PlaySoundGo"), (3, "OnCounterEnd"));
        var loading = counter.GetComponent<Script_Button_Menu_LoadingGame>();
        loading.LoadingButtonButton = Btn("LoadingButton", counterScreen, 540, 960);
        loading.Screen_CounterGameObject = counterScreen.gameObject;
        loading.SolidBlack = Hidden(Ui<Image>("SolidBlack", counterScreen)).gameObject;

        var timerTypes = new[] { Script_Game_BackgroundTimer.TimerType.Clock, Script_Game_BackgroundTimer.TimerType.Horizontal, Script_Game_BackgroundTimer.TimerType.Vertical };
        // There is one object per timer type. Clock is placed at y 1700, and Horizontal and
        // Vertical at the canvas centre.
        foreach (var timerType in timerTypes)
            Ui(timerType.ToString(), game, 540, timerType == Script_Game_BackgroundTimer.TimerType.Clock ? 1700 : 960, typeof(Image), typeof(Script_Game_BackgroundTimer))
                .GetComponent<Script_Game_BackgroundTimer>().timerType = timerType;

        // Game_TippingScaleTimer and Game_TippingScaleSurvival both go through TippingLogic, and
        // the timer flag chooses which of the two scripts is added. The shared fields below are
        // then set on whichever logic is returned.
        Script_Game_BaseLogic logic =
            mode == SceneType.Game_Swipe ? SwipeLogic(game) :
            mode == SceneType.Game_Measurement ? MeasurementLogic(game) :
            TippingLogic(game, mode == SceneType.Game_TippingScaleTimer);
        logic.playerScoreText = Txt("Score", game, 540, 1600);
        logic.gameAnimator = animator;
        logic.animatorSignCorrect = Ui<Animator>("SignCorrect", game);
        logic.animatorSignWrong = Ui<Animator>("SignWrong", game);
        logic.quickResponseObject = Hidden(Rect("QuickResponse", game, 540, 1500)).gameObject;
        logic.animatorStreak = Hidden(Ui<Animator>("Streak", game, 540, 1450));
        logic.StreakObject = logic.animatorStreak.gameObject;
        // There are three lives, Life1 to Life3, at x 100, 200 and 300 along y 1820.
        logic.LivesImages = Enumerable.Range(1, 3).Select(i => Ui<Image>("Life" + i, game, 100 * i, 1820)).ToArray();
    }

    /// <summary>
    /// A new list is built on each call, so the tipping and swipe scenes never share one levels
    /// list.
    /// </summary>
    static List<Script_TippingScaleBase_LevelData.Levels> TippingLevels() => new List<Script_TippingScaleBase_LevelData.Levels>
    {
        new Script_TippingScaleBase_LevelData.Levels(1, 10, 5, Operation.None, Operation.None),
        new Script_TippingScaleBase_LevelData.Levels(5, 20, 8, Operation.Addition, Operation.None),
        new Script_TippingScaleBase_LevelData.Levels(10, 30, 10, Operation.Addition, Operation.Subtraction),
        new Script_TippingScaleBase_LevelData.Levels(10, 40, 10, Operation.Multiplication, Operation.Addition),
        new Script_TippingScaleBase_LevelData.Levels(5, 25, 10, Operation.Division, Operation.Subtraction),
    };

    static Script_Game_BaseLogic TippingLogic(Transform game, bool timer)
    {
        var logicObject = new GameObject("Logic", typeof(Script_TippingScaleBase_LevelData));
        var data = logicObject.GetComponent<Script_TippingScaleBase_LevelData>();
        data.levels = TippingLevels();
        // Only the timer mode sets a timer of 60. The survival mode leaves the data's default.
        if (timer) data.timer = 60;
        // The component is added after the level data has been filled in. The cast requires both
        // chosen types to derive from Script_TippingScaleBase.
        var logic = (Script_TippingScaleBase)logicObject.AddComponent(timer ? typeof(Script_TippingScaleTimer) : typeof(Script_TippingScaleSurvival));
        logic.equation1Text = Txt("Equation1", game, 300, 1100);
        logic.equation2Text = Txt("Equation2", game, 780, 1100);
        logic.dropSonarImage = Ui<Image>("DropSonar", game, 540, 800);
        // The drop zone sits at the same point as the drop sonar, (540, 800).
        Ui("DropZone", game, 540, 800, typeof(Image), typeof(Script_DropZone));
        var signs = new[] { Script_TippingScaleBase.TippingScaleSolutionType.Greater, Script_TippingScaleBase.TippingScaleSolutionType.Lower, Script_TippingScaleBase.TippingScaleSolutionType.Equal };
        for (int i = 0; i < signs.Length; i++)
        {
            // Slots for Greater, Lower and Equal are placed at x 300, 540 and 780 along y 400.
            // Each sign button is a child placed on its own slot, tagged "Interactable", and given
            // a Script_Draggable of that sign. A session can therefore run "drag Greater
            // DropZone".
            var slot = Rect(signs[i] + "Slot", game, 300 + i * 240, 400);
            Btn(signs[i].ToString(), slot, slot.position.x, slot.position.y, "Interactable").gameObject.AddComponent<Script_Draggable>().type = signs[i];
        }
        return logic;
    }

    static Script_Game_BaseLogic SwipeLogic(Transform game)
    {
        // Swipe reads its levels from the tipping-scale level data component, filled with the same
        // level list.
        var logicObject = new GameObject("Logic", typeof(Script_TippingScaleBase_LevelData), typeof(Script_Swipe));
        logicObject.GetComponent<Script_TippingScaleBase_LevelData>().levels = TippingLevels();
        var swipe = logicObject.GetComponent<Script_Swipe>();
        swipe.EquationTransform = Rect("Equation", game, 540, 1000);
        // The three equation texts are children of "Equation", with the sign at its centre and 200
        // points either side.
        swipe.EquationLeftText = Txt("EquationLeft", swipe.EquationTransform, 340, 1000);
        swipe.EquationSignText = Txt("EquationSign", swipe.EquationTransform, 540, 1000);
        swipe.EquationRightText = Txt("EquationRight", swipe.EquationTransform, 740, 1000);
        swipe.Text_Yes = Txt("YesLabel", game, 900, 1300);
        swipe.Text_No = Txt("NoLabel", game, 180, 1300);
        swipe.Gradient_Yes = Ui<Image>("GradientYes", game, 900, 960);
        swipe.Gradient_No = Ui<Image>("GradientNo", game, 180, 960);
        swipe.machineryCircle1RectTransform = Rect("Machinery1", game, 400, 300);
        swipe.machineryCircle2RectTransform = Rect("Machinery2", game, 680, 300);
        swipe.ButtonYesButton = Btn("Yes", game, 900, 200, "Interactable");
        swipe.ButtonNoButton = Btn("No", game, 180, 200, "Interactable");
        return swipe;
    }

    static Script_Game_BaseLogic MeasurementLogic(Transform game)
    {
        var logicObject = new GameObject("Logic", typeof(Script_Measurement_LevelData), typeof(Script_Measurement));
        var data = logicObject.GetComponent<Script_Measurement_LevelData>();
        // The measurement mode uses a timer of 8 and its own list of five levels.
        data.timer = 8;
        data.levels = new List<Script_Measurement_LevelData.Level>
        {
            new Script_Measurement_LevelData.Level { minValue = 5, maxValue = 20, operation = Operation.None },
            new Script_Measurement_LevelData.Level { minValue = 10, maxValue = 30, operation = Operation.Addition },
            new Script_Measurement_LevelData.Level { minValue = 10, maxValue = 40, operation = Operation.Subtraction },
            new Script_Measurement_LevelData.Level { minValue = 10, maxValue = 45, operation = Operation.Multiplication },
            new Script_Measurement_LevelData.Level { minValue = 5, maxValue = 45, operation = Operation.Division },
        };
        var measurement = logicObject.GetComponent<Script_Measurement>();
        measurement.EqautionText = Txt("Equation", game, 540, 1700);
        measurement.ScaleTopPos = Rect("ScaleTop", game, 700, 1400);
        measurement.ScaleBotPos = Rect("ScaleBottom", game, 700, 400);
        // The line and the water start at the bottom point (700, 400), the same as ScaleBottom,
        // while ScaleTop is 1000 points higher at y 1400.
        measurement.LineTransform = Rect("Line", game, 700, 400);
        measurement.WaterLevel = Ui("Water", game, 700, 400, typeof(Image)).transform;
        measurement.playerSolutionText = Txt("PlayerSolution", game, 900, 1000);
        // The solution range texts, the range line and the approx object all start inactive.
        measurement.currentSolutionMinText = Hidden(Txt("SolutionMin", game, 900, 400));
        measurement.currentSolutionMaxText = Hidden(Txt("SolutionMax", game, 900, 400));
        measurement.ApproxRangeLine = Hidden(Rect("ApproxRangeLine", game, 700, 400));
        measurement.approxText = Hidden(Rect("Approx", game, 900, 1050)).gameObject;

        // The markers object has no parent. It shares the scale's top and bottom rects and gets
        // one number text, preset to "0", and one marker to work from.
        var markers = new GameObject("ScaleMarkers", typeof(Script_Measurement_ScaleMarkers)).GetComponent<Script_Measurement_ScaleMarkers>();
        markers.topPos = measurement.ScaleTopPos;
        markers.botPos = measurement.ScaleBotPos;
        markers.ScaleNumbers = Txt("ScaleNumber", game, 620, 400).gameObject;
        markers.ScaleNumbers.GetComponent<Text>().text = "0";
        markers.ScaleMarkers = Rect("ScaleMarker", game, 700, 400).gameObject;
        return measurement;
    }
}
