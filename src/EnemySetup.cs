/*
 * Holds the enemy lists and spawn options for a level. It resolves enemy prefabs by team and type,
 * and picks a random tribe pack or barricade.
 */
using UnityEngine;
using zl;

public class EnemySetup : MonoBehaviour
{
    public EnemyRooster enemyMain;

    public EnemyRooster enemyAlt;

    public EnemyTribePack[] enemyRooster;

    public GameObject[] barricadeLinks;

    public void Awake()
    {
    }

    internal GameObject GetEnemy(EnemyRef.EnemyType enemyType, EnemyRef.EnemyTeam enemyTeam)
    {
        // Only MainForce uses the main list; AltForce and Hellforce both use the alternate list.
        if (enemyTeam == EnemyRef.EnemyTeam.MainForce)
        {
            return enemyMain.GetEnemy(enemyType);
        }
        return enemyAlt.GetEnemy(enemyType);
    }

    internal EnemyTribePack GetStreetTribePack()
    {
        return enemyRooster[Utils.Random(0, enemyRooster.Length)];
    }

    internal GameObject GetBarricade()
    {
        // A missing or empty barricade list yields null instead of a pick.
        if (barricadeLinks == null || barricadeLinks.Length == 0)
        {
            return null;
        }
        return barricadeLinks[Utils.Random(0, barricadeLinks.Length)];
    }
}
