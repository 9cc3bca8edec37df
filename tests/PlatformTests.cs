// Jobs 40 and 42: stats and achievements reaching Steam, the additive scene queue, the TextMesh Pro samples.
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlatformTests : GameTest
{
    public PlatformTests()
    {
        // The true argument clears achievements as well as stats. xUnit builds a new instance for
        // each test, so every test starts with the stat at zero and the achievement locked.
        SteamUserStats.ResetAllStats(true);
    }

    [Fact]
    public void StatReachesSteamAndUnlocksItsAchievementAtTheGoal()
    {
        // The object stays inactive until statsData is set, so the manager's Awake and OnEnable
        // only see the filled array when SetActive(true) wakes it.
        var go = new GameObject("PlatformManager");
        go.SetActive(false);
        go.AddComponent<pan.PlatformManager>().statsData = new[]
        {
            new pan.StatData { id = "kills", steamStatID = "STAT_KILLS", steamAchievementID = "ACH_KILLER", quantityToUnlock = 3 }
        };
        go.SetActive(true);
        Engine.Step();

        // SetStat adds to the stored value. The 2 here and the 1 below give the 3 read back later,
        // which reaches quantityToUnlock and unlocks the achievement.
        pan.PlatformManager.SetStat("kills", 2);
        Engine.Step();
        Assert.True(SteamUserStats.GetStat("STAT_KILLS", out int kills));
        Assert.Equal(2, kills);
        SteamUserStats.GetAchievement("ACH_KILLER", out bool achieved);
        Assert.False(achieved);

        pan.PlatformManager.SetStat("kills", 1);
        // The test lets more than a second of play pass before reading Steam, and expects the
        // store call to have happened by then.
        Run(1.1f);
        SteamUserStats.GetStat("STAT_KILLS", out kills);
        Assert.Equal(3, kills);
        SteamUserStats.GetAchievement("ACH_KILLER", out achieved);
        Assert.True(achieved);
        Assert.True(SteamUserStats.StoreCount > 0);
        Assert.DoesNotContain(Debug.Lines, l => l.Contains("UpdateStat is not implemented"));
    }

    [Fact]
    public void SceneQueueLoadsAnAdditiveSceneOnlyOnce()
    {
        // This counts how often the scene's builder runs. A second request for a scene that is
        // already loaded must leave the count at one.
        int builds = 0;
        Engine.RegisterScene("Street", () => { builds++; new GameObject("StreetRoot"); });
        Make<pan.PanSceneManager>();

        pan.PanSceneManager.LoadScene("Street");
        Run(0.2f);
        Assert.True(SceneManager.GetSceneByName("Street").isLoaded);
        Assert.NotNull(GameObject.Find("StreetRoot"));

        pan.PanSceneManager.LoadScene("Street");
        Run(0.2f);
        Assert.Equal(1, builds);
    }

    [Fact]
    public void PlatformsSaveAndDeleteWithoutACompletionCall()
    {
        foreach (var platform in new pan.PlatformBase[] { new pan.PlatformBase(), new pan.PlatformNoSave() })
        {
            // Both platform types get the same write, load and delete calls in turn.
            platform.WriteSave("Savegame0.fdpsav", "{}");
            platform.LoadFile("Savegame0.fdpsav");
            platform.deleteSave("Savegame0.fdpsav");
        }
        // The file under saveDir is still expected to hold the written text after the loop.
        Assert.Equal("{}", System.IO.File.ReadAllText(System.IO.Path.Combine(saveDir, "Savegame0.fdpsav")));
    }

    [Fact]
    public void PhoneValidatorMasksTheDigitsAsTheyAreTyped()
    {
        var validator = ScriptableObject.CreateInstance<TMP_PhoneNumberValidator>();
        string text = "";
        int pos = 0;

        // The letter is dropped and the ten digits are formatted as they arrive. The result "(123)
        // 456-7890" is 14 characters long, so the caret ends at 14.
        foreach (char ch in "123a4567890")
            validator.Validate(ref text, ref pos, ch);

        Assert.Equal("(123) 456-7890", text);
        Assert.Equal(14, pos);
    }
}
