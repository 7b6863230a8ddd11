using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh launch of the game as the example starts it: a new data folder, a seeded Random, the
/// scripts' statics as a new process has them, and what it prints captured.
/// </summary>
public sealed class Launch : IDisposable
{
    public readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly System.Text.StringBuilder errors = new System.Text.StringBuilder();
    readonly int seed;

    /// <summary>An error line a test provokes on purpose; any other fails the test.</summary>
    public string ExpectedError = "no error is expected";

    /// <summary>Starts the game; with <paramref name="toGame"/>, waits through the splash to the home screen.</summary>
    public Launch(bool toGame = true, int seed = 1, Action<string> beforeStart = null)
    {
        this.seed = seed;
        Directory.CreateDirectory(Data);
        beforeStart?.Invoke(Data);
        Start(toGame);
    }

    /// <summary>Quits and launches again on the same data folder.</summary>
    public void Relaunch(bool toGame = true)
    {
        EngineHost.Quit();
        Printed();
        Start(toGame);
    }

    void Start(bool toGame)
    {
        foreach (var type in typeof(GameManager).Assembly.GetTypes().Where(t => t.Namespace == null))
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        Console.SetOut(output);
        Commands.Launch(Data, seed);
        if (toGame) Do("wait 4.5");
    }

    /// <summary>Runs the example's commands.</summary>
    public Launch Do(params string[] commands)
    {
        foreach (var c in commands) Commands.Run(c);
        return this;
    }

    /// <summary>Runs frames until the condition holds (at most 60 s); false if it never did.</summary>
    public bool Until(Func<bool> condition)
    {
        for (int i = 0; i < 3600 && !condition(); i++) EngineHost.Frame();
        return condition();
    }

    /// <summary>Starts a run and lets it play for a while.</summary>
    public Launch Play(double seconds) => Do("tap StartButton", "wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));

    /// <summary>Steers the ball off the strip and waits for the game-over screen.</summary>
    public Launch Die() => Do("touch 0.5", "wait 0.1", "touch 0.95", "wait 1.5", "release", "wait 0.1");

    /// <summary>What was printed since the last call.</summary>
    public string Printed()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        foreach (var line in text.Split('\n').Where(l => l.StartsWith("ERROR:") && !l.Contains(ExpectedError))) errors.AppendLine(line);
        return text;
    }

    /// <summary>The screen as the `screen` command prints it.</summary>
    public string Screen()
    {
        Printed();
        Do("screen");
        return Printed();
    }

    public static T Find<T>(string name) => EngineHost.Find(name).GetComponent<T>();
    public static bool Shown(string name) => EngineHost.Find(name) != null;
    public static GameManager Manager => Find<GameManager>("GameManager");
    public string SaveFile => Path.Combine(Data, "playerSave.dat");

    public void Dispose()
    {
        EngineHost.Quit();
        Printed();
        Console.SetOut(console);
        Directory.Delete(Data, true);
        Assert.Equal("", errors.ToString());
    }
}
