/*
 * Holds game settings as an in-memory list of string key/value pairs, which is loaded from and
 * written to one platform save file as JSON. Setters update the first entry with a matching key or
 * append a new one, and they mark the store dirty only when the stored text changes. Getters scan
 * the same list and fall back to a default. LoadData asks PlatformManager for the file, FileLoaded
 * swaps in the parsed list, and SaveData writes only after a change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace pan
{
    [System.Serializable]
    public class PrefsList
    {
        /// <summary>
        /// Every getter and setter searches this list linearly, so when two entries share a key,
        /// the first one is the one read and written.
        /// </summary>
        public List<PData> list = new List<PData>();
    }

    [System.Serializable]
    public class PData
    {
        public string key = "";
        public string data = "";

        public PData(string key, string data)
        {
            this.key = key;
            this.data = data;
        }
    }

    public class PlayerPrefs
    {
        public static PrefsList data = new PrefsList();

        public const string PREFS_FILENAME = "PlayerPrefs";
        /// <summary>
        /// Any setter that adds a key or changes a value sets this flag, and SaveData clears it, so
        /// repeated saves with no edits write nothing.
        /// </summary>
        static bool dirty = false;
        public static void SetData(string key, string value)
        {
            foreach (PData item in data.list)
            {
                if (key == item.key)
                {
                    // Writing the same text again leaves dirty alone, e.g. SetData("vol", "5")
                    // twice marks the store dirty only on the first call.
                    if (item.data != value)
                        dirty = true;

                    item.data = value;
                    return;
                }
            }

            dirty = true;
            data.list.Add(new PData(key, value));
        }

        public static void SetInt(string key, int v)
        {
            string value = v.ToString();
            foreach (PData item in data.list)
            {
                if (key == item.key)
                {
                    if (item.data != value)
                        dirty = true;

                    item.data = value;
                    return;
                }
            }

            dirty = true;
            data.list.Add(new PData(key, value));
        }
        public static void SetFloat(string key, float v)
        {
            // The float is stored as its default ToString text and read back with float.Parse in
            // GetFloat.
            string value = v.ToString();
            foreach (PData item in data.list)
            {
                if (key == item.key)
                {
                    if (item.data != value)
                        dirty = true;

                    item.data = value;
                    return;
                }
            }

            dirty = true;
            data.list.Add(new PData(key, value));
        }

        public static string GetString(string key, string empty = "")
        {
            foreach (PData item in data.list)
            {
                if (key == item.key)
                    return item.data;
            }

            return empty;
        }
        public static int GetInt(string key, int empty = 0)
        {
            foreach (PData item in data.list)
            {
                if (key == item.key)
                    return int.Parse(item.data);
            }

            return empty;
        }
        public static float GetFloat(string key, float empty = 0f)
        {
            foreach (PData item in data.list)
            {
                if (key == item.key)
                    return float.Parse(item.data);
            }

            return empty;
        }
        public static bool HasKey(string key)
        {
            foreach (PData item in data.list)
            {
                if (key == item.key)
                    return true;
            }
            return false;
        }

        internal static bool Loaded()
        {
            return PlatformManager.FileIsLoaded(PREFS_FILENAME);
        }

        internal static void LoadData()
        {
            PlatformManager.LoadFile(PREFS_FILENAME, FileLoaded);
        }

        static void FileLoaded()
        {
            string loadedFile = PlatformManager.GetLoadFile(PREFS_FILENAME);
            Debug.Log("-=Loaded Playerprefs: " + loadedFile);
            // A missing or empty file keeps the current list, so values set before loading
            // survive; otherwise the whole list is replaced.
            if (loadedFile == null || loadedFile == "")
            {
                return;
            }
            data = JsonUtility.FromJson<PrefsList>(loadedFile);
        }

        internal static void SaveData()
        {
            if (!dirty)
                return;

            // Cleared before writing, so any later edit marks the store dirty again.
            dirty = false;
            string saveString = JsonUtility.ToJson(data);
            PlatformManager.WriteSave(PREFS_FILENAME, saveString);
        }
    }
}
