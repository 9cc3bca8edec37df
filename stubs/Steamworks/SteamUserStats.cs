// Stands in for Steamworks.NET's SteamUserStats: achievements kept in memory; GetAchievement reads them back.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        static readonly Dictionary<string, bool> achievements = new Dictionary<string, bool>();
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

        // Nothing to upload: counts the calls (see StoreCount) and succeeds.
        public static bool StoreStats()
        {
            storeCount++;
            return true;
        }

        // Not a Steam call: how many times StoreStats has run, for tests.
        public static int StoreCount => storeCount;

        // Clears the stored achievements (when bAchievementsToo) and the StoreStats count.
        public static bool ResetAllStats(bool bAchievementsToo)
        {
            if (bAchievementsToo)
                achievements.Clear();
            storeCount = 0;
            return true;
        }
    }
}
