/*
 * Maps an enemy type to a prefab. It returns the first entry with that type, falls back to the
 * first entry, and returns null when the list is empty.
 */
using UnityEngine;

public class EnemyRooster : MonoBehaviour
{
    public EnemyRoosterData[] enemyList;

    public GameObject GetEnemy(EnemyRef.EnemyType enemyType)
    {
        foreach (EnemyRoosterData enemyRoosterData in enemyList)
        {
            if (enemyRoosterData.enemyType == enemyType)
            {
                return enemyRoosterData.enemyRef;
            }
        }
        if (enemyList.Length != 0)
        {
            return enemyList[0].enemyRef;
        }
        return null;
    }
}
