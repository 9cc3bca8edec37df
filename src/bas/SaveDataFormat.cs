/*
 * Serializable string key-value pairs. items starts as an empty array, and DebugContent logs its
 * prefix followed by each pair, so prefix S: with (a,1) and (b,2) logs S:a,1.b,2.
 */
using UnityEngine;

namespace bas
{
    [System.Serializable]
    public class SaveDataFormat
    {
        public SaveDataItem[] items = new SaveDataItem[0];

        internal void DebugContent(string str)
        {
            foreach (SaveDataItem item in items)
            {
                str = str + item.key + "," + item.value + ".";
            }

            Debug.Log(str);
        }
    }

    [System.Serializable]
    public class SaveDataItem
    {
        public string key;
        public string value;

        public SaveDataItem(string key, string value)
        {
            this.key = key;
            this.value = value;
        }
    }
}
