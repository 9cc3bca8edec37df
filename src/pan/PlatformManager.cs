/*
 * Provides the static entry point the game uses for platform services. It owns one PlatformBase in
 * a static field and forwards user, achievement, keyboard and language calls to it. Save, load and
 * delete requests are serialized through a queue of PM_Order objects, and game-level calls prefix
 * the slot name through GetSaveNameFix before queueing. Each frame, Update waits for the platform
 * to report ready, advances the front order, and pushes stat changes to the platform at most once
 * per second of pending time. PM_Order dispatches its request on first run and hooks its own
 * completion flag onto the callback the platform invokes. Awake must run before any static call
 * that reads instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace pan
{
    public class PlatformManager : MonoBehaviour
    {
        public enum InputModes { Gamepad, Keyboard, Touch }

        public static string SAVE_NAME = "Savegame";
        public static float desiredTimeScale = 1;

        private static bool pauseUserLogoff = false;
        private static bool pauseCommand = false;
        private static bool pauseDeviceOff = false;

        public StatData[] statsData;
        public static PlatformManager instance;

        InputModes inputMode;
        /// <summary>
        /// Static, so it outlives a destroyed manager. Awake creates and initializes a platform
        /// only while this is null.
        /// </summary>
        static PlatformBase currentPlatform;
        bool platformInitialized;

        /// <summary>
        /// Processed strictly front to back, one order at a time, by UpdateOrders.
        /// </summary>
        List<PM_Order> currentOrders = new List<PM_Order>();
        internal bool saveStatsFlag;
        /// <summary>
        /// Countdown in unscaled seconds between stat pushes. It starts at zero, so the first
        /// flagged change is pushed on the next frame.
        /// </summary>
        float saveStatTimner;
        Action keyboardCompleteCall;

        public static PlatformManager Instance => instance;

        internal static bool IsInputKeyboard()
        {
            return instance.inputMode == InputModes.Keyboard;
        }

        internal static bool IsInputTouch()
        {
            return instance.inputMode == InputModes.Touch;
        }

        internal static bool IsInputGamepad()
        {
            return instance.inputMode == InputModes.Gamepad;
        }

        internal static void SetCurrentInputAs(InputModes newInputMode)
        {
            instance.inputMode = newInputMode;
        }

        /// <summary>
        /// A later copy disables and destroys its component and deactivates its GameObject, so the
        /// first manager stays as instance and is kept across scene loads. instance is set before
        /// Initialize because LogUser, inside it, calls back through PlatformManager.instance.
        /// </summary>
        void Awake()
        {
            if (instance != null)
            {
                enabled = false;
                Destroy(this);
                gameObject.SetActive(false);
                return;
            }

            DontDestroyOnLoad(gameObject);

            instance = this;


            if (currentPlatform == null)
            {
                gameObject.AddComponent<SteamManager>();
                currentPlatform = new PlatformSteam();
                SetCurrentInputAs(InputModes.Keyboard);

                if (currentPlatform == null)
                {
                    currentPlatform = new PlatformNoSave();
                    SetCurrentInputAs(InputModes.Gamepad);
                }

                currentPlatform.Initialize();


 
            }
        }

        /// <summary>
        /// Gets if buttons are swapped, north as confirm and south as cancel or not
        /// </summary>
        public static bool IsButtonsConfirmAndCancelSwapped()
        {
            return false;
        }

        /// <summary>
        /// Returns if executing on a console or not
        /// </summary>
        public static bool IsConsole()
        {
            return false;
        }

        void Update()
        {
            // UpdateOrders below runs whether or not the platform is ready; only the platform's
            // own Update waits for readiness.
            if (!currentPlatform.PlatformIsReady())
            {
                currentPlatform.CheckForPlatformInitialization();
            }
            else
            {
                if (!platformInitialized)
                    PostPlatformInitializationSetup();
                currentPlatform.Update();
            }

            UpdateOrders();

            UpdatePauseLocks();

            // The timer only counts down while a change is pending. When it drops below zero,
            // every stat is pushed and the timer resets to 1. After a push at t=0, a change
            // flagged at t=5 is pushed at about t=6, and changes flagged meanwhile go out in that
            // same push.
            if (saveStatsFlag)
            {
                saveStatTimner -= Time.unscaledDeltaTime;
                if (saveStatTimner < 0)
                {
                    saveStatTimner = 1;
                    saveStatsFlag = false;
                    foreach (var item in instance.statsData)
                    {
                        currentPlatform.UpdateStat(item);
                    }
                }
            }
        }

        private void PostPlatformInitializationSetup()
        {
            platformInitialized = true;
        }

        internal static void RequestLogin()
        {
            currentPlatform.RequestLogin();
        }

        internal static void UnlockAchievement(string achievementID, float progress)
        {
            currentPlatform.SetAchievement(achievementID, progress);
        }

        /// <summary>
        /// Applies the value to every stat entry whose achievement ID matches, so several entries
        /// can share one achievement. Pushing the stat values to the platform waits for the
        /// throttle in Update.
        /// </summary>
        internal static void SetAchievementStat(string achievementID, int valueToAdd)
        {
            foreach (var item in instance.statsData)
            {
                if (item.steamAchievementID == achievementID)
                {
                    item.UpdateStat(valueToAdd);
                    instance.saveStatsFlag = true;
                }
            }
        }

        /// <summary>
        /// Like SetAchievementStat but matched on the stat's own id; an unknown id changes nothing.
        /// </summary>
        public static void SetStat(string statID, int quantityToAdd)
        {
            foreach (var item in instance.statsData)
            {
                if (statID == item.id)
                {
                    item.UpdateStat(quantityToAdd);
                    instance.saveStatsFlag = true;
                }
            }
        }

        internal static void SetAchievement(string achievementID, float progress)
        {
            currentPlatform.SetAchievement(achievementID ?? "", progress);
        }

        internal void SetResolutionByIndex(int index)
        {
            ResolutionManager.Instance.SetResolution(index);

            Debug.LogError("salve isso no config tb por favor, caralho");
        }

        internal static void TryToLogDefaultUser()
        {
            currentPlatform.TryToLogDefaultUser();
        }

        internal static void LogOut()
        {
            currentPlatform.LogoutUser();
        }

        internal void UserWasLogged(UserData newLoggedUser)
        {
        }

        public static void LoadAllSaveDataFiles()
        {
            currentPlatform.LoadAllPlayerData();
        }

        /// <summary>
        /// Keeps only the latest callback. KeyboardFinished invokes it and leaves it stored, so
        /// each later KeyboardFinished calls it again until CallKeyboard replaces it.
        /// </summary>
        internal static void CallKeyboard(string text, Action completeCall)
        {
            instance.keyboardCompleteCall = completeCall;
            currentPlatform.CallKeyboard(text);
        }


        internal static void KeyboardFinished()
        {
            if(instance.keyboardCompleteCall != null)
            {
                instance.keyboardCompleteCall();
            }
        }

        public static string GetLastKeyboardText()
        {
            return currentPlatform.lastKeyboardEnteredText;
        }

        internal static void ClearSaveFileList()
        {
            currentPlatform.saveFiles.Clear();
        }

        /// <summary>
        /// Builds the stored name from SAVE_NAME plus the given part, puts the user ID in front
        /// when the platform uses player prefixes, then turns colons into hyphens. With the default
        /// SAVE_NAME and no prefix, "1" becomes Savegame1.
        /// </summary>
        public static string GetSaveNameFix(string fileName)
        {
            fileName = SAVE_NAME + fileName;

            if (currentPlatform != null &&  currentPlatform.UsesPlayerIdAsSavePrefix())
                fileName = currentPlatform.currentUser.userID + fileName;

            fileName = fileName.Replace(":", "-");

            return fileName;
        }

        internal static void WriteGameSave(string fileName, string m_SaveFormat)
        {
            fileName = GetSaveNameFix(fileName);
            WriteSave(fileName, m_SaveFormat);
        }

        internal static void WriteGameSave(string fileName, string m_SaveFormat, Action completeCall)
        {
            fileName = GetSaveNameFix(fileName);
            WriteSave(fileName, m_SaveFormat, completeCall);
        }

        internal static void WriteSave(string fileName, string m_SaveFormat, Action completeCall)
        {
            AddOrder(PM_Order.OrderType.Save, fileName, m_SaveFormat, completeCall);
        }

        internal static void WriteSave(string fileName, string m_SaveFormat)
        {
            AddOrder(PM_Order.OrderType.Save, fileName, m_SaveFormat, null);
        }

        internal static void DeleteSaveGame(string fileName)
        {
            fileName = GetSaveNameFix(fileName);
            DeleteSave(fileName);
        }

        internal static void DeleteSave(string fileName)
        {
            // In the editor the delete skips the queue and goes to the editor-only routine, which
            // returns at once while in play mode.
            if (Application.isEditor)
            {
                PlatformBase.DeleteSAveEditorVersion(fileName);
                return;
            }

            AddOrder(PM_Order.OrderType.Delete, fileName);
        }
        public static void LoadGameFile(string fileName)
        {
            fileName = GetSaveNameFix(fileName);
            LoadFile(fileName);
        }

        public static void LoadGameFile(string fileName, Action completeAction)
        {
            fileName = GetSaveNameFix(fileName);
            LoadFile(fileName, completeAction);
        }

        public static void LoadGameFile(string fileName, Action<PM_Order> completeAction)
        {
            fileName = GetSaveNameFix(fileName);
            AddOrder(PM_Order.OrderType.Load, fileName, completeAction);
        }

        public static void LoadFile(string fileName, Action completeAction)
        {
            AddOrder(PM_Order.OrderType.Load, fileName, completeAction);
        }

        public static void LoadFile(string fileName, Action<PM_Order> completeAction)
        {
            AddOrder(PM_Order.OrderType.Load, fileName, completeAction);
        }

        public static void LoadFile(string fileName)
        {
            AddOrder(PM_Order.OrderType.Load, fileName);
        }

        /// <summary>
        /// The only overload that checks for duplicates. EqualsTo compares paramObject with object
        /// ==, which is reference equality even for strings, and also compares the callback
        /// delegate. An order already started has FlagAsCompleted added to its callback, so only
        /// orders still waiting can match.
        /// </summary>
        static void AddOrder(PM_Order.OrderType orderType, string paramString, object paramObject, Action completeCall)
        {
            PM_Order newOrder = new PM_Order(orderType, paramString, paramObject, completeCall);
            foreach (var item in instance.currentOrders)
            {
                if (item.EqualsTo(newOrder))
                    return;
            }

            AddOrder(newOrder);
        }

        /// <summary>
        /// These overloads append without a duplicate check.
        /// </summary>
        static void AddOrder(PM_Order.OrderType orderType, string paramString, Action completeCall)
        {
            AddOrder(new PM_Order(orderType, paramString, completeCall));
        }

        static void AddOrder(PM_Order.OrderType orderType, string paramString, Action<PM_Order> completeCall)
        {
            AddOrder(new PM_Order(orderType, paramString, completeCall));
        }

        static void AddOrder(PM_Order.OrderType orderType, string paramString)
        {
            AddOrder(new PM_Order(orderType, paramString));
        }

        static void AddOrder(PM_Order newOrder)
        {
            instance.currentOrders.Add(newOrder);
        }

        public static bool GameFileIsLoaded(string fileName)
        {
            fileName = GetSaveNameFix(fileName);
            return !currentPlatform.FileIsNotLoaded(fileName);
        }

        public static bool FileIsLoaded(string fileName)
        {
            return !currentPlatform.FileIsNotLoaded(fileName);
        }

        internal static string GetLoadFile(string fileName)
        {
            return currentPlatform.GetLoadFile(fileName);
        }

        /// <summary>
        /// Counts slots 0 to numFiles-1, each named by the prefixed base name plus its index. It
        /// fails early when the dictionary holds fewer entries than slots. With numFiles 3, all of
        /// Savegame0, Savegame1 and Savegame2 must count as loaded.
        /// </summary>
        internal static bool MultiGameFilesLoaded(int numFiles)
        {
            if (currentPlatform.saveFiles.Count < numFiles)
                return false;

            int fLoaded = 0;

            for (int i = 0; i < numFiles; i++)
            {
                string fileName = GetSaveNameFix("") + i;

                if (!currentPlatform.FileIsNotLoaded(fileName))
                    fLoaded++;
            }

            if (fLoaded >= numFiles)
                return true;
            return false;
        }

        /// <summary>
        /// Performs the same check as MultiGameFilesLoaded.
        /// </summary>
        internal static bool MultifilesLoaded(int numFiles)
        {
            if (currentPlatform.saveFiles.Count < numFiles)
                return false;

            int fLoaded = 0;

            for (int i = 0; i < numFiles; i++)
            {
                string fileName = GetSaveNameFix("") + i;
                if (!currentPlatform.FileIsNotLoaded(fileName))
                    fLoaded++;

            }

            if (fLoaded >= numFiles)
                return true;
            return false;
        }

        internal static void ClearSaveGameData(string fileName)
        {
            fileName = GetSaveNameFix(fileName);
            ClearSaveData(fileName);
        }

        internal static void ClearSaveData(string fileName)
        {
            currentPlatform.ClearSaveData(fileName);
        }

        /// <summary>
        /// Each order takes at least two frames. The first frame only calls Init, which dispatches
        /// to the platform; later frames update the order and remove it once complete. The base
        /// platform finishes synchronously inside Init, so its orders leave the queue on the next
        /// frame.
        /// </summary>
        void UpdateOrders()
        {
            if (currentOrders.Count > 0)
            {
                if (!currentOrders[0].Initiated())
                {
                    currentOrders[0].Init(currentPlatform);
                }
                else
                {
                    currentOrders[0].Update();

                    if (currentOrders[0].IsComplete())
                        currentOrders.RemoveAt(0);
                }
            }
        }

        internal static bool UserIsLogged()
        {
            return currentPlatform.UserIsLogged();
        }

        internal static bool PlatformIsReady()
        {
            // Returns false instead of dereferencing when no platform has been created yet.
            if (currentPlatform == null)
                return false;
            return currentPlatform.PlatformIsReady();
        }

        internal static string GetUsername()
        {
            // Returns the text Null when nobody is logged in, while GetUserID returns an empty
            // string in that case.
            if (currentPlatform.currentUser != null)
                return currentPlatform.currentUser.userName;
            return "Null";
        }

        internal static string GetUserID()
        {
            if (currentPlatform.currentUser != null)
                return currentPlatform.currentUser.userID;
            return "";
        }

        internal static int GetSystemLanguage()
        {
            return currentPlatform.GetSystemLanguage();
        }

        internal static bool TryingToLogUser()
        {
            return currentPlatform.tryingToLogUser;
        }

        public static void SetTimeScale(float value)
        {
            desiredTimeScale = value;
        }

        public static void Pause_SetUserLogoff()
        {
            pauseUserLogoff = true;
        }

        public static void Pause_SetUserLogoff(bool p)
        {
            pauseUserLogoff = p;
        }

        public static void Pause_SetPauseByCommand(bool command)
        {
            pauseCommand = command;
        }

        public static void Pause_SetPauseByDeviceDisconnected(bool p)
        {
            pauseDeviceOff = p;
        }

        void UpdatePauseLocks()
        {
        }

        public static string[] GetAllFilenames()
        {
            return currentPlatform.GetAllFilenames();
        }

        public Dictionary<string, FileData> GetGameFiles()
        {
            return currentPlatform.GetGameFiles();
        }

        /// <summary>
        /// Builds a new list on each call, but it holds the same FileData objects as the
        /// dictionary, so changes to them show in the platform's state.
        /// </summary>
        public static List<FileData> GetGameFilesList()
        {
            List<FileData> retList = new List<FileData>();

            foreach (var item in instance.GetGameFiles())
            {
                retList.Add(item.Value);
            }
            return retList;
        }

        /// <summary>
        /// True while any order is queued, including a front order that has finished but is not yet
        /// removed.
        /// </summary>
        public static bool IsFileOpsBusy()
        {
            return instance.currentOrders.Count > 0;
        }
    }

    /// <summary>
    /// A queued file request. orderType selects the platform call and paramString is the file name.
    /// paramObject carries the save text for saves, and completeCall or completeSelfFlag reports
    /// completion.
    /// </summary>
    public class PM_Order
    {
        public enum OrderType { Load, Save, Delete }

        public OrderType orderType;
        public string paramString = "";
        public object paramObject;
        public Action completeCall;
        public Action<PM_Order> completeSelfFlag;

        float taskTime;
        bool initiatedFlag;
        bool completedFlag;
        PlatformBase currentPlatform;

        public PM_Order(OrderType orderType, string paramString)
        {
            this.orderType = orderType;
            this.paramString = paramString;
        }

        public PM_Order(OrderType orderType, string paramString, Action completeCall)
        {
            this.orderType = orderType;
            this.paramString = paramString;
            this.completeCall += completeCall;
        }

        public PM_Order(OrderType orderType, string paramString, Action<PM_Order> completeCall)
        {
            this.orderType = orderType;
            this.paramString = paramString;
            this.completeSelfFlag += completeCall;
        }

        public PM_Order(OrderType orderType, string paramString, object paramObject, Action completeCall)
        {
            this.orderType = orderType;
            this.paramString = paramString;
            this.completeCall = completeCall;
            this.paramObject = paramObject;
        }

        internal void Init()
        {
            initiatedFlag = true;
        }

        internal bool Initiated()
        {
            return initiatedFlag;
        }

        internal void Update()
        {
            taskTime += Time.unscaledDeltaTime;
        }

        internal bool IsComplete()
        {
            return completedFlag;
        }

        /// <summary>
        /// Runs as the last part of completeCall, after the caller's own callback, so that callback
        /// still sees IsComplete false. completeSelfFlag then runs with the finished order.
        /// </summary>
        internal void FlagAsCompleted()
        {
            completedFlag = true;

            if (completeSelfFlag != null)
                completeSelfFlag(this);
        }

        /// <summary>
        /// Appends FlagAsCompleted before dispatching, since the platform signals completion only
        /// by invoking completeCall; without it the order would never leave the queue.
        /// initiatedFlag is set only after the platform call returns.
        /// </summary>
        internal void Init(PlatformBase currentPlatform)
        {
            completeCall += FlagAsCompleted;

            this.currentPlatform = currentPlatform;

            switch (orderType)
            {
                case OrderType.Save:
                    // paramObject as string yields null when paramObject is not a string.
                    currentPlatform.WriteSave(paramString, paramObject as string, completeCall);
                    break;
                case OrderType.Delete:
                    if (currentPlatform != null)
                        currentPlatform.deleteSave(paramString, completeCall);
                    break;
                case OrderType.Load:
                    currentPlatform.LoadFile(paramString, completeCall);
                    break;
            }

            Init();
        }

        internal bool EqualsTo(PM_Order other)
        {
            return orderType == other.orderType && paramString == other.paramString && paramObject == other.paramObject && completeCall == other.completeCall;
        }
    }
}
