using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each test gets its own saved-data folder and a fresh engine with the
/// example's scenes, and plays through the same commands the README gives the player.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string prefsFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(prefsFolder);
        Environment.SetEnvironmentVariable("GAME_PREFS_DIR", prefsFolder);
        EngineHost.Print = _ => { };
        EngineHost.Reset();
        Gameplay_Script_Handler.completeCount = 0;
        PELDERIXInAppPurchases.AnswerPaidForTests = false;
        // Reset destroys objects without OnDisable, so handlers of the last test's objects are dropped here.
        typeof(ConsoliAds).GetField("onRewardedVideoAdShownEvent", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Scenes.Register();
    }

    /// <summary>Starts the game at the splash, as the README's command does.</summary>
    protected void StartGame(float seconds = 3f)
    {
        EngineHost.Start(0);
        EngineHost.RunSeconds(seconds);
    }

    /// <summary>Starts the game unless it runs, then opens the gameplay on that level and lets time pass.</summary>
    protected void OpenLevel(int level, float seconds = 4f)
    {
        if (EngineHost.Lines.Count == 0)
            StartGame();
        Constants.SetCurrentLevelSelected(level);
        Play("load 2", "wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    /// <summary>Runs the player's commands and returns the lines they printed.</summary>
    protected string[] Play(params string[] commands)
    {
        int from = EngineHost.Lines.Count;
        foreach (var command in commands)
            Commands.Run(command);
        return EngineHost.Lines.Skip(from).ToArray();
    }

    /// <summary>The text an active (or, failing that, any) object of that name shows.</summary>
    protected static string TextOf(string name)
    {
        return Commands.Find(name).GetComponent<UnityEngine.UI.Text>().text;
    }

    protected static bool IsShown(string name)
    {
        return EngineHost.Objects.Any(o => o.name == name && o.activeInHierarchy);
    }

    protected static void NoErrors()
    {
        Assert.DoesNotContain(EngineHost.Lines, l => l.StartsWith("Error") || l.StartsWith("Command failed"));
    }

    public void Dispose()
    {
        EngineHost.Reset();
        Directory.Delete(prefsFolder, true);
    }
}
