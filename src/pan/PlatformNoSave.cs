/*
 * Keeps save data in memory only: writes, loads and deletes touch no files. Each one invokes the
 * completion callback when one is given, so queued orders still finish.
 */
using System;
using UnityEngine;

namespace pan
{
    public class PlatformNoSave : PlatformBase
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// The save state stays incomplete from SetupSavingData, since nothing marks it successful.
        /// </summary>
        public override void WriteSave(string fileName, string m_SaveFormat, Action completeCall = null)
        {
            SetupSavingData(fileName, m_SaveFormat);
            if (completeCall != null)
                completeCall.Invoke();
        }

        /// <summary>
        /// The entry keeps the empty load state set by SetupLoadingData.
        /// </summary>
        internal override void LoadFile(string fileName, Action completeCall = null)
        {
            SetupLoadingData(fileName);
            if (completeCall != null)
                completeCall.Invoke();
        }

        internal override void deleteSave(string fileName, Action completeCall = null)
        {
            Debug.Log("Maybe I should clear the data...");

            if (completeCall != null)
                completeCall.Invoke();
        }

        public override void LoadAllPlayerData()
        {
        }

        public override string[] GetAllFilenames()
        {
            return new string[0];
        }
    }
}
