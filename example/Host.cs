// The start: a console host that does the engine's part for the game's scripts. It registers a
// builder for each scene, loads the first, then takes one command a line as the device's input and
// runs a frame of 1/60 s after each, until the input ends or the game quits.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Host
{
    /// <summary>
    /// Each frame advances the engine by 1/60 s, and "wait" turns seconds into frames at this rate.
    /// </summary>
    public const float FrameLength = 1f / 60;

    public Host()
    {
        Engine.Reset();
        Scenes.Register();
    }

    public static void Main(string[] args)
    {
        var host = new Host();
        // The first command-line argument names the first scene to load. With no arguments,
        // Scene_Splash is loaded.
        host.Start(args.Length > 0 ? args[0] : "Scene_Splash");
        string line;
        // The quit flag is checked before each read, so after a command that quits, no further
        // line is read. The loop also ends when ReadLine returns null at the end of input.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // An exception thrown by a command is printed, and the loop goes on to the next line,
            // so one failing command does not end the session.
            try
            {
                host.Command(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("[error] " + e);
            }
        }
    }

    public void Start(string scene)
    {
        SceneManager.LoadSceneAsync(scene);
        // After the load is requested, one frame runs, just as after every command.
        Engine.Frame(FrameLength);
    }

    /// <summary>Runs one command; a wrong command or name prints one line and runs no frame.</summary>
    public void Command(string line)
    {
        // Only the space character separates words. Empty entries are dropped, so runs of spaces
        // are allowed, but tabs stay inside a word.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line, or any line after a quit, does nothing and runs no frame.
        if (words.Length == 0 || Engine.QuitRequested) return;
        var error = Run(words);
        if (error != null)
            Console.WriteLine(error);
        else if (words[0] != "wait")
            Engine.Frame(FrameLength);
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same way under any system locale.
    /// NumberStyles.Float also allows a sign, an exponent and surrounding whitespace.
    /// </summary>
    static bool Number(string word, out float value) =>
        float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    string Run(string[] w)
    {
        float x = 0, y = 0;
        // This is true only for exactly two numeric arguments, as in "move 540 960". It is
        // computed for every command, but only press, move, release and tilt read it. When it is
        // false, x and y are not used.
        bool point = w.Length == 3 && Number(w[1], out x) && Number(w[2], out y);
        switch (w[0])
        {
            case "wait":
                if (w.Length != 2 || !Number(w[1], out var seconds)) return "usage: wait SECONDS";
                // Seconds are rounded to whole frames, with at least one frame. For example, "wait
                // 0.5" runs 30 frames, "wait 0.01" rounds 0.6 up to 1 frame, and "wait 0" or a
                // negative value runs 1 frame. The loop stops early once a quit is requested.
                for (int i = Math.Max(1, (int)Math.Round(seconds * 60)); i > 0 && !Engine.QuitRequested; i--)
                    Engine.Frame(FrameLength);
                return null;
            case "click":
                return w.Length == 2 ? Click(w[1]) : "usage: click NAME";
            case "drag":
                return w.Length == 3 ? Drag(w[1], w[2]) : "usage: drag NAME TARGET";
            case "press":
            case "move":
            case "release":
                if (!point) return "usage: " + w[0] + " X Y";
                // The three flags are press (true, true, false), move (false, true, false) and
                // release (false, false, true).
                Engine.Mouse(x, y, w[0] == "press", w[0] != "release", w[0] == "release");
                return null;
            case "key":
                // Enum.TryParse matches names case-sensitively and also accepts a numeric string.
                if (w.Length != 2 || !Enum.TryParse<KeyCode>(w[1], out var key)) return "no key " + string.Join(" ", w.Skip(1));
                Engine.Key(key);
                return null;
            case "tilt":
                if (!point) return "usage: tilt X Y";
                Engine.Tilt(x, y);
                return null;
            case "show":
                return w.Length == 1 ? ShowScene() : w.Length == 2 ? Show(w[1]) : "usage: show [NAME]";
            default:
                return "unknown command " + w[0] + " (wait, click, drag, press, move, release, key, tilt, show)";
        }
    }

    /// <summary>The pointer reaches an object only where its Graphic takes raycasts.</summary>
    static bool Reached(GameObject go)
    {
        var graphic = go.GetComponent<Graphic>();
        return graphic == null || graphic.raycastTarget;
    }

    static string Click(string name)
    {
        var go = GameObject.Find(name);
        if (go == null) return "no active object " + name;
        var button = go.GetComponent<Button>();
        // A button that is disabled, not interactable or unreachable only prints a line. Because
        // null is still returned, the frame after the command still runs.
        if (button != null && button.enabled && button.interactable && Reached(go))
            button.onClick.Invoke();
        else
            Console.WriteLine(name + " takes no click");
        return null;
    }

    static string Drag(string name, string targetName)
    {
        var go = GameObject.Find(name);
        var target = GameObject.Find(targetName);
        // If both names are missing, the error names the dragged object.
        if (go == null || target == null) return "no active object " + (go == null ? name : targetName);
        if (!Reached(go))
        {
            Console.WriteLine(name + " takes no drag");
            return null;
        }
        // A single PointerEventData is shared by all four drag phases, and its pointerDrag points
        // at the dragged object.
        var data = new PointerEventData { pointerDrag = go };
        foreach (var handler in go.GetComponents<IBeginDragHandler>()) handler.OnBeginDrag(data);
        var to = target.transform.position;
        // The pointer is moved onto the target before OnDrag, with all three mouse flags false, so
        // drag handlers see the drop position.
        Engine.Mouse(to.x, to.y, false, false, false);
        foreach (var handler in go.GetComponents<IDragHandler>()) handler.OnDrag(data);
        // The drop is delivered only if the target is reached, but OnEndDrag on the dragged object
        // runs either way.
        if (Reached(target))
            foreach (var handler in target.GetComponents<IDropHandler>()) handler.OnDrop(data);
        foreach (var handler in go.GetComponents<IEndDragHandler>()) handler.OnEndDrag(data);
        return null;
    }

    static string ShowScene()
    {
        Console.WriteLine("[show] " + Engine.SceneName);
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>()) Console.WriteLine(text.name + ": " + text.text);
        foreach (var label in Engine.Labels) Console.WriteLine("[label] " + label);
        return null;
    }

    static string Show(string name)
    {
        // Inactive objects are included, unlike GameObject.Find. OrderBy puts active objects first
        // because false sorts before true, and it keeps the engine's order within each group.
        var found = Engine.Objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).ToList();
        if (found.Count == 0) return "no object " + name;
        foreach (var go in found)
        {
            var t = go.transform;
            var parts = new List<string>
            {
                "active " + go.activeInHierarchy,
                "position " + t.position,
                "scale " + t.localScale,
                "rotation " + t.rotation.eulerAngles,
            };
            // Only RectTransforms report a size, formatted with at most two decimals: 1080 prints
            // as 1080 and 12.5 prints as 12.5.
            if (t is RectTransform rect)
                parts.Add(FormattableString.Invariant($"size ({rect.sizeDelta.x:0.##}, {rect.sizeDelta.y:0.##})"));
            var image = go.GetComponent<Image>();
            if (image != null)
                parts.Add(FormattableString.Invariant($"fill {image.fillAmount:0.###} colour {image.color}") + (image.sprite != null ? " sprite " + image.sprite.name : ""));
            var button = go.GetComponent<Button>();
            if (button != null) parts.Add("interactable " + button.interactable);
            var player = go.GetComponent<ClipPlayer>();
            // The clip is reported only when the object has a ClipPlayer and that player has a
            // current clip.
            if (player?.currentClip != null) parts.Add("clip " + player.currentClip);
            Console.WriteLine(name + ": " + string.Join(", ", parts));
        }
        return null;
    }
}
