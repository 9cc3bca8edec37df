/*
 * A persistent singleton that owns settings, pause and time scale, save-file discovery, new-game
 * setup and scene loading. A second copy in a later scene passes its isOnMainMenu flag to the
 * existing instance and destroys itself. On the title screen, loading starts in
 * InitTitleScreenProcedures. Update then polls until file operations finish, and InitMainMenu
 * reads the saves and preferences and shows the menu. Setters write through SavePlayerPrefs. Each
 * frame, Update derives Time.timeScale from the pause flags, debug slow motion and a hit-stop
 * value that recovers toward 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Audio;
using InControl;

public class MainCore : MonoBehaviour {

    public static MainCore instance;

    /// <summary>
    /// Its name is the scene loaded when LoadScene gets null or an empty name.
    /// </summary>
    public Object _FirstPlayableScene;

    public GameObject screenLoading;
    public GameObject screenPauseOn;
    public GameObject titleScreenMenu;
    public GameObject difficultySelectScreen;
    public GameObject titleScreenBase;
    public GameObject loadingScreen;
    public TextMeshProUGUI loadingText;
    public InControlInputModule incontrolInputModule;

    public bool lockMouse = true;

    public bool isOnMainMenu = false;

    /// <summary>
    /// The cursor is locked only while both flags are true. Menus clear the first flag, and
    /// SetMouseLockForGameplay sets the second.
    /// </summary>
    bool mouseLockForMenu = false;
    bool mouseLockForInGame = true;

    public AudioMixer audioMixer;

    public bool debugCheatMode;

    public Rating rating = Rating.Mature;

    public enum Rating
    {
        Everyone,
        Teen,
        Mature
    }

    //general config
    float mouseSensivityRatio = 1;
    public float volumeSound = 1;
    public float volumeAmbient = 1;
    public float volumeMusic = 1;
    public float volumeVoice = 1;

    public float weaponEffectsRatio = 1;
    public float screenshakeRatio = 1;

    public int fullscreenMode = 0;

    float fovValue = 90;
    bool useFilters = true;
    bool showDamageNumbers = true;

    public bool thickCrosshair = true;
    public float crosshairAlpha = 0.6f;

    /// <summary>
    /// Filled by InitMainMenu, and GetFreeFilename checks new names against it.
    /// </summary>
    [HideInInspector]
    public List<SaveDataHelper> userSaveFiles = new List<SaveDataHelper>();

    internal static void SetGameSystemPause(bool v)
    {
        // This flag is separate from gamePaused, so a system pause keeps timeScale at 0 and is not
        // undone by SwapPause or UnpauseGame.
        instance.gameSystemPaused = v;
    }

    public static Rating GetRating()
    {
        return instance.rating;
    }

    internal void SetRating(Rating newRating)
    {
        // The rating is only passed on here, and SavePlayerPrefs does not store it.
        instance.rating = newRating;
        SFW_Manager.RatingsChanged(newRating);
    }

    internal void SetFOV(float fovValue)
    {
        // Compares before assigning, so an unchanged value skips SavePlayerPrefs.
        bool saveOn = (instance.fovValue != fovValue);
        instance.fovValue = fovValue;
        if (GameCamera.instance)
        {
            GameCamera.instance.SetFOV(fovValue);
        }
        if (saveOn)
        {
            SavePlayerPrefs();
        }
    }

    internal static float GetCurrentFOV()
    {
        return instance.fovValue;
    }

    // Use this for initialization
    void Awake () {
        currentSetDeltaTime = 1;
        // A second copy hands its isOnMainMenu value to the surviving instance, which reruns the
        // title or in-game setup. The copy then removes itself.
        if (instance != null)
        {
            instance.InitCoreSecondHand(isOnMainMenu);
            Destroy(gameObject);
        } else
        {
            InitGaem();
        }
    }

    // Use this for initialization
    void Start () {
        // For the first instance, InitGaem runs in Awake and the title or in-game setup follows
        // here.
        InitCoreSecondHand(isOnMainMenu);
	}

    public void RefreshAudioMixerVolumes()
    {
        // Converts the linear 0 to 1 slider value to decibels: 1 gives 0 dB, 0.5 about -6 dB and
        // 0.1 gives -20 dB. A value of 0 gives negative infinity.
        audioMixer.SetFloat("volumeAmbient", Mathf.Log10(volumeAmbient) * 20);
        audioMixer.SetFloat("volumeMusic", Mathf.Log10(volumeMusic) * 20);
        audioMixer.SetFloat("volumeSound", Mathf.Log10(volumeSound) * 20);
        audioMixer.SetFloat("volumeVoice", Mathf.Log10(volumeVoice) * 20);
        // Every refresh also saves all preferences, including the refresh InitMainMenu makes right
        // after loading them.
        SavePlayerPrefs();
    }
    public void SetLizaEcho(float echoValue)
    {
        audioMixer.SetFloat("lizaEchoMix", echoValue);
    }

    public void EnableScreenFilters(bool enable)
    {
        if (GameCamera.instance)
        {
            GameCamera.instance.EnableFilters(enable);
        }
        useFilters = enable;
        SavePlayerPrefs();
    }

    internal bool IsDamageNumbersEnabled()
    {
        return showDamageNumbers;
    }

    internal void SetDamageNumbersEnabled(bool show)
    {
        showDamageNumbers = show;
        SavePlayerPrefs();
    }

    internal bool GetFiltersEnabled()
    {
        return useFilters;
    }

    internal void SetMouseRatio(float currMouse)
    {
        bool savePrefs = (mouseSensivityRatio != currMouse);
        mouseSensivityRatio = currMouse;
        if (savePrefs)
        {
            SavePlayerPrefs();
        }
    }

    public static bool AllCheat()
    {
        if (!instance)
        {
            return false;
        }
        return instance.debugCheatMode;
    }

    public void SetMouseLockForGameplay(bool locke)
    {
        mouseLockForInGame = locke;
        UpdateMouseLock();
    }

    public void UpdateMouseLock()
    {
        // For example, pausing clears mouseLockForMenu, so the cursor shows and unlocks whatever
        // the gameplay flag holds.
        bool isLocked = mouseLockForMenu && mouseLockForInGame;
        Cursor.visible = !isLocked;
        if (isLocked)
        {
            Cursor.lockState = CursorLockMode.Locked;
        } else
        {
            Cursor.lockState = CursorLockMode.None;
        }
    }

    void InitGaem()
    {
        instance = this;
        // Keeps this object and its children alive across scene loads.
        DontDestroyOnLoad(this);

        // A save with Difficulty 1 exists before any new-game choice replaces it.
        CreateEmptyPlayerData();
        Physics.autoSyncTransforms = false;

        // The starting pause state follows whether the pause screen was left active in the scene.
        if (screenPauseOn.activeSelf)
        {
            PauseGame();
        } else
        {
            UnpauseGame();
        }
    }

    void InitCoreSecondHand(bool isOnMainMenu)
    {
        this.isOnMainMenu = isOnMainMenu;
        if (isOnMainMenu)
        {
            InitTitleScreenProcedures();
        } else
        {
            InitInGameProcedures();
        }
    }

    void InitTitleScreenProcedures()
    {
        if (lockMouse)
        {
            mouseLockForMenu = false;
            UpdateMouseLock();
        }

        userSaveFiles = new List<SaveDataHelper>();

        // These loads are polled rather than awaited. Setting cState to ST_LOAD_DATA makes Update
        // wait for pan.PlatformManager to go idle before InitMainMenu reads the results.
        pan.PlatformManager.LoadAllSaveDataFiles();
        pan.PlayerPrefs.LoadData();

        cState = ST_LOAD_DATA;
    }

    void InitInGameProcedures()
    {
        if (lockMouse)
        {
            mouseLockForMenu = true;
            UpdateMouseLock();
        }
        titleScreenBase.SetActive(false);
    }

    /// <summary>
    /// cState starts at 0, becomes ST_LOAD_DATA on the title screen and becomes ST_READY once
    /// InitMainMenu has run. In-game setup leaves it unchanged.
    /// </summary>
    const int ST_LOAD_DATA = 1;
    const int ST_READY = 2;
    int cState = 0;

    void InitMainMenu()
    {
        hasContinueData = false;
        if (lockMouse)
        {
            mouseLockForMenu = false;
            UpdateMouseLock();
        }

        userSaveFiles = new List<SaveDataHelper>();

        string[] allFilenames = pan.PlatformManager.GetAllFilenames();
        foreach (string filename in allFilenames)
        {
            // Accepts names that contain .pansav or .fdpsav. For example, a name ending in .fdpsav
            // is listed and PlayerPrefs is not.
            if (((filename != "PlayerPrefs") && (filename.Contains(".pansav"))) ||
                filename.Contains(".fdpsav"))
            {
                SaveDataHelper s = BW_LoadGameScreen.SetSaveFile(pan.PlatformManager.GetLoadFile(filename));
                // The filename is kept both in the save data and on the helper, and
                // GetFreeFilename compares against the helper field.
                s.AddString("filename", filename);
                s.filename = filename;
                userSaveFiles.Add(s);
            }
        }
        hasContinueData = userSaveFiles.Count > 0;
        Debug.Log("num user files " + userSaveFiles.Count);

        mouseSensivityRatio = pan.PlayerPrefs.GetFloat("MouseSensivity", 0.5f);

        PlayerData.SetInputData(pan.PlayerPrefs.GetString("InputBinds", ""));

        volumeSound = pan.PlayerPrefs.GetFloat("VolumeSound", 1);
        volumeAmbient = pan.PlayerPrefs.GetFloat("VolumeAmbient", 1);
        volumeMusic = pan.PlayerPrefs.GetFloat("VolumeMusic", 1);
        volumeVoice = pan.PlayerPrefs.GetFloat("volumeVoice", 1);

        // These defaults reuse the current field values, so inspector settings apply until a
        // preference has been stored.
        weaponEffectsRatio = pan.PlayerPrefs.GetFloat("weaponEffectsRatio", weaponEffectsRatio);
        screenshakeRatio = pan.PlayerPrefs.GetFloat("screenshakeRatio", screenshakeRatio);

        fovValue = pan.PlayerPrefs.GetFloat("FovValue", fovValue);

        fullscreenMode = pan.PlayerPrefs.GetInt("Fullscreen Mode", 0);

        // Booleans are stored as the strings true and false. Only this key is lowercased before
        // comparing, so the others need an exact lowercase match.
        string v = pan.PlayerPrefs.GetString("Use Filters", "true").ToLower();
        useFilters = (v == "true");

        showDamageNumbers = ("true" == pan.PlayerPrefs.GetString("Show Damage Numbers", "true"));

        invertMouseY = ("true" ==pan.PlayerPrefs.GetString("invertMouseY", "false"));

        // The default is the inspector value turned into lowercase text, so a missing key keeps
        // that value.
        thickCrosshair = ("true" == pan.PlayerPrefs.GetString("thickCrosshair", "" + thickCrosshair.ToString().ToLower()));
        crosshairAlpha = pan.PlayerPrefs.GetFloat("crosshairAlpha", crosshairAlpha);

        RefreshAudioMixerVolumes();
        cState = ST_READY;
        titleScreenMenu.SetActive(true);
        titleScreenBase.SetActive(true);
    }

    /// <summary>
    /// Writes every setting in one pass and then calls SaveData, so each setter rewrites the whole
    /// set rather than a single key.
    /// </summary>
    internal void SavePlayerPrefs()
    {
        pan.PlayerPrefs.SetFloat("VolumeSound", volumeSound);
        pan.PlayerPrefs.SetFloat("VolumeAmbient", volumeAmbient);
        pan.PlayerPrefs.SetFloat("VolumeMusic", volumeMusic);
        pan.PlayerPrefs.SetFloat("volumeVoice", volumeVoice);
        pan.PlayerPrefs.SetFloat("weaponEffectsRatio", weaponEffectsRatio);
        pan.PlayerPrefs.SetFloat("screenshakeRatio", screenshakeRatio);

        pan.PlayerPrefs.SetFloat("MouseSensivity", fovValue);
        pan.PlayerPrefs.SetInt("Fullscreen Mode", fullscreenMode);
        string f = useFilters ? "true" : "false";
        pan.PlayerPrefs.SetData("Use Filters", f);
        pan.PlayerPrefs.SetData("Show Damage Numbers", "" + showDamageNumbers.ToString().ToLower());

        pan.PlayerPrefs.SetFloat("MouseSensivity", mouseSensivityRatio);
        pan.PlayerPrefs.SetFloat("FovValue", fovValue);

        string fm = invertMouseY ? "true" : "false";
        pan.PlayerPrefs.SetData("invertMouseY", fm);

        pan.PlayerPrefs.SetData("InputBinds", PlayerData.GetInputDataString());

        pan.PlayerPrefs.SetData("thickCrosshair", "" + thickCrosshair.ToString().ToLower());
        pan.PlayerPrefs.SetFloat("crosshairAlpha", crosshairAlpha);

        pan.PlayerPrefs.SaveData();
    }

    /// <summary>
    /// A coroutine that records the next episode and detaches the player, and stops there outside
    /// city mode. In city mode it closes the city, frees unused assets and runs garbage collection,
    /// one frame apart. It then spawns the episode, marks it as a full run and moves the player
    /// into it.
    /// </summary>
    public static IEnumerator TravelToEpisode(GameObject nextEpisode, GameObject playerObj)
    {
        CityPortal.instance.SaveNextEpisodeIndex(nextEpisode);

        // A child of a destroyed object is destroyed with it, so the player is unparented before
        // the city closes.
        playerObj.transform.parent = null;

        yield return null;

        if (StageMotherSystem.CityMode)
        {
            StageMotherSystem.CloseCity();
            yield return null;
            Resources.UnloadUnusedAssets();
            yield return null;
            System.GC.Collect();
            StageMotherSystem.instance = Instantiate(nextEpisode).GetComponent<StageMotherSystem>();
            StageMotherSystem.instance.isFullRun = true;

            StageMotherSystem.instance.gameObject.SetActive(true);

            StageMotherSystem.TeleportThis(playerObj.gameObject);
        }
    }

    internal static void InitPlayerTravelToThisWorld(GameObject nextEpisode, GameObject playerObj)
    {
        // A static coroutine needs a MonoBehaviour to run on. The singleton hosts it, and it stops
        // if that object is disabled or destroyed.
        instance.StartCoroutine(TravelToEpisode(nextEpisode, playerObj));
    }

    void CreateEmptyPlayerData()
    {
        CurrentSaveData.CreateEmptySaveData("default");
        CurrentSaveData.AddInt("Difficulty", 1);
    }

    public static void SwapPause()
    {
        if (instance.gamePaused)
        {
            instance.UnpauseGame();
        } else
        {
            instance.PauseGame();
        }
    }
    public void PauseGame()
    {
        if (lockMouse)
        {
            mouseLockForMenu = false;
            UpdateMouseLock();
        }
        // Time.timeScale is not changed here; Update sets it to 0 while gamePaused is true.
        instance.gamePaused = true;
        instance.screenPauseOn.SetActive(true);
    }

    private string GetFreeFilename()
    {
        // Tries SAVE_NAME with 0 to 65 and .fdpsav, returning the first name not already in
        // userSaveFiles. With 0 and 1 taken, it returns index 2. It checks only the list built by
        // InitMainMenu, not the storage itself.
        int i = 0;
        while (i < 66)
        {
            string tryName = pan.PlatformManager.SAVE_NAME + i + ".fdpsav";
            bool obtained = false;
            int e = 0;
            for (e = 0; e < userSaveFiles.Count; e++)
            {
                if (userSaveFiles[e].filename == tryName)
                {
                    obtained = true;
                }
            }
            if (!obtained)
            {
                return tryName;
            }

            i++;
        }
        // Reached when all 66 names are taken.
        return "default666";
    }

    public void InitNewGameEasy()
    {
        difficultySelectScreen.SetActive(false);
        CurrentSaveData.CreateEmptySaveData(GetFreeFilename());
        // Difficulty codes are 0 easy, 1 medium, 2 hard and 3 survival, one for each of the four
        // InitNewGame methods.
        CurrentSaveData.AddInt("Difficulty", 0);
        GoToCampaignScene();
    }

    public void InitNewGameMedium()
    {
        difficultySelectScreen.SetActive(false);
        CurrentSaveData.CreateEmptySaveData(GetFreeFilename());
        CurrentSaveData.AddInt("Difficulty", 1);
        GoToCampaignScene();
    }

    public void InitNewGameHard()
    {
        difficultySelectScreen.SetActive(false);
        CurrentSaveData.CreateEmptySaveData(GetFreeFilename());
        CurrentSaveData.AddInt("Difficulty", 2);
        GoToCampaignScene();
    }
    public void InitNewGameSurvival()
    {
        difficultySelectScreen.SetActive(false);
        CurrentSaveData.CreateEmptySaveData(GetFreeFilename());
        CurrentSaveData.AddInt("Difficulty", 3);
        GoToCampaignScene();
    }

    public void UnpauseGame()
    {
        if (lockMouse)
        {
            mouseLockForMenu = true;
            UpdateMouseLock();
        }
        instance.gamePaused = false;
        // GetComponentsInChildren skips inactive objects by default, so only windows that are
        // currently open get closed.
        BaseWindowUI[] pUiWindows = instance.GetComponentsInChildren<BaseWindowUI>();
        foreach (BaseWindowUI w in pUiWindows)
        {
            w.gameObject.SetActive(false);
        }
    }

    public void QuitApplication()
    {
        Application.Quit();
    }

    public void LoadScene(string sceneName)
    {
        if (sceneName == null || sceneName == "")
        {
            sceneName = _FirstPlayableScene.name;
        }
        Debug.Log("Scene to load: " + sceneName);
        StartCoroutine(LoadYourAsyncScene(sceneName));
    }

    internal void ChangeScreenMode()
    {
        // Cycles between 0 and 1, so 1 becomes 2 and wraps to 0. The new mode is stored only by
        // the next SavePlayerPrefs.
        fullscreenMode++;
        if (fullscreenMode >= 2)
        {
            fullscreenMode = 0;
        }
        SetFullscreenMode();
    }

    void SetFullscreenMode()
    {
        // Maps 0 to exclusive fullscreen, 1 and 3 to windowed, and 2 to a maximized window.
        if (fullscreenMode == 0)
        {
            Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
        } else if (fullscreenMode == 1)
        {
            Screen.fullScreenMode = FullScreenMode.Windowed;
        } else if (fullscreenMode == 2)
        {
            Screen.fullScreenMode = FullScreenMode.MaximizedWindow;
        }
        else if (fullscreenMode == 3)
        {
            Screen.fullScreenMode = FullScreenMode.Windowed;
        }
    }

    IEnumerator LoadYourAsyncScene(string sceneName)
    {
        loadingScreen.SetActive(true);
        loadingText = loadingScreen.GetComponentInChildren<TextMeshProUGUI>();

        // The Application loads the Scene in the background as the current Scene runs.
        // This is particularly good for creating loading screens.

        yield return null;

        // Uses unscaled time and lasts at least one more frame, so it still ends while timeScale
        // is 0.
        float wait = 0.000001f;
        while (wait > 0)
        {
            wait -= Time.unscaledDeltaTime;
            yield return null;
        }

        instance.titleScreenBase.SetActive(false);
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);

        // Wait until the asynchronous scene fully loads
        while (!asyncLoad.isDone)
        {
            // Unity reports load progress only up to 0.9 before activation, so dividing by 0.9
            // maps that to 100%. For example, 0.45 shows LOADING 50%.
            var progress = Mathf.Clamp01(asyncLoad.progress / .9f);
            loadingText.text = "LOADING " + Mathf.Round(progress * 100) + "%";
            yield return null;
        }
        loadingScreen.SetActive(false);
    }

    internal float GetMouseRatio() {
        return mouseSensivityRatio;
    }

    /// <summary>
    /// The hit-stop scale, used as Time.timeScale when nothing overrides it. DecreaseDeltaTime
    /// lowers it and Update raises it back to 1.
    /// </summary>
    float currentSetDeltaTime = 1;

    internal static void GoToCampaignScene()
    {
        instance.LoadScene("_Quarantine");
    }

    internal static Transform GetCharacterTransform()
    {
        return MainPlayer.instance.transform;
    }
    // Update is called once per frame
    void Update () {
        // Cheat keys work when debugCheatMode is set or in a development build. O toggles slow
        // motion and P heals the main player.
        if (debugCheatMode || Debug.isDebugBuild)
        {
            if (Input.GetKeyDown(KeyCode.O))
            {
                debugLowTime = !debugLowTime;
            }
        }
        if (debugCheatMode || Debug.isDebugBuild)
        {
            if (Input.GetKeyDown(KeyCode.P))
            {
                MainPlayer.instance.RecoverHealth();
            }
        }
        // While loading, Update returns here, so the timeScale logic below waits until
        // InitMainMenu has run.
        if (cState == ST_LOAD_DATA)
        {
            if (!pan.PlatformManager.IsFileOpsBusy())
            {
                InitMainMenu();
            }
            return;
        }
        // Precedence is any pause first (timeScale 0), then debug slow motion at 1/80 speed, then
        // the hit-stop value.
        if (gamePaused || gameSystemPaused)
        {
            Time.timeScale = 0;
        } else if (debugLowTime)
        {
            Time.timeScale = (1.0f/80.0f);
        }
        else
        {
            Time.timeScale = currentSetDeltaTime;
            // Recovers at 5 per unscaled second, so from 0.125 it takes (1 - 0.125) / 5 = 0.175 s
            // to reach 1. timeScale is assigned before the increase, so each frame uses the
            // previous frame's value.
            if (currentSetDeltaTime < 1)
            {
                currentSetDeltaTime += Time.unscaledDeltaTime * 5;
                currentSetDeltaTime = Mathf.Clamp01(currentSetDeltaTime);
            }
        }
    }

    private bool gamePaused = false;
    private bool gameSystemPaused = false;

    internal bool invertMouseY;

    public bool debugLowTime;

    void LateUpdate()
    {
    }

    public static void DecreaseDeltaTime(float v)
    {
        // Only ever lowers the value, so the strongest hit-stop wins. At 0.125, a call with 0.525
        // changes nothing.
        if (instance.currentSetDeltaTime > v)
        {
            instance.currentSetDeltaTime = v;
        }
    }

    internal static void DisplayDamageNumber(float damage, Vector3 point)
    {
        // Nothing happens when the setting is off, and zero or negative damage shows no number.
        // Numbers come from the DamageNumber pool entry.
        if (instance.IsDamageNumbersEnabled())
        {
            if (damage <= 0)
            {
                return;
            }

            GameObject display = GeneralPool.CreateObj("DamageNumber");
            display.transform.position = point;
            display.GetComponent<DamageNumber>().ShowDamage(damage);
        }
    }
    internal static float killHeight = -100;

    internal static void RegisterPlayerMeleeHit()
    {
        // A melee hit slows time to 12.5%, and it recovers to full speed in 0.175 s.
        DecreaseDeltaTime(0.125f);
    }

    internal static void RegisterHitOnPlayer()
    {
        // A hit on the player slows time to 52.5%, and it recovers in (1 - 0.525) / 5 = 0.095 s.
        DecreaseDeltaTime(0.525f);
    }

    internal bool HasContinueData()
    {
        // Set by InitMainMenu, true when at least one save file was found.
        return hasContinueData;
    }
    bool hasContinueData = false;
}
