// Boots the game on the stand-in engine: boot scene → title menu → new game (medium) → "_Quarantine".
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Returns 0 only if the title menu shows, the campaign scene finishes loading and
    /// Engine.Exceptions stays empty; each wait gets 600 frames.
    /// </summary>
    public static int Main(string[] args)
    {
        // When UNITY_PERSISTENT_DATA_PATH is unset, saves go to a folder under the system temp
        // path.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")))
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-example-saves");
        Scenes.RegisterAll();
        SceneManager.LoadScene(Scenes.Boot);

        // The boot scene's preload object loads the title scene, and this waits for that scene's
        // MainCore to show its title menu.
        if (!RunUntil(() => MainCore.instance != null && MainCore.instance.titleScreenMenu.activeSelf, 600))
            return Fail("the title menu never showed");
        Console.WriteLine("Title menu shown in scene " + SceneManager.GetActiveScene().name);

        MainCore.instance.InitNewGameMedium();
        // Both must hold in the same frame: the campaign scene is active and its loading screen is
        // hidden.
        if (!RunUntil(() => SceneManager.GetActiveScene().name == Scenes.Quarantine && !MainCore.instance.loadingScreen.activeSelf, 600))
            return Fail("the campaign scene never loaded");
        Console.WriteLine("New game " + CurrentSaveData.currentData.filename + " at difficulty " + CurrentSaveData.GetInt("Difficulty") + " in scene " + SceneManager.GetActiveScene().name);
        return Engine.Exceptions.Count == 0 ? 0 : Fail(Engine.Exceptions.Count + " exceptions in game code");
    }

    /// <summary>
    /// Checks done only after each step, so at most maxFrames frames run; false means done never
    /// held.
    /// </summary>
    static bool RunUntil(Func<bool> done, int maxFrames)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            Engine.Step();
            if (done()) return true;
        }
        return false;
    }

    static int Fail(string why)
    {
        Console.WriteLine("FAILED: " + why);
        return 1;
    }
}
