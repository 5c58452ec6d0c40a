using System;
using System.Collections.Generic;
using Dordevel;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game keeps static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from empty prefs and an empty scene, and collects what the game logs.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> log = new List<string>();

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        EngineLoop.Quit();
        SavePrefs.Init();
        Application.logMessageReceived += Collect;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= Collect;
    }

    private void Collect(string text, string stackTrace, LogType type)
    {
        log.Add(text);
    }

    protected static void RunUntil(Func<bool> done)
    {
        for (int frame = 0; !done(); frame++)
        {
            Assert.True(frame < 10000, "still waiting after 10000 frames");
            EngineLoop.Frame();
        }
    }

    /// <summary>
    /// Runs the boot scene as the game starts, to the scene it opens.
    /// </summary>
    protected static void Boot()
    {
        Program.BuildBootScene();
        RunUntil(() => SceneManager.GetActiveScene().name != Program.BootScene);
    }

    /// <summary>
    /// Quits and starts the game again on the same prefs file.
    /// </summary>
    protected static void Restart()
    {
        EngineLoop.Quit();
        Boot();
    }
}
