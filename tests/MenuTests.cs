// Jobs 7-12: options, content rating, key bindings, language, pause and menu windows, debug console.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>A button under parent whose onClick calls call, clicked once.</summary>
    static void Click(GameObject parent, UnityAction call)
    {
        // Scenes.Child makes a new child named Button on every call. Invoking onClick stands in
        // for a single press of it.
        var button = Scenes.Child(parent, "Button").AddComponent<Button>();
        button.onClick.AddListener(call);
        button.onClick.Invoke();
    }

    /// <summary>The options window as the title scene holds it: every text and slider it names.</summary>
    static UI_GameOptions Options(MainCore mc)
    {
        // The window child starts inactive. Its fields are filled here, and TitleWithOptions
        // switches it on afterwards.
        var go = Scenes.Child(mc.titleScreenBase, "Options", false);
        var o = go.AddComponent<UI_GameOptions>();
        // Every public TextMeshProUGUI or Slider field gets a child named after the field. The
        // window then finds each text and slider it expects without hand wiring.
        foreach (var f in typeof(UI_GameOptions).GetFields())
        {
            if (f.FieldType == typeof(TextMeshProUGUI)) f.SetValue(o, Scenes.Child(go, f.Name).AddComponent<TextMeshProUGUI>());
            if (f.FieldType == typeof(Slider)) f.SetValue(o, Scenes.Child(go, f.Name).AddComponent<Slider>());
        }
        return o;
    }

    static MainCore TitleWithOptions(out UI_GameOptions options)
    {
        // The screen is set to 1920x1080 before the title is built, so the first resolution text
        // reads 1920x1080.
        Screen.SetResolution(1920, 1080, FullScreenMode.FullScreenWindow);
        var mc = SaveTests.Title();
        new GameObject("ResolutionManager").AddComponent<ResolutionManager>();
        // A tenth of a second lets the title and resolution manager start up before the options
        // window exists.
        Run(0.1f);
        options = Options(mc);
        options.gameObject.SetActive(true);
        Engine.Step();
        return mc;
    }

    /// <summary>
    /// Pref reads the prefs file in dir as a PrefsList and returns the stored string of the entry
    /// with that key. Single throws if the key is absent or appears twice.
    /// </summary>
    static string Pref(string dir, string key) =>
        JsonUtility.FromJson<pan.PrefsList>(System.IO.File.ReadAllText(System.IO.Path.Combine(dir, pan.PlayerPrefs.PREFS_FILENAME))).list.Single(p => p.key == key).data;

    [Fact]
    public void OptionsChangeTheSettingsAndWriteThePreferencesFile()
    {
        var mc = TitleWithOptions(out var o);
        Assert.Equal("FOV: 90", o.fovText.text);
        Assert.Equal("RESOLUTION: 1920x1080", o.resolutionText.text);

        // A music slider of 0.1 is expected to reach the mixer as -20 dB, which equals
        // 20·log10(0.1).
        o.volumeMusicSlider.value = 0.1f;
        o.fovSlider.value = 0.25f;
        Click(o.gameObject, o.IncreaseMouseRatio);
        // From 1920x1080, one click must land on 600x338, so the step wraps around past the top of
        // the list.
        Click(o.gameObject, o.ChangeResolution);
        Assert.Equal("RESOLUTION: 600x338", o.resolutionText.text);
        Click(o.gameObject, o.TriggerFilters);
        Assert.Equal("SCREEN FILTERS: NO", o.filtersText.text);
        // One second of frames lets the saves finish. The file checks below, and the idle file-ops
        // flag, depend on it.
        Run(1f);

        Assert.True(mc.audioMixer.GetFloat("volumeMusic", out float db));
        Assert.Equal(-20f, db, 3);
        Assert.Equal("FOV: 75", o.fovText.text);
        Assert.Equal(0.6f, mc.GetMouseRatio(), 4);
        Assert.Equal(600, Screen.width);
        // Preferences are stored as strings: "0.1", "75", "0.6" and "false", not as numbers or
        // booleans.
        Assert.Equal("0.1", Pref(saveDir, "VolumeMusic"));
        Assert.Equal("75", Pref(saveDir, "FovValue"));
        Assert.Equal("0.6", Pref(saveDir, "MouseSensivity"));
        Assert.Equal("false", Pref(saveDir, "Use Filters"));
        Assert.False(pan.PlatformManager.IsFileOpsBusy());

        // Changed last, with nothing else saving after them: they must still be in the file at the next start.
        Click(o.gameObject, o.ChangeScreenMode);
        Assert.Equal("SCREEN: WINDOWED", o.fullscreenText.text);
        Click(o.gameObject, o.ToggleInvertMouse);
        Click(o.gameObject, o.ToggleCrosshairThick);
        o.sliderScreenshake.value = 0.25f;
        o.sliderWeaponLights.value = 0.5f;
        Run(1f);
        // The window is closed after the last changes, so any save it makes on closing happens
        // before the restart.
        o.gameObject.SetActive(false);
        Assert.Empty(Engine.Exceptions);

        // Restart wipes objects and statics but keeps the save folder. The second title can only
        // get these values back by loading the prefs file.
        Restart();
        mc = TitleWithOptions(out o);
        // Assert.Equal compares the boxed elements one by one, type included. fullscreenMode must
        // therefore be an int of 1, and the two ratios must be floats equal to 0.25f and 0.5f.
        Assert.Equal(new object[] { 1, true, false, 0.25f, 0.5f },
            new object[] { mc.fullscreenMode, mc.invertMouseY, mc.thickCrosshair, mc.screenshakeRatio, mc.weaponEffectsRatio });
        Assert.Equal("0.1", Pref(saveDir, "VolumeMusic"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ResolutionPastTheListTakesTheLargest()
    {
        TitleWithOptions(out var o);
        // Index 99 lies past the list. A width of 1920 means it falls back to the largest entry,
        // and one click then wraps to 600x338.
        ResolutionManager.Instance.SetResolution(99);
        Assert.Equal(1920, Screen.width);
        Click(o.gameObject, o.ChangeResolution);
        Assert.Equal("RESOLUTION: 600x338", o.resolutionText.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData(true, 0.4f)]
    [InlineData(false, 1.75f)]
    public void MouseRatioButtonsStepTheRatioAndWrapAtTheTop(bool decrease, float from)
    {
        var mc = TitleWithOptions(out var o);
        // The slider holds half the ratio: 0.2 gives 0.4, and 0.875 gives 1.75.
        o.mouseSensivitySlider.value = from / 2f;
        Engine.Step();
        // Three decrease steps from 0.4, or three increase steps from 1.75 (wrapping at the top),
        // must both end at a ratio of 0.2. Each click is followed by a frame.
        for (int i = 0; i < 3; i++) { Click(o.gameObject, decrease ? o.DecreaseMouseRatio : o.ChangeMouseRatio); Engine.Step(); }
        Assert.Equal(0.2f, mc.GetMouseRatio(), 4);
    }

    [Fact]
    public void RatingSwitchSwapsTexturesAndSprites()
    {
        var mc = TitleWithOptions(out var o);
        // The material needs no shader; only its mainTexture is checked.
        var poster = new Material((Shader)null);
        Texture original = new Texture2D(2, 2), safe = new Texture2D(2, 2);
        var sfw = new GameObject("SFW");
        sfw.SetActive(false);
        // A single content entry pairs the material with its original and its safe texture. Before
        // the switch the original is shown; after it, the safe one.
        sfw.AddComponent<SFW_Manager>().contents = new[] { new NSFWContent { material = poster, originalImage = original, sfwTexture = safe } };
        sfw.SetActive(true);
        var watcher = new GameObject("Badge").AddComponent<SafeContentWatcher>();
        watcher.imgToWatch = watcher.gameObject.AddComponent<Image>();
        watcher.safeSprite = new Sprite();
        watcher.notSafeSprite = new Sprite();
        Engine.Step();
        Assert.Same(original, poster.mainTexture);
        Assert.Same(watcher.notSafeSprite, watcher.imgToWatch.sprite);

        Click(o.gameObject, o.TriggerNSFW);
        Engine.Step();
        // After the switch, the label, the material texture and the badge sprite must all have
        // changed on the following frame.
        Assert.Equal("NSFW (WIP): NO (DONT TRUST ME)", o.nsfwText.text);
        Assert.Same(safe, poster.mainTexture);
        Assert.Same(watcher.safeSprite, watcher.imgToWatch.sprite);
    }

    [Fact]
    public void SwitchUnlockedAtStartupShowsItsUnlockedSide()
    {
        SaveTests.Title();
        var go = new GameObject("Shelf");
        go.SetActive(false);
        var swap = go.AddComponent<SwapByPlayerData>();
        swap.unlockKey = "POSTER_UNLOCKED";
        // With unlockedAtStartup set, the shelf must show the Poster, hide the EmptyWall, and
        // write "true" under the unlock key on its first frame.
        swap.unlockedAtStartup = true;
        swap.enableIt = new[] { Scenes.Child(go, "Poster", false) };
        swap.disableIt = new[] { Scenes.Child(go, "EmptyWall") };
        go.SetActive(true);
        Engine.Step();
        Assert.True(swap.enableIt[0].activeSelf);
        Assert.False(swap.disableIt[0].activeSelf);
        Assert.Equal("true", CurrentSaveData.GetString("POSTER_UNLOCKED", ""));
    }

    /// <summary>The key-binding window as the options hold it: a field template, the press-a-key panel, defaults and exit buttons.</summary>
    static UI_Input InputWindow(MainCore mc)
    {
        // A StringMap is placed in the scene before the window comes on.
        new GameObject("StringMap").AddComponent<StringMap>();
        var go = Scenes.Child(mc.titleScreenBase, "Input", false);
        var ui = go.AddComponent<UI_Input>();
        ui.buttonSet = new Selectable[0];
        // The field template carries a Button, a text and a UI_InputButton that points back at
        // this window. Field looks up the action fields by name.
        ui.inputUIObject = new GameObject("Field", typeof(RectTransform));
        ui.inputUIObject.transform.SetParent(go.transform, false);
        ui.inputUIObject.AddComponent<Button>();
        ui.inputUIObject.AddComponent<TextMeshProUGUI>();
        // The input field set here is the back-reference each field uses to reach the window.
        ui.inputUIObject.AddComponent<UI_InputButton>().input = ui;
        ui.pressAnyKeyText = Scenes.Child(Scenes.Child(go, "PressAnyKey"), "Text").AddComponent<TextMeshProUGUI>();
        ui.defaultsButton = Scenes.Child(go, "Defaults").AddComponent<Button>();
        ui.exitButton = Scenes.Child(go, "Exit").AddComponent<Button>();
        go.SetActive(true);
        return ui;
    }

    /// <summary>
    /// Exactly one field must carry the action's name, or Single throws.
    /// </summary>
    static TextMeshProUGUI Field(UI_Input ui, string action) =>
        ui.GetComponentsInChildren<UI_InputButton>().Single(b => b.name == action).GetComponent<TextMeshProUGUI>();

    /// <summary>Clicks the action's field once the window accepts clicks, then presses the key.</summary>
    static void Rebind(UI_Input ui, string action, KeyCode key)
    {
        // 1.1 seconds is enough time for the window to start accepting clicks.
        Run(1.1f);
        var field = Field(ui, action).GetComponent<Button>();
        // InputButtonClicked is attached as the click handler before the click is invoked.
        field.onClick.AddListener(field.GetComponent<UI_InputButton>().InputButtonClicked);
        field.onClick.Invoke();
        // After the click, the press-a-key panel, which is the parent of the prompt text, must be
        // showing before any key is pressed.
        Assert.True(ui.pressAnyKeyText.transform.parent.gameObject.activeSelf);
        Press(key);
    }

    [Fact]
    public void RebindingSwapsConflictsAndIsSavedAndLoadedBack()
    {
        var mc = SaveTests.Title();
        var ui = InputWindow(mc);
        // Each label reads the action name in capitals followed by its bindings, each binding
        // ending with ", ".
        Assert.Equal("JUMP: SPACE, ACTION4, ", Field(ui, "Jump").text);

        Rebind(ui, "Jump", KeyCode.J);
        Assert.False(ui.pressAnyKeyText.transform.parent.gameObject.activeSelf);
        Assert.Equal("JUMP: J, ACTION4, ", Field(ui, "Jump").text);
        // D was bound to the right stick direction. Binding it to the left one swaps the keys: the
        // left gets D and the right gets A, the left's old key.
        Rebind(ui, "LeftStickXLeft", KeyCode.D);
        Assert.Equal("LEFTSTICKXLEFT: D, LEFTSTICKLEFT, ", Field(ui, "LeftStickXLeft").text);
        Assert.Equal("LEFTSTICKXRIGHT: A, LEFTSTICKRIGHT, ", Field(ui, "LeftStickXRight").text);
        // Holding J for one frame must register as a jump, which shows the new binding reaches the
        // player's input.
        Input.SetKey(KeyCode.J, true);
        Engine.Step();
        Assert.True(PlayerSystem.player.JumpWasPressed());
        Input.SetKey(KeyCode.J, false);
        ui.gameObject.SetActive(false);
        Run(0.1f);

        // The in-memory prefs are emptied and the bindings reset to defaults. The labels checked
        // after returning to the title can then only come from the saved file.
        pan.PlayerPrefs.data = new pan.PrefsList();
        PlayerSystem.player.ResetToDefaults();
        SaveTests.BackToTitle();
        ui.gameObject.SetActive(true);
        Engine.Step();
        Assert.Equal("JUMP: J, ACTION4, ", Field(ui, "Jump").text);
        Assert.Equal("LEFTSTICKXRIGHT: A, LEFTSTICKRIGHT, ", Field(ui, "LeftStickXRight").text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EscapeCancelsListeningAndDefaultsUndoRebinding()
    {
        var ui = InputWindow(SaveTests.Title());
        Rebind(ui, "Kick", KeyCode.K);
        // Pressing Escape in place of a key cancels listening and keeps the K bound a moment
        // earlier.
        Rebind(ui, "Kick", KeyCode.Escape);
        Assert.False(ui.pressAnyKeyText.transform.parent.gameObject.activeSelf);
        Assert.Equal("KICK: K, RIGHTSTICKBUTTON, ", Field(ui, "Kick").text);

        // Restoring defaults undoes the rebinding, so Kick returns to Q.
        Click(ui.gameObject, ui.ResetToDefaults);
        Engine.Step();
        Assert.Equal("KICK: Q, RIGHTSTICKBUTTON, ", Field(ui, "Kick").text);
    }

    [Fact]
    public void TextTableGivesLinesSequencesAndTheChosenLanguage()
    {
        int changes = 0;
        // The handler counts language changes. Two are expected once SetLanguage and
        // jumpToNextLanguage have both run.
        StringMap.onLanguageChanged += () => changes++;
        var map = Make<StringMap>();
        Assert.Equal("Press a key for", StringMap.getText("ID_HUD_PRESS_A_KEY_MOUSE_I"));
        // An unknown key comes back unchanged as its own text.
        Assert.Equal("NO_SUCH_KEY", StringMap.getText("NO_SUCH_KEY"));
        Assert.Equal(3, StringMap.GetTextSequenceLength("CHAPTER4_C0_1"));
        // Index 2 is the third line of the three-line sequence. Its mood is PLAYER.
        Assert.Equal("Then let's open it.", StringMap.GetIndexedText("CHAPTER4_C0_1", 2, out string mood));
        Assert.Equal("PLAYER", mood);
        string line = StringMap.GetRandomText("CHAPTER4_C0_1", out mood);
        // A random pick must return a line together with the mood that belongs to it.
        Assert.Contains(line + "|" + mood, new[] { "The database is behind this terminal.|LIZA", "Then let's open it.|PLAYER", "Stand back.|LIZA" });

        StringMap.SetLanguage(SystemLanguage.German);
        // Starting from German, jumping to the next language lands on French.
        map.jumpToNextLanguage(true);
        Assert.Equal(Language.French, StringMap.GetLanguage());
        Assert.Equal(2, changes);
    }

    [Theory]
    [InlineData(SystemLanguage.Portuguese, "PT-BR")]
    [InlineData(SystemLanguage.Chinese, "ZH-CN")]
    [InlineData(SystemLanguage.French, "F")]
    [InlineData(SystemLanguage.Unknown, "EN-US")]
    public void EachLanguageReadsItsOwnColumn(SystemLanguage system, string code)
    {
        // Each language's column maps ID to that language's own locale code. The text returned
        // therefore names the column that was read: Unknown gives EN-US.
        var row = string.Join(",", LanguageExtension.languages.Select(l => "\"" + l.LocaleCode() + "\":\"" + l.LocaleCode() + "\""));
        Engine.RegisterResource("Textdata", new TextAsset("{\"Sheet\":[{\"key\":\"ID\"," + row + "}]}"));
        Make<StringMap>();
        StringMap.SetLanguage(system);
        Assert.Equal(code, StringMap.getText("ID"));
        // The returned code must convert back to the language StringMap reports.
        Assert.Equal(StringMap.GetLanguage(), LanguageExtension.LocaleCodeLanguage(code));
    }

    /// <summary>Receives the pause list's commands, as a component beside the menu would.</summary>
    class MenuCommands : MonoBehaviour
    {
        /// <summary>
        /// Resume is private, so it is reached only by the command name given in the menu data. The
        /// list records each call.
        /// </summary>
        public System.Collections.Generic.List<string> calls = new System.Collections.Generic.List<string>();
        void Resume() => calls.Add("Resume");
    }

    /// <summary>
    /// Each entry carries its submenu in goTo. An entry with no sub items leads to an empty menu.
    /// </summary>
    static MenuElement Entry(string title, string command = "", params MenuElement[] sub) =>
        new MenuElement { title = title, goCommand = command, goTo = new MenuData { menuItem = sub.ToList() } };

    [Fact]
    public void PauseListHighlightsWithArrowsAndCommitsWithE()
    {
        var canvas = new GameObject("Canvas");
        var template = new GameObject("Entry", typeof(RectTransform));
        template.transform.SetParent(canvas.transform, false);
        template.AddComponent<Text>();
        template.SetActive(false);
        var go = new GameObject("PauseMenu");
        go.SetActive(false);
        var menu = go.AddComponent<MainMenu>();
        var commands = go.AddComponent<MenuCommands>();
        menu.menuTextRef = template.GetComponent<Text>();
        // The root holds RESUME, OPTIONS (containing BACK) and QUIT. Only the root's goTo is kept
        // as the menu data.
        menu.mainMenuData = Entry("", "", Entry("RESUME", "Resume"), Entry("OPTIONS", "", Entry("BACK")), Entry("QUIT")).goTo;
        go.SetActive(true);
        Text[] Shown() => canvas.GetComponentsInChildren<Text>();
        // The highlighted entry is the one Text coloured red. Single fails if none or several are
        // red.
        string Red() => Shown().Single(t => t.color == Color.red).text;

        // Escape opens the list and stops time. The first entry, RESUME, starts highlighted.
        Press(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new[] { "RESUME", "OPTIONS", "QUIT" }, Shown().Select(t => t.text));
        Assert.Equal("RESUME", Red());
        // Pressing up from the first entry wraps around to the last one, QUIT.
        Press(KeyCode.UpArrow);
        Assert.Equal("QUIT", Red());
        // Two presses down go from QUIT to RESUME and then to OPTIONS.
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        Assert.Equal("OPTIONS", Red());
        // Pressing E on OPTIONS replaces the list with its single BACK entry.
        Press(KeyCode.E);
        Assert.Equal("BACK", Shown().Single().text);

        // Escape closes the menu from within the submenu. Time runs again and no entries remain.
        Press(KeyCode.Escape);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Shown());
        // Reopening starts on RESUME again, so E there must call Resume exactly once.
        Press(KeyCode.Escape);
        Press(KeyCode.E);
        Assert.Equal(new[] { "Resume" }, commands.calls);
    }

    /// <summary>
    /// The BaseButton holds the window to open next and an optional function name. OnClick is wired
    /// as the button's listener.
    /// </summary>
    static Button WindowButton(GameObject window, string name, GameObject next, string function = "")
    {
        var go = Scenes.Child(window, name);
        var button = go.AddComponent<Button>();
        var bb = go.AddComponent<BaseButton>();
        bb.nextWindow = next;
        bb.functionNameToCall = function;
        button.onClick.AddListener(bb.OnClick);
        return button;
    }

    [Fact]
    public void PauseWindowButtonsMoveControlBetweenWindowsAndResume()
    {
        var mc = SaveTests.Title();
        // The SoundManager gets a confirm clip, so the test can check it was the last one-shot
        // played.
        var sound = new GameObject("Sound", typeof(AudioSource)).AddComponent<SoundManager>();
        sound.menuConfirm = new AudioClip();
        var optionsWindow = Scenes.Child(mc.gameObject, "OptionsWindow", false);
        optionsWindow.AddComponent<BaseWindowUI>().buttonSet = new Selectable[0];
        var back = WindowButton(optionsWindow, "Back", mc.screenPauseOn);
        mc.screenPauseOn.AddComponent<BaseWindowUI>().buttonSet = new Selectable[0];
        // Resume targets MainCore's own object and calls UnpauseGame on it.
        var resume = WindowButton(mc.screenPauseOn, "Resume", mc.gameObject, "UnpauseGame");
        var options = WindowButton(mc.screenPauseOn, "Options", optionsWindow);
        GameObject Selected() => UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;

        // Opening the pause screen must stop time and select Resume, the first button made in it.
        MainCore.SwapPause();
        Engine.Step();
        Assert.Equal(0f, Time.timeScale);
        Assert.Same(resume.gameObject, Selected());

        // Options hides the pause screen, selects Back in the options window, and plays the
        // confirm sound.
        options.onClick.Invoke();
        Engine.Step();
        Assert.False(mc.screenPauseOn.activeSelf);
        Assert.Same(back.gameObject, Selected());
        Assert.Same(sound.menuConfirm, sound.audioSource.playedOneShots.Last());
        back.onClick.Invoke();
        Engine.Step();
        Assert.False(optionsWindow.activeSelf);
        Assert.Same(resume.gameObject, Selected());

        // Resume hides the pause screen and sets the time scale back to 1.
        resume.onClick.Invoke();
        Engine.Step();
        Assert.False(mc.screenPauseOn.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ConsoleTogglesWithQuoteAndSendsTypedCommands()
    {
        var mc = SaveTests.Title();
        var console = new GameObject("Console").AddComponent<pan.Console>();
        var panel = Scenes.Child(console.gameObject, "Panel", false);
        console.consoleText = Scenes.Child(panel, "Text").AddComponent<Text>();
        console.inputField = Scenes.Child(panel, "Input").AddComponent<InputField>();
        console.objectToSendMessageTo = mc.gameObject;
        // Type fills the input and commits it through a fresh button click.
        void Type(string line) { console.inputField.text = line; Click(panel, console.CommitCommand); }

        // The quote key opens the panel and selects the input field.
        Press(KeyCode.Quote);
        Assert.True(panel.activeSelf);
        Assert.Same(console.inputField.gameObject, UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
        // PauseGame is sent to MainCore's object, which shows the pause screen, and the input is
        // cleared afterwards.
        Type("PauseGame");
        Assert.True(mc.screenPauseOn.activeSelf);
        Assert.Equal("", console.inputField.text);
        // With no receiver set, committing only writes the no-object line to the console text.
        console.objectToSendMessageTo = null;
        Type("PauseGame");
        Assert.Equal("\nNo object to send message to...", console.consoleText.text);

        console.objectToSendMessageTo = mc.gameObject;
        Press(KeyCode.Quote);
        Assert.False(panel.activeSelf);
        // While the panel is closed, committing leaves the typed text in place.
        Type("LoadScene _Quarantine");
        Assert.Equal("LoadScene _Quarantine", console.inputField.text);
        // Reopening the panel and committing sends the LoadScene line. The test then waits until
        // the active scene is Quarantine.
        Press(KeyCode.Quote);
        Click(panel, console.CommitCommand);
        SaveTests.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == Scenes.Quarantine);
    }
}
