// Jobs 1-3: boot, title screen, new game.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BootTests : GameTest
{
    /// <summary>
    /// Steps one frame at a time and checks done after each step. It returns true as soon as done
    /// holds and false once maxFrames frames pass without it. Unlike the CityTests helper, it gives
    /// no frame count.
    /// </summary>
    static bool RunUntil(System.Func<bool> done, int maxFrames = 600)
    {
        for (int i = 0; i < maxFrames; i++) { Engine.Step(); if (done()) return true; }
        return false;
    }

    [Fact]
    public void PreloadSceneLoadsTheMainMenuShowingItsProgress()
    {
        Scenes.RegisterAll();
        SceneManager.LoadScene(Scenes.Boot);
        Engine.Step();
        // The progress text component is fetched after one frame and kept, so later asserts can
        // watch its text change.
        var percent = Object.FindObjectOfType<PreloadScene>().percentLoaded;
        // The progress text must stay empty for the first 0.19 s of game time, before any
        // percentage appears.
        Run(0.19f);
        Assert.Equal("", percent.text);
        Assert.True(RunUntil(() => percent.text.EndsWith("%")));
        Assert.StartsWith("Booting stuff: ", percent.text);
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == Scenes.MainMenu));
    }

    [Fact]
    public void TitleScreenReadsSettingsAndSavesThenShowsTheMenu()
    {
        pan.PlayerPrefs.SetFloat("VolumeMusic", 0.1f);
        pan.PlayerPrefs.SetFloat("FovValue", 70f);
        System.IO.File.WriteAllText(System.IO.Path.Combine(saveDir, pan.PlayerPrefs.PREFS_FILENAME), JsonUtility.ToJson(pan.PlayerPrefs.data));
        System.IO.File.WriteAllText(System.IO.Path.Combine(saveDir, "Savegame0.fdpsav"), "{}");
        // The settings are written to the prefs file on disk and then wiped from memory. The
        // values asserted below can therefore only come from the title screen reading that file.
        pan.PlayerPrefs.data = new pan.PrefsList();

        Scenes.RegisterAll();
        SceneManager.LoadScene(Scenes.MainMenu);
        Assert.True(RunUntil(() => MainCore.instance != null && MainCore.instance.titleScreenMenu.activeSelf));

        Assert.Equal(0.1f, MainCore.instance.volumeMusic, 3);
        Assert.Equal(70f, MainCore.GetCurrentFOV());
        Assert.True(MainCore.instance.audioMixer.GetFloat("volumeMusic", out float db));
        Assert.Equal(-20f, db, 3);
        Assert.True(MainCore.instance.HasContinueData());
        Assert.Equal("Savegame0.fdpsav", MainCore.instance.userSaveFiles.Single().filename);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(3)]
    public void NewGameTakesAFreeSaveNameAndLoadsTheCampaign(int difficulty)
    {
        // Savegame0 is already taken, so the new game must choose the next free name, Savegame1.
        System.IO.File.WriteAllText(System.IO.Path.Combine(saveDir, "Savegame0.fdpsav"), "{}");
        Scenes.RegisterAll();
        SceneManager.LoadScene(Scenes.MainMenu);
        Assert.True(RunUntil(() => MainCore.instance != null && MainCore.instance.titleScreenMenu.activeSelf));

        if (difficulty == 0) MainCore.instance.InitNewGameEasy(); else MainCore.instance.InitNewGameSurvival();

        Assert.Equal("Savegame1.fdpsav", CurrentSaveData.currentData.filename);
        Assert.Equal(difficulty, CurrentSaveData.GetInt("Difficulty"));
        Assert.True(RunUntil(() => MainCore.instance.loadingText.text.StartsWith("LOADING")));
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == Scenes.Quarantine && !MainCore.instance.loadingScreen.activeSelf));
        // Fails if any exception was recorded while the frames ran.
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LoadSceneWithNoNameLoadsTheFirstPlayableScene()
    {
        Scenes.RegisterAll();
        SceneManager.LoadScene(Scenes.MainMenu);
        Assert.True(RunUntil(() => MainCore.instance != null && MainCore.instance.titleScreenMenu.activeSelf));

        // The fallback scene is given as a bare Object whose name is the Quarantine scene name;
        // LoadScene with an empty name must load that scene.
        MainCore.instance._FirstPlayableScene = new Object { name = Scenes.Quarantine };
        MainCore.instance.LoadScene("");
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == Scenes.Quarantine));
    }
}
