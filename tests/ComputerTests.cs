// Jobs 30-32: the home computer, its messenger and its registry, built as the house scene holds them.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Builds the house computer, its messenger, its registries and the player and HUD around them from
/// plain GameObjects, then drives them with simulated key presses and time steps. The internal
/// static helpers can also be called from other test classes in the same assembly.
/// </summary>
public class ComputerTests : GameTest
{
    /// <summary>A UI object (with a RectTransform) under the given parent.</summary>
    internal static GameObject Ui(string name, GameObject parent, bool active = true)
    {
        // The RectTransform is added at construction, so any Text, Button or Image added later
        // sits on a UI transform. Passing false to SetParent keeps the local position instead of
        // the world position.
        var g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent.transform, false);
        // Passing active false lets templates and hidden windows be built without becoming
        // visible. Components on an inactive object do not wake until the object is switched on.
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// The label is always a child named "Text". Later code reaches it through GetChild(0) or
    /// GetComponentInChildren&lt;Text&gt;.
    /// </summary>
    internal static Text Label(GameObject parent) => Ui("Text", parent).AddComponent<Text>();

    /// <summary>The in-game core: MainCore with its EventSystem and input module, PlayerSystem, StringMap and the HUD parts the computer and shops touch.</summary>
    internal static void BuildCore()
    {
        Scenes.BuildCore(false);
        Make<StringMap>();
        Make<LayerData>();

        var hud = new GameObject("HUD");
        // The HUD stays inactive while its fields are filled and is switched on at the end. Its
        // components therefore wake with every reference already in place.
        hud.SetActive(false);
        var ph = hud.AddComponent<PlayerHUD>();
        ph.savingGameMessage = Scenes.Child(hud, "Saving", false);
        ph.screenCursor = Ui("Cursor", hud).AddComponent<ScreenHudCursor>();
        // The HUD gets one cursor hair with an Image. The first test checks that hairs[0] hides
        // while the computer is in use and shows again after leaving.
        ph.screenCursor.hairs = new[] { Ui("Hair", ph.screenCursor.gameObject).GetComponent<RectTransform>() };
        ph.screenCursor.hairs[0].gameObject.AddComponent<Image>();
        // The money counter gets two labels, one for moneyText and one for extraText, each a
        // separate "Text" child.
        var money = Ui("Money", hud).AddComponent<MoneyCounter>();
        money.moneyText = Label(money.gameObject);
        money.extraText = Label(money.gameObject);
        hud.SetActive(true);
    }

    /// <summary>The player as its prefab holds it, with the parts its Start and Update reach.</summary>
    internal static ActorPlayerStub BuildPlayer()
    {
        var p = new GameObject("Player");
        // The player is built inactive for the same reason as the HUD. It is switched on only
        // after its actor, controller and MainPlayer parts are all present.
        p.SetActive(false);
        p.AddComponent<Rigidbody>();
        p.AddComponent<CharacterController>();
        var body = Scenes.Child(p, "Body");
        body.AddComponent<Animator>();
        body.AddComponent<SoundHelperForBipeds>();
        // The AimIK solver is pointed at the Body transform, so the solver has a transform to work
        // on when the player starts.
        body.AddComponent<RootMotion.FinalIK.AimIK>().solver.transform = body.transform;
        body.AddComponent<RootMotion.FinalIK.LookAtIK>();
        var ik = body.AddComponent<IK_BipedHelper>();
        // The ragdoll list is an empty array rather than null, so the player has no ragdoll
        // colliders.
        ik.ragdollParts = new Collider[0];
        ik.neckTransform = body.transform;
        var actor = p.AddComponent<ActorPlayerStub>();
        actor.isMainPlayer = true;
        actor.ikBipedHelper = ik;
        // A second Animator is added on the root, and actor.animator refers to this root one, not
        // the one on Body.
        actor.animator = p.AddComponent<Animator>();
        actor.aniPackStandard = ScriptableObject.CreateInstance<AniPacker>();
        actor.aimHandle = Scenes.Child(p, "AimHandle").transform;
        actor.aimTarget = Scenes.Child(p, "AimTarget").transform;
        var control = p.AddComponent<Controller_Player>();
        // The controller's collider list holds exactly one capsule on the player root.
        control.cc = new[] { p.AddComponent<CapsuleCollider>() };
        control.camera = Scenes.Child(p, "PlayerCamera").AddComponent<Camera>();
        p.AddComponent<MainPlayer>();
        p.SetActive(true);
        return actor;
    }

    internal static HouseMasterSystem BuildHouse(params ChatData[] chats)
    {
        // The house is wired while inactive, with empty equipment and enemy lists and an inactive
        // AfterInit child. Calling BuildHouse() with no chats gives an empty params array.
        var g = new GameObject("HouseMaster");
        g.SetActive(false);
        var house = g.AddComponent<HouseMasterSystem>();
        house.allChatData = chats;
        house.equipmentList = new Actor[0];
        house.enemyList = new Actor[0];
        house.activateAfterInit = Scenes.Child(g, "AfterInit", false);
        g.SetActive(true);
        return house;
    }

    /// <summary>The computer, left inactive so that tabs and shop contents can be added; Power switches it on.</summary>
    internal static ZL_OS NewComputer()
    {
        var root = new GameObject("Computer");
        // The computer root stays inactive so that tests can add tabs and registry data first.
        // Power switches it on later.
        root.SetActive(false);
        // The View holds the InteractableSystem, and its camera starts inactive.
        var view = Scenes.Child(root, "View").AddComponent<InteractableSystem>();
        view.camera = Scenes.Child(view.gameObject, "ComputerCamera", false).AddComponent<Camera>();
        var osGo = Ui("OS", root);
        var os = osGo.AddComponent<ZL_OS>();
        // The shop shares the OS object. Its contentMain is the parent of the desktop and of every
        // window, because AddTab places windows under mainScreen's parent.
        var shop = osGo.AddComponent<NewShopSystem>();
        shop.saleBankMom = Scenes.Child(root, "SaleBank").transform;
        shop.adThumbRefs = new GameObject[0];
        shop.contentMain = Ui("Content", osGo).GetComponent<RectTransform>();
        // The system and the OS refer to each other, so a trigger on the system reaches the OS and
        // the OS can reach back to its system.
        view.interactableComponent = os;
        os.interactableSystem = view;
        os.addressText = Label(osGo);
        os.newMessageWarning = Ui("NewMessageWarning", osGo, false);
        // The tab list starts empty, and each AddTab call appends one window to it.
        os.tabs = new GameObject[0];
        var desktop = Ui("Desktop", shop.contentMain.gameObject, false).AddComponent<ZL_Desktop>();
        desktop.currentOS = os;
        os.mainScreen = desktop.gameObject;
        // The Chair carries the trigger that starts the View. Power finds this trigger again
        // through GetComponentInChildren.
        Scenes.Child(root, "Chair").AddComponent<InteractableSystemTrigger>().systemToTrigger = view;
        return os;
    }

    /// <summary>Adds a window and a desktop button whose click opens it (GoToTab), as the computer's scene wires them.</summary>
    internal static T AddTab<T>(ZL_OS os, string name) where T : InteractableComponent
    {
        // Each window is an inactive sibling of the desktop under Content. Its backTab is the
        // desktop.
        var tab = Ui(name, os.mainScreen.transform.parent.gameObject, false).AddComponent<T>();
        tab.currentOS = os;
        tab.backTab = os.mainScreen;
        // The index is read before the append, so it is the new window's position in tabs. For
        // example, the first AddTab gets 0 and the second gets 1, which is why GoToTab(1) opens
        // Weapons in the registry test. The lambda captures this local, not a later Length.
        int index = os.tabs.Length;
        os.tabs = os.tabs.Append(tab.gameObject).ToArray();
        // The button is named name + "Button". AddRegistry later finds it by that name with Find,
        // for example "BestiaryButton".
        AddDesktopButton(os, name + "Button", () => os.GoToTab(index));
        return tab;
    }

    internal static Button AddDesktopButton(ZL_OS os, string name, UnityEngine.Events.UnityAction click)
    {
        // Buttons are added under the desktop in call order. Each gets a label showing its own
        // name and is registered with the desktop's button set.
        var button = Ui(name, os.mainScreen).AddComponent<Button>();
        Label(button.gameObject).text = name;
        button.onClick.AddListener(click);
        os.mainScreen.GetComponent<ZL_Desktop>().AddButtonToSet(button.gameObject);
        return button;
    }

    internal static InteractableSystemTrigger Power(ZL_OS os)
    {
        // Switching on the root wakes every part built inactive beneath it. The trigger on the
        // Chair is then returned for the test to press.
        os.transform.parent.gameObject.SetActive(true);
        return os.transform.parent.GetComponentInChildren<InteractableSystemTrigger>();
    }

    static ChatData Chat(string id, params string[] lines)
    {
        var chat = ScriptableObject.CreateInstance<ChatData>();
        chat.ID = id;
        chat.title = id;
        // Each given line becomes one message with the Zanardi icon, kept in the order given. The
        // ID and the title are both the given id.
        foreach (var line in lines) chat.messages.Add(new MessageData { message = line, chatIcon = MessageData.ChatIcon.Zanardi });
        return chat;
    }

    /// <summary>Waits out the second in which a freshly opened window ignores input, then presses the key.</summary>
    static void PressInWindow(KeyCode key)
    {
        // Running 1.1 seconds covers the one second of ignored input, with a tenth to spare.
        Run(1.1f);
        Press(key);
    }

    [Fact]
    public void TheComputerOpensItsDesktopMovesBetweenTabsAndClosesOnJump()
    {
        BuildCore();
        var player = BuildPlayer();
        var firstHello = Chat("FirstHello", "Welcome home.");
        BuildHouse(firstHello);
        var cog = new GameObject("Cog").AddComponent<Cog_FirstHello>();
        cog.loreForFirstAccess = firstHello;
        var os = NewComputer();
        // The Messages button does nothing on click. It is added first, so it precedes
        // SettingsButton in the desktop set.
        var messagesButton = AddDesktopButton(os, "Messages", () => { });
        var messagesLabel = messagesButton.transform.GetChild(0).GetComponent<Text>();
        messagesButton.gameObject.AddComponent<DesktopButton_Messages>().text = messagesLabel;
        var settings = AddTab<ZL_Desktop>(os, "Settings");
        var trigger = Power(os);
        // After 0.6 seconds the unread FirstHello chat has raised the new-message warning.
        Run(0.6f);
        Assert.True(os.newMessageWarning.activeSelf);
        var hair = PlayerHUD.instance.screenCursor.hairs[0].gameObject;

        // Pressing the chair trigger hides the player and the cursor hair, unlocks the cursor and
        // shows the desktop.
        trigger.PressIt();
        Engine.Step();
        Assert.False(player.gameObject.activeSelf);
        Assert.False(hair.activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Equal("Desktop", os.addressText.text);
        Assert.Equal("1 new message!", messagesLabel.text);

        // Pressing S and then Return moves the selection from Messages to Settings and opens it,
        // replacing the desktop.
        PressInWindow(KeyCode.S);
        PressInWindow(KeyCode.Return);
        Assert.Equal("Settings", os.addressText.text);
        Assert.True(settings.gameObject.activeSelf);
        Assert.False(os.mainScreen.activeSelf);

        // Tab returns from Settings to the desktop.
        PressInWindow(KeyCode.Tab);
        Assert.Equal("Desktop", os.addressText.text);
        Assert.False(settings.gameObject.activeSelf);

        // Space leaves the computer. After 0.6 seconds the player, the hair and the cursor lock
        // are restored, and FirstHello counts as added.
        Press(KeyCode.Space);
        Run(0.6f);
        Assert.True(player.gameObject.activeSelf);
        Assert.True(hair.activeSelf);
        Assert.False(os.newMessageWarning.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.True(HouseMasterSystem.ChatIsAddedAlready(firstHello));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>The messenger: a browser tab listing the threads from a hidden row template, and the chat window it opens;
    /// the computer is then powered on and the messenger opened from its desktop.</summary>
    static ZL_Messager_Browser OpenMessenger(ZL_OS os)
    {
        var browser = AddTab<ZL_Messager_Browser>(os, "Messages");
        // The row template stays hidden. The browser copies it for each unlocked thread through
        // messageThumbRef.
        var row = Ui("Row", browser.gameObject, false);
        row.AddComponent<Button>();
        row.AddComponent<Text>();
        browser.messageThumbRef = row.GetComponent<RectTransform>();

        // The chat window is another sibling under Content, but it is not in tabs. The browser
        // reaches it through chatWindow, and it goes back to the browser.
        var chat = Ui("Chat", os.mainScreen.transform.parent.gameObject, false).AddComponent<ZL_Messager_Chat>();
        chat.currentOS = os;
        chat.tabToGoBack = browser;
        chat.title = Label(chat.gameObject);
        chat.scrollRect = chat.gameObject.AddComponent<ScrollRect>();
        chat.contentRect = Ui("Content", chat.gameObject).GetComponent<RectTransform>();
        // cRect and contentRect are the same RectTransform.
        chat.cRect = chat.contentRect;
        // The bubble, with its text and face icon, is the template given as merdaRef for each
        // message shown.
        var bubble = Ui("Bubble", chat.contentRect.gameObject).AddComponent<ZL_ChatMessage>();
        bubble.text = Label(bubble.gameObject);
        bubble.icon = Ui("Face", bubble.gameObject).AddComponent<Image>();
        bubble.faceIconsMap = new Sprite[0];
        chat.merdaRef = bubble.gameObject;
        browser.chatWindow = chat;
        var trigger = Power(os);
        Engine.Step();

        trigger.PressIt();
        // The Messages button is the only desktop button here, so Return opens the browser.
        PressInWindow(KeyCode.Return);
        Assert.Equal("Messages", os.addressText.text);
        return browser;
    }

    [Fact]
    public void AnUnlockedChatPlaysItsMessagesAndCancelSavesHowFarItWasRead()
    {
        BuildCore();
        BuildPlayer();
        var intro = Chat("Intro", "Hi there.", "See you.");
        // Saving a Vector3 under the chat's prefixed key unlocks Intro. Locked has no such key, so
        // it is not listed.
        string key = Tagmap.CHAT_PREFIX + "Intro";
        CurrentSaveData.AddVector3(key, Vector3.zero);
        BuildHouse(intro, Chat("Locked", "Not yet."));
        var os = NewComputer();
        var browser = OpenMessenger(os);
        // An unread thread is labelled with the "(new) " prefix.
        Assert.Equal(new[] { "(new) Intro" }, browser.currentButtons.Select(b => b.GetComponentInChildren<Text>().text));

        PressInWindow(KeyCode.Return);
        var chat = browser.chatWindow;
        Assert.Equal("Chat", os.addressText.text);
        Assert.Equal("Intro", chat.title.text);
        // Three seconds are enough for both messages to appear, in order.
        Run(3f);
        Assert.Equal(new[] { "Hi there.", "See you." }, chat.chatList.Select(m => m.text.text));

        // Cancelling with Tab sets the key's y to 1 after the two messages. It also returns to the
        // browser, where the row has lost its "(new)" prefix.
        Press(KeyCode.Tab);
        Assert.Equal(1f, CurrentSaveData.GetVector3(key).y);
        Assert.Equal("Messages", os.addressText.text);
        Assert.Equal(new[] { "Intro" }, browser.currentButtons.Select(b => b.GetComponentInChildren<Text>().text));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AMessengerWithNoUnlockedThreadsIgnoresConfirm()
    {
        BuildCore();
        BuildPlayer();
        BuildHouse(Chat("Locked", "Not yet."));
        var os = NewComputer();
        var browser = OpenMessenger(os);
        Assert.Empty(browser.currentButtons);
        PressInWindow(KeyCode.Return);
        Assert.Equal("Messages", os.addressText.text);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>A registry window: rows cloned from a hidden template into a scroll view's content, beside the data panel and preview spawner.</summary>
    static T AddRegistry<T>(ZL_OS os, string name) where T : ZL_RegistryBrowser
    {
        var registry = AddTab<T>(os, name);
        // The Back button and the hidden row template share the scroll content, with the row
        // cloned through messageThumbRef.
        var content = Ui("Content", Ui("Viewport", Ui("ScrollView", registry.gameObject)));
        registry.backButton = Ui("Back", content);
        registry.backButton.AddComponent<Button>();
        var row = Ui("Row", content, false);
        row.AddComponent<Button>();
        row.AddComponent<Text>();
        registry.messageThumbRef = row.GetComponent<RectTransform>();
        registry.objSpawner = Scenes.Child(registry.gameObject, "Spawner");
        registry.camera = Scenes.Child(registry.gameObject, "PreviewCamera", false).AddComponent<Camera>();
        registry.dataTitle = Label(registry.gameObject);
        registry.dataExtra = Label(registry.gameObject);
        registry.dataDescription = Label(registry.gameObject);
        registry.dataThumb = Ui("Thumb", registry.gameObject).AddComponent<Image>();
        // The RegistryButton sits on the desktop button that AddTab made. Its label is expected to
        // read "name count/total".
        var button = os.mainScreen.transform.Find(name + "Button").gameObject.AddComponent<RegistryButton>();
        button.registry = registry;
        return registry;
    }

    /// <summary>
    /// Each prefab has 10 health, an Actor and a Controller.
    /// </summary>
    static GameObject EnemyPrefab(string name) => Engine.CreateAsset(name, g =>
    {
        g.AddComponent<Rigidbody>();
        g.AddComponent<Actor>().health = 10;
        g.AddComponent<Controller>();
    });

    [Fact]
    public void TheRegistriesCountKillsAndEquipsAndShowAKilledEnemy()
    {
        BuildCore();
        BuildPlayer();
        MainCore.instance.SetDamageNumbersEnabled(false);
        var house = BuildHouse();
        var pistol = new GameObject("Pistol").AddComponent<Actor>();
        house.equipmentList = new[] { pistol, new GameObject("Shotgun").AddComponent<Actor>() };
        // Pistol is stored as equipped (3), and Shotgun is not. As a result, Weapons shows "1/2",
        // and its rows read Pistol then UNKNOWN.
        CurrentSaveData.AddInt(PickupBase.GetEquippedKeyData("Pistol"), 3);
        var rat = EnemyPrefab("Rat (Sewer)");
        var os = NewComputer();
        var bestiary = AddRegistry<ZL_RegistryBrowser>(os, "Bestiary");
        bestiary.registry = new[] { new RegistryData { reference = rat, description = "Lives below." }, new RegistryData { reference = EnemyPrefab("Bat") } };
        var weapons = AddRegistry<ZL_Registry_Weapons>(os, "Weapons");
        var trigger = Power(os);

        // The 50 damage exceeds the rat's 10 health. This records one casualty for "Rat (Sewer)",
        // while Bat stays unseen.
        Object.Instantiate(rat).GetComponent<Actor>().ApplyDamage(50, Vector3.zero, null);
        Engine.Step();
        trigger.PressIt();
        Run(1.1f);
        Assert.Equal(new[] { "BestiaryButton 1/2", "WeaponsButton 1/2" }, os.mainScreen.GetComponentsInChildren<RegistryButton>().Select(b => b.GetComponentInChildren<Text>().text));

        Press(KeyCode.Return);
        Assert.Equal("Bestiary", os.addressText.text);
        // Skip(1) leaves out the first entry of currentButtons. Known rows drop the bracketed
        // suffix ("Rat"), and unseen ones read UNKNOWN.
        Assert.Equal(new[] { "Rat", "UNKNOWN" }, bestiary.currentButtons.Skip(1).Select(b => b.GetComponent<Text>().text));
        bestiary.ShowSelectedButtonData(bestiary.currentButtons[1]);
        Assert.Equal("Rat (Sewer)", bestiary.dataTitle.text);
        Assert.Equal("Base Health: 10\nCasualties: 1", bestiary.dataExtra.text);
        // Showing the Rat entry spawns one preview under the spawner.
        Assert.Equal(1, bestiary.objSpawner.transform.childCount);

        os.GoToTab(1);
        Assert.Equal(new[] { "Pistol", "UNKNOWN" }, weapons.currentButtons.Skip(1).Select(b => b.GetComponent<Text>().text));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void APcBotScreenMovesToAShorterFaceLoopWhenItsHealthDrops()
    {
        var g = new GameObject("PcBot");
        var actor = g.AddComponent<Actor>();
        var screen = g.AddComponent<PcBotScreen>();
        screen.actor = actor;
        screen.renderer = g.AddComponent<SpriteRenderer>();
        // Each sprite is named "n-i", for example faces(4) gives 4-0 to 4-3, so the asserts can
        // tell which loop is playing.
        System.Func<int, Sprite[]> faces = n => Enumerable.Range(0, n).Select(i => new Sprite { name = n + "-" + i }).ToArray();
        screen.standardFaces1 = faces(4);
        screen.standardFaces2 = faces(2);
        screen.damageFaces1 = screen.damageFaces2 = screen.damageFaces3 = faces(1);
        Run(1.2f);
        // After 1.2 seconds the four-frame loop stands on its last frame, 4-3.
        Assert.Equal("4-3", screen.renderer.sprite.name);

        actor.health = 50;
        // With health at 50, SetDamaged switches to the two-frame loop, whose names start with
        // "2-".
        screen.SetDamaged();
        Run(0.3f);
        Assert.StartsWith("2-", screen.renderer.sprite.name);
        Assert.Empty(Engine.Exceptions);
    }
}
