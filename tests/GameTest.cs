using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Scenes, saves and the scripts' statics are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example host on a wiped save, as a new player would, and drives it by command.</summary>
public abstract class GameTest : IDisposable {
    protected readonly StringWriter output = new StringWriter();
    private readonly TextWriter console = Console.Out;
    private readonly Host host;

    protected GameTest() {
        SPrefs.DeleteAll();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        GameController.paused = false;
        UnityEngine.Advertisements.Advertisement.result = UnityEngine.Advertisements.ShowResult.Finished;
        UnityEngine.Random.InitState(1);
        Console.SetOut(output);
        host = new Host();
    }

    public void Dispose() {
        Console.SetOut(console);
        Assert.DoesNotContain("error:", output.ToString());
    }

    protected void Play(params string[] commands) {
        foreach (string command in commands) host.Run(command);
    }

    /// <summary>Starts a round on that level with the tutorial already done.</summary>
    protected void StartRound(string level) {
        PlayerPrefs.SetInt("tutorialDone", 1);
        Play("load " + level, "click Ball");
    }

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    protected static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;

    protected static string Scene => SceneManager.GetActiveScene().name;
}
