// One run of the program as the console host runs it, with what it prints; tests run one at a time
// because the engine stand-in is static.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Session : IDisposable
{
    readonly TextWriter _console = Console.Out;
    readonly StringWriter _out = new StringWriter();
    public readonly Host Host;

    /// <summary>A fresh device: no stored records, sound on; the host starts at the scene, if one is named.</summary>
    public Session(string scene = "Scene_Menu_Selection")
    {
        Console.SetOut(_out);
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        PlayerPrefs.DeleteAll();
        AudioManager.IS_SOUND_ON = true;
        Host = new Host();
        if (scene != null) Host.Start(scene);
    }

    public string Output => _out.ToString();

    /// <summary>Runs the commands and gives back what they printed.</summary>
    public string Run(params string[] commands)
    {
        int start = _out.GetStringBuilder().Length;
        foreach (var command in commands) Host.Command(command);
        return _out.ToString().Substring(start);
    }

    /// <summary>Every active Text, as `show` prints it.</summary>
    public Dictionary<string, string> Show() =>
        Regex.Matches(Run("show"), "^([^\\[][^:]*): (.*)$", RegexOptions.Multiline).GroupBy(m => m.Groups[1].Value)
            .ToDictionary(g => g.Key, g => g.First().Groups[2].Value.TrimEnd());

    /// <summary>From the menu into the mode, through the counter, until the game runs.</summary>
    public void StartRound(SceneType mode)
    {
        Run("click Button_" + mode, "wait 0.1");
        if (Engine.SceneName == "Scene_" + mode && GameObject.Find("LoadingButton") && !GameObject.Find("SolidBlack"))
            Run("click LoadingButton");
        Run("wait 4.1");
    }

    public static int Evaluate(string expression)
    {
        var p = expression.Split(' ');
        if (p.Length == 1) return int.Parse(p[0]);
        int a = int.Parse(p[0]), b = int.Parse(p[2]);
        return p[1] == "+" ? a + b : p[1] == "-" ? a - b : p[1] == "x" ? a * b : a / b;
    }

    public static int Count(string output, string line) => output.Split('\n').Count(l => l.TrimEnd() == line);

    public void Dispose() => Console.SetOut(_console);
}
