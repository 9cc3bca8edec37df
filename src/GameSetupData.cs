/*
 * Picks which of three per-episode EnemySetup assets supplies enemies, street tribe packs and
 * barricades. Every static getter reads the episode index from StageMotherSystem, or its
 * randomized index when randomizeEnemies is set, and returns null when no StageMotherSystem
 * exists.
 */
using UnityEngine;

public class GameSetupData : MonoBehaviour
{
    public EnemySetup episode1Enemies;
    public EnemySetup episode2Enemies;
    public EnemySetup episode3Enemies;
    public bool randomizeEnemies;
    public static GameSetupData instance;
    /// <summary>
    /// instance is overwritten on each OnEnable, so the last enabled GameSetupData is the one used.
    /// </summary>
    void OnEnable()
    {
        instance = this;
    }

    internal static GameObject GetEnemy(EnemyRef.EnemyType enemyType, EnemyRef.EnemyTeam enemyTeam)
    {
        int enemyLevel = 0;
        if (StageMotherSystem.instance)
        {
            enemyLevel = StageMotherSystem.instance.episodeIndex;

            // With randomizeEnemies on, randomizedIndex replaces episodeIndex entirely.
            if (instance.randomizeEnemies)
                enemyLevel = StageMotherSystem.instance.randomizedIndex;

            // Index 1 maps to episode2Enemies, 2 to episode3Enemies, and any other value,
            // including 0 or 5, to episode1Enemies.
            if (enemyLevel == 1)
            {
                return instance.episode2Enemies.GetEnemy(enemyType, enemyTeam);
            }
            else
            if (enemyLevel == 2)
            {
                return instance.episode3Enemies.GetEnemy(enemyType, enemyTeam);
            }
            else
            {
                return instance.episode1Enemies.GetEnemy(enemyType, enemyTeam);
            }
        }

        // Null here means no StageMotherSystem exists; callers must handle it.
        return null;
    }

    internal static EnemyTribePack GetStreetTribePack()
    {
        int enemyLevel = 0;
        if (StageMotherSystem.instance)
        {
            enemyLevel = StageMotherSystem.instance.episodeIndex;

            if (instance.randomizeEnemies)
                enemyLevel = StageMotherSystem.instance.randomizedIndex;


            // Same index mapping as GetEnemy.
            if (enemyLevel == 1)
            {
                return instance.episode2Enemies.GetStreetTribePack();
            }
            else
            if (enemyLevel == 2)
            {
                return instance.episode3Enemies.GetStreetTribePack();
            }
            else
            {
                return instance.episode1Enemies.GetStreetTribePack();
            }
        }

        return null;
    }
    internal static GameObject GetBarricade()
    {
        int enemyLevel = 0;
        if (StageMotherSystem.instance)
        {
            enemyLevel = StageMotherSystem.instance.episodeIndex;

            if (instance.randomizeEnemies)
                enemyLevel = StageMotherSystem.instance.randomizedIndex;


            // Same mapping again; the three getters differ only in the EnemySetup method called.
            if (enemyLevel == 1)
            {
                return instance.episode2Enemies.GetBarricade();
            }
            else
            if (enemyLevel == 2)
            {
                return instance.episode3Enemies.GetBarricade();
            }
            else
            {
                return instance.episode1Enemies.GetBarricade();
            }
        }

        return null;
    }
}
