/*
 * Serializable pairing of an enemy type with the prefab spawned for it.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyRoosterData
{
    public EnemyRef.EnemyType enemyType;

    public GameObject enemyRef;
}
