using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the start's own scene on a fresh stand-in state, with PlayerPrefs in a temp file, and
/// drives it with the start's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefsPath = Path.GetTempFileName();
    protected readonly StringWriter output = new StringWriter();
    /// <summary>The exceptions logged while the test ran.</summary>
    protected readonly List<string> exceptions = new List<string>();

    protected GameTest()
    {
        Application.logMessageReceived += OnLog;
        File.Delete(prefsPath);
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsPath);
        Restart();
    }

    /// <summary>A new start of the program on the same PlayerPrefs file.</summary>
    protected void Restart()
    {
        Engine.Reset();
        UnityEngine.Random.InitState(1);
        Scene.Build();
        Engine.Step();
    }

    /// <summary>Boots, then starts a new game in slot 1 at that difficulty (actionDifficulty1..3 give 0..2).</summary>
    protected void NewGame(int difficulty = 1)
    {
        Run("wait 10\n" +
            "send UIManager/MenuData init @title\n" +
            "send UIManager/MenuData click 0\n" +
            "send UIManager/DialogNewgame actionOk\n" +
            "send UIManager/DialogDifficulty actionDifficulty" + (difficulty + 1) + "\n" +
            "wait 1");
    }

    protected void Run(string script)
    {
        foreach (var line in script.Split('\n')) Commands.Execute(line, output);
    }

    /// <summary>What `show` prints for that path.</summary>
    protected string Screen(string path = null)
    {
        var writer = new StringWriter();
        Commands.Show(path == null ? null : GameObject.Find(path), writer);
        return writer.ToString();
    }

    protected gameManager gm { get { return GameObject.Find("GameManager").GetComponent<gameManager>(); } }

    protected uiManager ui { get { return GameObject.Find("UIManager").GetComponent<uiManager>(); } }

    protected string Log { get { return output.ToString(); } }

    void OnLog(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception) exceptions.Add(condition + "\n" + stackTrace);
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        File.Delete(prefsPath);
    }
}
