// The boot, title and first campaign scenes, built in code with the components and fields the engine's scene files would hold.
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class Scenes
{
    public const string Boot = "_Boot", MainMenu = "_MainMenu", Quarantine = "_Quarantine";

    /// <summary>Registers the scenes so that SceneManager can load them by name.</summary>
    public static void RegisterAll()
    {
        Engine.RegisterScene(Boot, BuildBoot);
        Engine.RegisterScene(MainMenu, BuildMainMenu);
        Engine.RegisterScene(Quarantine, BuildQuarantine);
    }

    public static GameObject Child(GameObject parent, string name, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent.transform, false);
        g.SetActive(active);
        return g;
    }

    public static void BuildBoot()
    {
        var boot = new GameObject("Preload");
        boot.SetActive(false);
        var preload = boot.AddComponent<PreloadScene>();
        preload.sceneNameToLoad = MainMenu;
        preload.percentLoaded = Child(boot, "Percent").AddComponent<Text>();
        boot.SetActive(true);
    }

    public static void BuildMainMenu() => BuildCore(true);

    /// <summary>MainCore with its screens and UI input module, the platform manager and the player system, as the title and level scenes hold them.</summary>
    public static MainCore BuildCore(bool onMainMenu)
    {
        var core = new GameObject("MainCore");
        core.SetActive(false);
        var mc = core.AddComponent<MainCore>();
        mc.isOnMainMenu = onMainMenu;
        mc.audioMixer = new AudioMixer { name = "Master" };
        mc.screenLoading = Child(core, "ScreenLoading", false);
        mc.screenPauseOn = Child(core, "ScreenPause", false);
        mc.titleScreenBase = Child(core, "TitleScreenBase");
        mc.titleScreenMenu = Child(mc.titleScreenBase, "TitleScreenMenu", false);
        mc.difficultySelectScreen = Child(mc.titleScreenBase, "DifficultySelect", false);
        mc.loadingScreen = Child(core, "LoadingScreen", false);
        mc.loadingText = Child(mc.loadingScreen, "LoadingText").AddComponent<TextMeshProUGUI>();
        var events = Child(core, "EventSystem");
        events.AddComponent<UnityEngine.EventSystems.EventSystem>();
        mc.incontrolInputModule = events.AddComponent<InControl.InControlInputModule>();
        core.SetActive(true);

        new GameObject("PlatformManager").AddComponent<pan.PlatformManager>().statsData = new pan.StatData[0];
        new GameObject("PlayerSystem").AddComponent<PlayerSystem>();
        return mc;
    }

    public static void BuildQuarantine()
    {
        new GameObject("Quarantine");
    }
}
