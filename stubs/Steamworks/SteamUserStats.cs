// Stands in for Steamworks.NET's SteamUserStats: achievements and int stats kept in memory; GetAchievement and GetStat read them back.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        static readonly Dictionary<string, bool> achievements = new Dictionary<string, bool>();
        static readonly Dictionary<string, int> stats = new Dictionary<string, int>();
        static int storeCount;

        public static bool SetAchievement(string pchName)
        {
            if (pchName == null)
                return false;
            achievements[pchName] = true;
            return true;
        }

        // False when the achievement was never set; pbAchieved then is false.
        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = false;
            return pchName != null && achievements.TryGetValue(pchName, out pbAchieved);
        }

        public static bool SetStat(string pchName, int nData)
        {
            if (pchName == null)
                return false;
            stats[pchName] = nData;
            return true;
        }

        // False when the stat was never set; pData then is 0.
        public static bool GetStat(string pchName, out int pData)
        {
            pData = 0;
            return pchName != null && stats.TryGetValue(pchName, out pData);
        }

        // Nothing to upload: counts the calls (see StoreCount) and succeeds.
        public static bool StoreStats()
        {
            storeCount++;
            return true;
        }

        // Not a Steam call: how many times StoreStats has run, for tests.
        public static int StoreCount => storeCount;

        // Clears the stats, the stored achievements (when bAchievementsToo) and the StoreStats count.
        public static bool ResetAllStats(bool bAchievementsToo)
        {
            stats.Clear();
            if (bAchievementsToo)
                achievements.Clear();
            storeCount = 0;
            return true;
        }
    }
}
