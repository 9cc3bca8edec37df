/*
 * Serializable counter for one stat, tied to an achievement ID.
 */
using UnityEngine;
namespace pan
{
    [System.Serializable]
    public class StatData
    {
        public string id;
        public string steamStatID;
        public string steamAchievementID;

        public int currentQuantity;
        public int quantityToUnlock = 1000;

        public void UpdateStat()
        {
            UpdateStat(1);
        }

        /// <summary>
        /// Every call that leaves the total at or above quantityToUnlock requests the unlock at
        /// 100. With the default 1000, 998 plus 5 gives 1003 and triggers it.
        /// </summary>
        public void UpdateStat(int amount)
        {
            currentQuantity += amount;
            if (currentQuantity >= quantityToUnlock)
            {
                PlatformManager.UnlockAchievement(steamAchievementID, 100);
            }
        }
    }
}
