/*
 * Placeholder marker that spawns the real enemy for its type and team at its own transform in
 * Awake. When a stage system exists, the enemy stays inactive until the stage center comes within
 * 64 units along Z. In the editor, it draws a colour-coded arrow and capsule.
 */
using UnityEngine;

public class EnemyRef : MonoBehaviour
{
    public enum EnemyType
    {
        standard,
        standardAlt,
        Gimmick,
        Heavy
    }

    public enum EnemyTeam
    {
        MainForce,
        AltForce,
        Hellforce
    }

    public enum AIMode
    {
        standard,
        sniper
    }

    public EnemyType enemyType;

    public EnemyTeam enemyTeam;

    public AIMode aiMode;

    /// <summary>
    /// Set to true whenever there is nothing left to release, so that Update never touches the
    /// spawned instance again.
    /// </summary>
    private bool released = false;

    private GameObject spawnedEnemy;

    private void OnDrawGizmos()
    {
        if (enemyType == EnemyType.standard)
        {
            Gizmos.color = Color.white;
        }
        else if (enemyType == EnemyType.standardAlt)
        {
            Gizmos.color = Color.gray;
        }
        else if (enemyType == EnemyType.Gimmick)
        {
            Gizmos.color = Color.cyan;
        }
        else if (enemyType == EnemyType.Heavy)
        {
            Gizmos.color = Color.magenta;
        }
        zl.u.DrawArrow(base.transform.position, base.transform.forward * 2f);
        zl.u.DrawWireCapsule(base.transform.position, 2f, 0.5f);
    }

    private void Update()
    {
        // Releases once the stage center's Z passes this marker's Z minus 64; for a marker at z
        // 200, that happens past z 136.
        if (!released && StageMotherSystem.GetCurrentCenter().z > base.transform.position.z - 64f)
        {
            spawnedEnemy.SetActive(value: true);
            released = true;
        }
    }

    private void Awake()
    {
        GameObject enemy = GameSetupData.GetEnemy(enemyType, enemyTeam);
        if (enemy)
        {
            spawnedEnemy = Object.Instantiate(enemy, base.transform.position, base.transform.rotation, base.transform.parent);
            // Copies the prefab's name so that the clone has no "(Clone)" suffix.
            spawnedEnemy.name = enemy.name;
            if (StageMotherSystem.instance != null)
            {
                // Kept hidden until Update releases it.
                spawnedEnemy.SetActive(value: false);
            }
            else
            {
                released = true;
            }
        }
        else
        {
            released = true;
        }
    }
}
