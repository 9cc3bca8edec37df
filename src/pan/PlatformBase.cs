/*
 * Implements the default platform layer: a user session, language lookup, an on-screen keyboard
 * stub, and save files. Save files are kept on disk under Application.persistentDataPath and in
 * the saveFiles dictionary of FileData entries keyed by file name. Save and load calls first set
 * the entry's state through SetupSavingData or SetupLoadingData and do the file work
 * synchronously. They then record success or a problem on the entry and invoke the caller's
 * completion callback in both outcomes. FileData tracks load and save progress with one shared
 * FileState enum, and UserData holds the logged user's name and ID. Virtual members let platform
 * subclasses replace any of these steps.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace pan
{
    public class PlatformBase
    {
        internal bool LogDefaultUserAtStartup = true;
        public static string UNKNOW_USER_ID = "";
        /// <summary>
        /// Static retry answer: -1 until FlagSaveRetry sets 1 for retry or 0 for no retry.
        /// </summary>
        internal static int flagRetryAnswer = -1;

        /// <summary>
        /// Keyed by the full file name as passed in, so the same slot under a different prefix is a
        /// separate entry.
        /// </summary>
        public Dictionary<string, FileData> saveFiles = new Dictionary<string, FileData>();
        internal bool usePlayerIdAsSavenamePrefix;
        internal List<string> unlockedAchievementsList = new List<string>();
        internal string lastKeyboardEnteredText = "";
        internal bool m_platformIsReady;

        public UserData currentUser;

        public bool tryingToLogUser;

        /// <summary>
        /// Marks the platform ready before logging the default user, so PlatformIsReady is already
        /// true during that login.
        /// </summary>
        public virtual void Initialize()
        {
            m_platformIsReady = true;

            if (LogDefaultUserAtStartup)
                TryToLogDefaultUser();
        }

        public virtual void Update()
        {
        }

        public virtual void RequestLogin()
        {
        }

        /// <summary>
        /// Chooses by Application.systemLanguage and consults the culture name only to split
        /// French. A culture name fr-CA lowercases to fr-ca and gives FrenchCanada, while any other
        /// French culture gives French. Languages not listed fall back to English. The result is
        /// the integer value of a LanguageManager.LanguageType member.
        /// </summary>
        internal int GetSystemLanguage()
        {
            string currentLanguageString = CultureInfo.CurrentCulture.Name;
            if (currentLanguageString == null)
                currentLanguageString = "";

            currentLanguageString = currentLanguageString.ToLower();

            if (Application.systemLanguage == SystemLanguage.English)
                return (int)LanguageManager.LanguageType.English;

            if (Application.systemLanguage == SystemLanguage.Portuguese)
                return (int)LanguageManager.LanguageType.Portuguese;

            if (Application.systemLanguage == SystemLanguage.Spanish)
                return (int)LanguageManager.LanguageType.Spanish;

            if (Application.systemLanguage == SystemLanguage.French)
            {
                if (currentLanguageString == "fr-ca")
                    return (int)LanguageManager.LanguageType.FrenchCanada;
                else
                    return (int)LanguageManager.LanguageType.French;
            }

            if (Application.systemLanguage == SystemLanguage.Italian)
                return (int)LanguageManager.LanguageType.Italian;

            if (Application.systemLanguage == SystemLanguage.German)
                return (int)LanguageManager.LanguageType.German;

            if (Application.systemLanguage == SystemLanguage.Japanese)
                return (int)LanguageManager.LanguageType.Japanese;

            if (Application.systemLanguage == SystemLanguage.Korean)
                return (int)LanguageManager.LanguageType.Korean;

            if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
                return (int)LanguageManager.LanguageType.ChineseTraditional;

            if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
                return (int)LanguageManager.LanguageType.ChineseSimplified;

            if (Application.systemLanguage == SystemLanguage.Dutch)
                return (int)LanguageManager.LanguageType.Dutch;

            if (Application.systemLanguage == SystemLanguage.Turkish)
                return (int)LanguageManager.LanguageType.Turkish;

            if (Application.systemLanguage == SystemLanguage.Arabic)
                return (int)LanguageManager.LanguageType.Arabic;

            if (Application.systemLanguage == SystemLanguage.Russian)
                return (int)LanguageManager.LanguageType.Russian;


            return (int)LanguageManager.LanguageType.English;
        }


        internal bool UserIsLogged()
        {
            return currentUser != null;
        }

        internal virtual bool PlatformIsReady()
        {
            return m_platformIsReady;
        }

        public virtual void CallKeyboard(string defaultText)
        {
            lastKeyboardEnteredText = defaultText;
        }

        public virtual void CancelKeyboard()
        {
        }

        /// <summary>
        /// True when there is no entry, the entry is null, or its load state is empty or
        /// incomplete. A blank entry counts as loaded, so a file that was missing on disk is not
        /// reported as unloaded.
        /// </summary>
        internal bool FileIsNotLoaded(string fileName)
        {
            if (saveFiles.ContainsKey(fileName))
            {
                if (saveFiles[fileName] != null && saveFiles[fileName].IsLoaded())
                    return false;
            }

            return true;
        }

        public virtual void CheckForPlatformInitialization()
        {
        }

        /// <summary>
        /// The flag is raised only for the length of the synchronous LogUser call, so with this
        /// class TryingToLogUser reads false before and after it.
        /// </summary>
        public virtual void TryToLogDefaultUser()
        {
            tryingToLogUser = true;
            LogUser("", UNKNOW_USER_ID);
            tryingToLogUser = false;
        }

        internal void LogoutUser()
        {
            currentUser = null;
        }

        /// <summary>
        /// Replaces any current user without logging the previous one out, tells
        /// PlatformManager.instance, then refreshes achievements. PlatformManager.instance must
        /// already be set, which holds when Initialize runs from PlatformManager.Awake.
        /// </summary>
        public virtual void LogUser(string userName, string userID)
        {
            UserData newLoggedUser = new UserData(userName, userID);
            currentUser = newLoggedUser;
            PlatformManager.instance.UserWasLogged(newLoggedUser);
            GetUnlockedTrophies();
        }

        /// <summary>
        /// The base version only empties the list, so no achievement counts as unlocked.
        /// </summary>
        internal virtual void GetUnlockedTrophies()
        {
            unlockedAchievementsList.Clear();
        }

        /// <summary>
        /// Creates the entry or updates its text, either way marking its load state loaded, then
        /// sets its save state to incomplete until a later step reports success.
        /// </summary>
        public void SetupSavingData(string fileName, string m_SaveFormat)
        {
            if (saveFiles.ContainsKey(fileName))
                saveFiles[fileName].UpdateData(m_SaveFormat);
            else
                saveFiles.Add(fileName, new FileData(fileName, m_SaveFormat));

            saveFiles[fileName].FlagAsSaving();
        }

        public virtual void FlagSaveRetry(bool willTryAgain = true)
        {
            if (willTryAgain)
                flagRetryAnswer = 1;
            else
                flagRetryAnswer = 0;
        }

        /// <summary>
        /// Saves file
        /// </summary>
        public virtual void WriteSave(string fileName, string m_SaveFormat, Action completeCall = null)
        {
            // The in-memory entry gets the new text before the disk write, so it holds that text
            // even when the write fails.
            SetupSavingData(fileName, m_SaveFormat);
            string destination = Path.Combine(Application.persistentDataPath, fileName);
            // Any exception from the write is swallowed: the save state stays incomplete and the
            // callback still runs, so callers tell the outcomes apart only through HasSaveProblem.
            try
            {
                File.WriteAllText(destination, m_SaveFormat);

                SaveFileSetAsSuccesful(saveFiles[fileName]);
            }
            catch
            {
                saveFiles[fileName].FlagAsSavingProblem();
            }

            if (completeCall != null)
                completeCall.Invoke();
        }

        public virtual bool IsButtonsConfirmAndCancelSwapped()
        {
            return false;
        }

        internal virtual void ConfigLoaded()
        {
        }

        /// <summary>
        /// Ensures a non-null entry exists, keeping any data it already holds, and sets its load
        /// state to empty so FileIsNotLoaded reports true until the load ends.
        /// </summary>
        internal void SetupLoadingData(string fileName)
        {
            if (saveFiles.ContainsKey(fileName))
            {
                if (saveFiles[fileName] == null)
                    saveFiles[fileName] = new FileData(fileName);
            }
            else
            {
                saveFiles.Add(fileName, new FileData(fileName));

            }

            saveFiles[fileName].FlagAsLoading();
        }

        /// <summary>
        /// Runs synchronously. A file that does not exist is not an error: loadedData stays empty
        /// and the entry ends as loaded with empty data. A read exception leaves the entry marked
        /// incomplete.
        /// </summary>
        internal virtual void LoadFile(string fileName, Action completeCall = null)
        {
            SetupLoadingData(fileName);
            string destination = "";
            destination = Path.Combine(Application.persistentDataPath, fileName);

            bool err = false;
            string loadedData = "";
            if (File.Exists(destination))
            {
                try
                {
                    loadedData = File.ReadAllText(destination);
                    // Replaces the entry with a fresh FileData, which resets its save state to the
                    // default empty.
                    saveFiles[fileName] = new FileData(fileName, loadedData);
                }
                catch
                {
                    err = true;
                }
            }

            // On the success path UpdateData runs again with the same text, which also covers the
            // missing-file case where the entry was never replaced.
            if (err)
            {
                LoadFileSetAsProblem(saveFiles[fileName]);
            }
            else
            {
                LoadFileSetAsSuccesful(saveFiles[fileName], loadedData);
            }

            if (completeCall != null)
                completeCall();
        }

        public virtual void UpdateStat(StatData sd)
        {
            Debug.LogError("UpdateStat is not implemented fully, because SaveConfigManager is off! " + sd.id);
        }

        internal void SaveFileSetAsSuccesful(FileData fileData)
        {
            fileData.FlagAsSaveSuccessful();
        }

        internal void LoadFileSetAsSuccesful(FileData fileData, string sdf)
        {
            fileData.UpdateData(sdf);
        }

        internal void LoadFileSetAsProblem(FileData fileData)
        {
            fileData.FlagAsLoadingProblem();
        }

        /// <summary>
        /// Queues loads for slots 0, 1 and 2 through PlatformManager, so they run one order at a
        /// time over later frames rather than here. With the default SAVE_NAME and no player
        /// prefix, slot 0 is named Savegame0.
        /// </summary>
        public virtual void LoadAllSaveFiles()
        {
            PlatformManager.ClearSaveFileList();

            for (int i = 0; i < 3; i++)
            {
                PlatformManager.LoadFile(PlatformManager.GetSaveNameFix("" + i));
            }
        }

        /// <summary>
        /// Unlike LoadAllSaveFiles, loads each matching file immediately through LoadFile and
        /// bypasses the PlatformManager queue. The match is a substring test, so a name containing
        /// either extension anywhere is loaded.
        /// </summary>
        public virtual void LoadAllPlayerData()
        {
            PlatformManager.ClearSaveFileList();

            foreach (var file in GetAllFilenames())
            {
                if (file.Contains(".pansav") || file.Contains(".fdpsav"))
                {
                    Debug.Log("file: " + file);

                    LoadFile(file);
                }
            }
        }

        public Dictionary<string, FileData> GetGameFiles()
        {
            return saveFiles;
        }


        /// <summary>
        /// Never returns null: a missing entry is created blank and a null data string is replaced
        /// by an empty one.
        /// </summary>
        internal string GetLoadFile(string fileName)
        {
            if (!saveFiles.ContainsKey(fileName))
            {
                saveFiles.Add(fileName, new FileData(fileName));
            }

            if (saveFiles[fileName].data == null)
                saveFiles[fileName].data = "";
            return saveFiles[fileName].data;
        }

        /// <summary>
        /// Only resets the in-memory entry to blank and marks its save as successful. The file on
        /// disk is left as it is.
        /// </summary>
        internal virtual void deleteSave(string fileName, Action completeCall = null)
        {
            saveFiles[fileName] = new FileData(fileName);
            saveFiles[fileName].FlagAsSaveSuccessful();
            if (completeCall != null)
                completeCall.Invoke();
        }

        /// <summary>
        /// Works only outside play mode. It empties the named file and then every file directly in
        /// persistentDataPath, truncating them to zero length rather than deleting them.
        /// </summary>
        public static void DeleteSAveEditorVersion(string fileName)
        {
            if (Application.isPlaying) return;

            string destination = Path.Combine(Application.persistentDataPath, fileName);


            if (File.Exists(destination))
            {
                File.WriteAllText(destination, string.Empty);
            }

            string[] filePaths = Directory.GetFiles(Application.persistentDataPath);
            foreach (string filePath in filePaths)
            {
                if (File.Exists(filePath))
                {
                    File.WriteAllText(filePath, string.Empty);
                }

            }
        }

        public virtual void SetAchievement(string achievementID, float amount)
        {
        }

        public virtual bool GetAllAchievements()
        {
            return false;
        }

        internal bool UsesPlayerIdAsSavePrefix()
        {
            return usePlayerIdAsSavenamePrefix;
        }

        /// <summary>
        /// Keeps the entry but empties its data and marks it blank, which FileIsNotLoaded treats as
        /// loaded.
        /// </summary>
        internal void ClearSaveData(string fileName)
        {
            SetupLoadingData(fileName);
            saveFiles[fileName].ClearData();
        }

        /// <summary>
        /// Returns All Files Name
        /// </summary>
        public virtual string[] GetAllFilenames()
        {
            // Returns bare file names without the directory, for the top level of
            // persistentDataPath only, so LoadFile can rebuild the full path with Path.Combine.
            var savepath = Application.persistentDataPath;
            Debug.Log("get all filenames at " + savepath);
            string[] fileNames = Directory.GetFiles(savepath);
            string[] ret = new string[fileNames.Length];
            for (int i = 0; i < fileNames.Length; i++)
            {
                ret[i] = Path.GetFileName(fileNames[i]);
            }
            return ret;
        }
    }
    public class UserData
    {
        public static string DEFAULT_USERNAME = "";
        public string userName;
        public string userID;

        public UserData(string userName, string userID)
        {
            this.userName = userName;
            this.userID = userID;
        }
    }

    public class FileData
    {
        /// <summary>
        /// Used for both load and save state. For saves, loaded means the last write succeeded and
        /// incomplete means pending or failed.
        /// </summary>
        public enum FileState { empty, loaded, corrupt, incomplete, blank }
        private string fileName;
        public string data;
        public string backup;
        public FileState fileStateLoad;
        /// <summary>
        /// Starts at the enum default empty, so HasSaveProblem is true for an entry until a save on
        /// it succeeds.
        /// </summary>
        public FileState fileStateSave;

        public FileData(string fileName, string m_SaveFormat)
        {
            this.fileName = fileName;
            this.data = m_SaveFormat;
            fileStateLoad = FileState.loaded;
        }

        public FileData(string fileName)
        {
            this.fileName = fileName;
            this.fileStateLoad = FileState.blank;
            this.data = "";
        }

        internal void UpdateData(string m_SaveFormat)
        {
            this.data = m_SaveFormat;
            fileStateLoad = FileState.loaded;
        }

        internal void FlagAsSavingProblem()
        {
            fileStateSave = FileState.incomplete;
        }

        internal void FlagAsLoadingProblem()
        {
            fileStateLoad = FileState.incomplete;
        }

        internal bool IsLoaded()
        {
            // Only empty, meaning a load in progress, and incomplete, meaning a failed load, count
            // as not loaded.
            return fileStateLoad == FileState.loaded || fileStateLoad == FileState.corrupt || fileStateLoad == FileState.blank;
        }

        internal void ClearData()
        {
            fileStateLoad = FileState.blank;
            data = "";
        }

        internal void FlagAsLoading()
        {
            fileStateLoad = FileState.empty;
        }

        internal void FlagAsSaving()
        {
            fileStateSave = FileState.incomplete;
        }

        internal void FlagAsSaveSuccessful()
        {
            fileStateSave = FileState.loaded;
        }

        public bool HasSaveProblem()
        {
            return fileStateSave == FileState.incomplete || fileStateSave == FileState.empty;
        }
    }
}
