/*
 * Starts the Steam session when it wakes and ends it when destroyed; PlatformSteam asks it whether
 * the session is up. PlatformManager adds it to its own object.
 */
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    static SteamManager s_instance;
    bool m_bInitialized;

    // Set (by the host) when the game should run without Steam: the manager then reports itself
    // initialized without starting a session, and the game queries no Steam API.
    public static bool fakeSteamInit;

    // True once a SteamManager in the scene has woken and started the session (or faked it).
    public static bool Initialized
    {
        get { return s_instance != null && s_instance.m_bInitialized; }
    }

    void Awake()
    {
        if (s_instance != null)
        {
            Destroy(this);
            return;
        }
        s_instance = this;
        m_bInitialized = fakeSteamInit || SteamAPI.Init();
    }

    void Update()
    {
        if (m_bInitialized && !fakeSteamInit)
            SteamAPI.RunCallbacks();
    }

    void OnDestroy()
    {
        if (s_instance != this)
            return;
        s_instance = null;
        if (m_bInitialized && !fakeSteamInit)
            SteamAPI.Shutdown();
    }
}
