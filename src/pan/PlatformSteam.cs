/*
 * Connects the game to Steam through SteamManager. Once the manager reports it is initialized, the
 * persona name and Steam ID are passed to LogUser, and an overlay callback is registered a single
 * time. PlatformIsReady is meant to be polled, and it retries the login while no user is logged
 * in. Achievements are set at once, but stats are stored in Update, which retries every frame
 * until StoreStats succeeds.
 */
using UnityEngine;
using System.IO;
using Steamworks;

namespace pan
{
    public class PlatformSteam : PlatformBase
    {
        bool steamOverlayActivated;
        /// <summary>
        /// Kept in a field so the Steamworks.NET callback stays referenced and keeps receiving
        /// overlay events.
        /// </summary>
        protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;
        public override void Initialize()
        {
            TryToLogDefaultUser();
        }

        public override void TryToLogDefaultUser()
        {
            if (!SteamManager.Initialized)
                return;

            // Under fake init no Steam API is queried, and a fixed name and ID are logged instead.
            if (SteamManager.fakeSteamInit)
                LogUser("Default", "666");
            else
            {
                Debug.Log("inicializado sim " + SteamFriends.GetPersonaName());
                LogUser(SteamFriends.GetPersonaName(), SteamUser.GetSteamID().ToString());
            }
        }

        internal override bool PlatformIsReady()
        {
            m_platformIsReady = SteamManager.Initialized;

            if (!UserIsLogged())
                if (m_platformIsReady)
                    TryToLogDefaultUser();


            // The flag is set even under fake init, so registration is tried at most once per
            // instance.
            if (m_platformIsReady && !steamOverlayActivated)
            {
                if (!SteamManager.fakeSteamInit)
                {
                    Debug.Log("====== Steam Overlay Iniciando");
                    m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
                }
                steamOverlayActivated = true;
            }
            return m_platformIsReady;
        }
        private void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
        {
            if (pCallback.m_bActive != 0)
                Debug.Log("Steam Overlay has been activated");
            else
                Debug.Log("Steam Overlay has been closed");
            
        }

        bool statChanged;
        public override void Update()
        {
            base.Update();
            if (statChanged)
            {
                // Success clears the flag, while a failed store leaves it set, so the next Update
                // tries again.
                bool success = SteamUserStats.StoreStats();
                if (success)
                    statChanged = false;
            }
        }

        public override void SetAchievement(string achievementID, float amount)
        {
            if(SteamManager.fakeSteamInit)
            {
                Debug.Log("Steam nao foi inicializada, então não vamos pedir para destravar o achievement " + achievementID);
                return;//se nao tivermos inicializado paramos por aqui
            }

            SteamUserStats.SetAchievement(achievementID);

            statChanged = true;
        }

        public override void UpdateStat(StatData sd)
        {
            if (SteamManager.fakeSteamInit)
                return;

            SteamUserStats.SetStat(sd.steamStatID, sd.currentQuantity);
            statChanged = true;
        }
    }
}
