// Jobs 4-6: save slots, writing a save, per-object save states.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SaveTests : GameTest
{
    /// <summary>
    /// Steps one engine frame at a time and checks the condition only after each step, so it is
    /// never tested before the first frame. At most maxFrames frames run before the test fails. For
    /// example, with the default of 600, a condition that turns true on the third frame returns
    /// after three steps.
    /// </summary>
    internal static void RunUntil(System.Func<bool> done, int maxFrames = 600)
    {
        for (int i = 0; i < maxFrames; i++) { Engine.Step(); if (done()) return; }
        Assert.Fail("condition not met");
    }

    /// <summary>Loads the title scene and runs until its menu shows.</summary>
    internal static MainCore Title()
    {
        // The scene builders are registered first because the title scene is then loaded by its
        // name.
        Scenes.RegisterAll();
        SceneManager.LoadScene(Scenes.MainMenu);
        // Both parts are needed: the singleton can exist before its menu is shown. Testing
        // instance first keeps the second test from reading through null.
        RunUntil(() => MainCore.instance != null && MainCore.instance.titleScreenMenu.activeSelf);
        return MainCore.instance;
    }

    /// <summary>
    /// Writes a save straight to the save folder, bypassing CurrentSaveData. It holds only the
    /// three keys a slot button displays: money, chapter and difficulty.
    /// </summary>
    void WriteSaveFile(string name, int money, int chapter, int difficulty)
    {
        var s = new SaveDataHelper { filename = name };
        s.AddInt("STORED_PROFIT", money);
        s.AddInt("CHAPTER", chapter);
        s.AddInt("Difficulty", difficulty);
        // SaveToArray runs on the helper before JsonUtility turns it into the file's text.
        s.SaveToArray();
        System.IO.File.WriteAllText(System.IO.Path.Combine(saveDir, name), JsonUtility.ToJson(s));
    }

    /// <summary>A save-slot window as the title scene holds it: an inactive slot template, warnings, exit button, icons.</summary>
    static T SlotWindow<T>(MainCore mc, out Sprite[] icons) where T : BaseWindowUI
    {
        // The window is built under titleScreenBase and is shown only when a test activates it.
        // This way every field below is already set when the window starts.
        var go = Scenes.Child(mc.titleScreenBase, typeof(T).Name, false);
        var w = go.AddComponent<T>();
        // An empty buttonSet leaves the base window with no selectables of its own.
        w.buttonSet = new Selectable[0];
        var slot = new GameObject("Slot", typeof(RectTransform));
        slot.transform.SetParent(go.transform, false);
        slot.AddComponent<Button>();
        var ps = slot.AddComponent<PlayerGameSlotButton>();
        ps.title = Scenes.Child(slot, "Title").AddComponent<TextMeshProUGUI>();
        ps.textMoney = Scenes.Child(slot, "Money").AddComponent<TextMeshProUGUI>();
        ps.textChapter = Scenes.Child(slot, "Chapter").AddComponent<TextMeshProUGUI>();
        ps.difficultyIcon = Scenes.Child(slot, "Icon").AddComponent<Image>();
        // Four sprites named D0 to D3. A save with Difficulty 2 is expected to show icons[2], so
        // the window picks the icon by the saved difficulty.
        icons = Enumerable.Range(0, 4).Select(i => new Sprite { name = "D" + i }).ToArray();
        // The window's fields are filled by name through reflection. GetField without binding
        // flags finds only public fields, so a renamed or non-public field makes GetField return
        // null and SetValue throw.
        var f = typeof(T);
        // thumbuttRef receives the slot built above. The listed entries are found later as
        // PlayerGameSlotButton children of the window.
        f.GetField("thumbuttRef").SetValue(w, slot);
        f.GetField("noFileWarning").SetValue(w, Scenes.Child(go, "NoFile"));
        f.GetField("loadingWarning").SetValue(w, Scenes.Child(go, "Loading"));
        f.GetField("exitButton").SetValue(w, Scenes.Child(go, "Exit").AddComponent<Button>());
        f.GetField("difficultyIcons").SetValue(w, icons);
        return w;
    }

    /// <summary>
    /// GetComponentsInChildren without includeInactive returns only active slots, in hierarchy
    /// order. That order is why slots[0] is the new-game entry.
    /// </summary>
    static GameObject[] Slots(Component window) =>
        window.GetComponentsInChildren<PlayerGameSlotButton>().Select(p => p.gameObject).ToArray();

    /// <summary>
    /// Fires onClick through Invoke rather than a pointer event, so the listener runs at once and
    /// its effects can be asserted on the next line. The listener stays attached afterwards.
    /// </summary>
    static void Click(GameObject button, UnityEngine.Events.UnityAction call)
    {
        button.GetComponent<Button>().onClick.AddListener(call);
        button.GetComponent<Button>().onClick.Invoke();
    }

    [Fact]
    public void LoadGameScreenListsTheSavesAndContinuesTheChosenOne()
    {
        // The file is written before Title, so it is already in the folder when the title scene
        // reads its saves.
        WriteSaveFile("Savegame0.fdpsav", 1500, 3, 2);
        var mc = Title();
        var screen = SlotWindow<BW_LoadGameScreen>(mc, out var icons);
        screen.newGameScreen = mc.difficultySelectScreen;
        screen.gameObject.SetActive(true);
        // A tenth of a second lets the window list its slots and set the first selection.
        Run(0.1f);

        var slots = Slots(screen);
        Assert.Equal(2, slots.Length);
        Assert.Equal("NEW GAME", slots[0].GetComponent<PlayerGameSlotButton>().title.text);
        var save = slots[1].GetComponent<PlayerGameSlotButton>();
        // The title is the file name upper-cased without its extension. Money is prefixed with "$
        // " and the chapter with "CHAPTER ".
        Assert.Equal(new[] { "SAVEGAME0", "$ 1500", "CHAPTER 3" }, new[] { save.title.text, save.textMoney.text, save.textChapter.text });
        Assert.Same(icons[2], save.difficultyIcon.sprite);
        // In this load screen the new-game slot is selected first. The game-file screen below
        // selects its exit button instead.
        Assert.Same(slots[0], EventSystem.current.currentSelectedGameObject);

        Click(slots[1], () => screen.LoadFileByButt(slots[1]));
        // Choosing a save hides the window and loads the file's values into CurrentSaveData at
        // once. The scene change that follows is then awaited.
        Assert.False(screen.gameObject.activeSelf);
        Assert.Equal(1500, CurrentSaveData.GetInt("STORED_PROFIT"));
        RunUntil(() => SceneManager.GetActiveScene().name == Scenes.Quarantine);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void NewGameSlotOpensTheDifficultyScreen()
    {
        // No save is written here, so the only slot listed is the new-game one and noFileWarning
        // is shown.
        var mc = Title();
        var screen = SlotWindow<BW_LoadGameScreen>(mc, out _);
        screen.newGameScreen = mc.difficultySelectScreen;
        screen.gameObject.SetActive(true);
        Run(0.1f);

        var slot = Slots(screen).Single();
        Assert.True(screen.noFileWarning.activeSelf);
        Click(slot, () => screen.LoadFileByButt(slot));
        Assert.True(mc.difficultySelectScreen.activeSelf);
        Assert.False(screen.gameObject.activeSelf);
    }

    [Fact]
    public void GameFileScreenTakesControlAndLoadsTheChosenSave()
    {
        WriteSaveFile("Savegame4.fdpsav", 20, 2, 0);
        var mc = Title();
        // This screen lists saves only: with one file on disk, Single finds exactly one slot and
        // no new-game entry.
        var screen = SlotWindow<BW_GameFileScreen>(mc, out var icons);
        screen.gameObject.SetActive(true);
        Run(1f);

        var slot = Slots(screen).Single();
        Assert.Equal("SAVEGAME4", slot.GetComponent<PlayerGameSlotButton>().title.text);
        Assert.Same(screen.exitButton.gameObject, EventSystem.current.currentSelectedGameObject);

        Click(slot, () => screen.LoadFileByButt(slot));
        // The chosen save becomes CurrentSaveData.currentData and keeps the file name it was read
        // from.
        Assert.Equal("Savegame4.fdpsav", CurrentSaveData.currentData.filename);
        RunUntil(() => SceneManager.GetActiveScene().name == Scenes.Quarantine);
    }

    /// <summary>
    /// The HUD object is built inactive and activated only after savingGameMessage and screenCursor
    /// are assigned. PlayerHUD therefore starts with both fields in place.
    /// </summary>
    static PlayerHUD Hud()
    {
        var go = new GameObject("HUD");
        go.SetActive(false);
        var hud = go.AddComponent<PlayerHUD>();
        hud.savingGameMessage = Scenes.Child(go, "SavingMessage");
        hud.savingGameMessage.AddComponent<TextMeshPro>();
        hud.screenCursor = Scenes.Child(go, "Cursor").AddComponent<ScreenHudCursor>();
        hud.screenCursor.hairs = new RectTransform[0];
        go.SetActive(true);
        return hud;
    }

    /// <summary>
    /// Reads through PlayerHUD.instance, so Hud must have built a HUD first.
    /// </summary>
    static string SavingText() => PlayerHUD.instance.savingGameMessage.GetComponent<TextMeshPro>().text;

    /// <summary>Goes back to the title scene and runs until it has read the save files again.</summary>
    internal static MainCore BackToTitle()
    {
        // Reloads the title scene; half a second gives it time to read the save folder into
        // userSaveFiles.
        SceneManager.LoadScene(Scenes.MainMenu);
        Run(0.5f);
        Assert.True(MainCore.instance.titleScreenBase.activeSelf);
        return MainCore.instance;
    }

    [Fact]
    public void SaveIsWrittenToDiskAndListedByTheTitleScreen()
    {
        var mc = Title();
        // A hard new game is stored as Difficulty 2, which is read back from disk at the end.
        mc.InitNewGameHard();
        RunUntil(() => SceneManager.GetActiveScene().name == Scenes.Quarantine);
        Hud();

        CurrentSaveData.AddInt("STORED_PROFIT", 700);
        CurrentSaveData.AddVector3("pos", new Vector3(1, 2, 3));
        // Save shows "SAVING..." at once and "GAME SAVED" one frame later. By then
        // Savegame0.fdpsav exists, the first file name, since the folder started empty.
        CurrentSaveData.Save();
        Assert.Equal("SAVING...", SavingText());
        Engine.Step();
        Assert.Equal("GAME SAVED", SavingText());
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(saveDir, "Savegame0.fdpsav")));

        // Single also checks that the title screen lists exactly one save.
        var save = BackToTitle().userSaveFiles.Single();
        Assert.Equal("Savegame0.fdpsav", save.filename);
        Assert.Equal(700, save.GetInt("STORED_PROFIT", 0));
        Assert.Equal(2, save.GetInt("Difficulty", 0));
        // A Vector3 makes the round trip through the file along with the ints.
        Assert.Equal(new Vector3(1, 2, 3), save.GetVector3("pos"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ObjectStatesAreWrittenWithTheGameSaveAndRestoredWhenItIsContinued()
    {
        // The scene builder closure assigns both variables each time Quarantine is built. After
        // the save is continued, they point at the rebuilt objects rather than the first ones.
        GameObject door = null, liftAtTop = null;
        Scenes.RegisterAll();
        // Registering after RegisterAll gives Quarantine this test's own contents.
        Engine.RegisterScene(Scenes.Quarantine, () =>
        {
            new GameObject("SaveManager").AddComponent<SaveManager>();
            Hud();
            door = new GameObject("DoorOpen");
            var doorSave = new GameObject("DoorSave");
            // The save object is activated only once both event lists are set. On a new game the
            // door stays closed, which is checked right after the first load.
            doorSave.SetActive(false);
            var once = doorSave.AddComponent<SaveObject>();
            once.m_ObjectID = "Door";
            once.m_SaveEvents = new UnityEngine.Events.UnityEvent();
            once.m_SaveEvents.AddListener(() => door.SetActive(true));
            once.m_DidntSaveEvents = new UnityEngine.Events.UnityEvent();
            once.m_DidntSaveEvents.AddListener(() => door.SetActive(false));
            doorSave.SetActive(true);
            liftAtTop = new GameObject("LiftAtTop");
            liftAtTop.SetActive(false);
            // Only m_SaveEvents[1] raises the lift, and the lift is later saved with state 2. So
            // state 2 selects the second event list on restore.
            var lift = new GameObject("LiftSave").AddComponent<SaveObjectDifferentStates>();
            lift.m_ObjectID = "Lift";
            lift.m_SaveEvents = new[] { new UnityEngine.Events.UnityEvent(), new UnityEngine.Events.UnityEvent() };
            lift.m_SaveEvents[1].AddListener(() => liftAtTop.SetActive(true));
            var tally = new GameObject("TallySave").AddComponent<SaveOnlyDifferentStates>();
            tally.m_ObjectID = "Tally";
            // With m_RegisterAsSceneSave off, the value is stored under the bare ID "Tally". The
            // door's key instead is "_" plus the scene name plus its ID, giving "_QuarantineDoor".
            tally.m_RegisterAsSceneSave = false;
        });
        SceneManager.LoadScene(Scenes.MainMenu);
        RunUntil(() => MainCore.instance != null && MainCore.instance.titleScreenMenu.activeSelf);
        MainCore.instance.InitNewGameMedium();
        // Waits for the builder to have run as well as for the scene name; one more frame passes
        // before the door is checked.
        RunUntil(() => door != null && SceneManager.GetActiveScene().name == Scenes.Quarantine);
        Engine.Step();
        Assert.False(door.activeSelf);

        // Each call records a state in CurrentSaveData. The states reach the file only with the
        // Save that follows.
        Object.FindObjectOfType<SaveObject>().SaveWasTriggered();
        Object.FindObjectOfType<SaveObjectDifferentStates>().SaveWasTriggered(2);
        Object.FindObjectOfType<SaveOnlyDifferentStates>().SaveWasTriggered(5);
        CurrentSaveData.Save();
        Engine.Step();

        var save = BackToTitle().userSaveFiles.Single();
        Assert.Equal(1, save.GetInt("_QuarantineDoor", 0));
        Assert.Equal(5, save.GetInt("Tally", 0));
        // Continuing the save read back from disk rebuilds Quarantine with the stored states
        // applied: the door opens and the lift is at the top.
        CurrentSaveData.SelectCurrentData(save);
        MainCore.GoToCampaignScene();
        // Also waits for the loading screen to close before checking the restored objects.
        RunUntil(() => SceneManager.GetActiveScene().name == Scenes.Quarantine && !MainCore.instance.loadingScreen.activeSelf);
        Assert.True(door.activeSelf);
        Assert.True(liftAtTop.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }
}
