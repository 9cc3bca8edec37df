/*
 * Keeps the enemy count constant. Start records each starting enemy's position as a spawn point
 * and sets the count. Update replaces every destroyed enemy with a random prefab from enemyRooster
 * at a random recorded point, with a teleport effect.
 */
using UnityEngine;
using zl;
using System.Collections.Generic;

public class InfiniteEnemyCreator : MonoBehaviour
{
    public List<GameObject> currentEnemies;
    public GameObject[] enemyRooster;

    Vector3[] positions;
    int maxEnemies;

    float checkTimer;

    // Use this for initialization
    void Start()
    {
        maxEnemies = currentEnemies.Count;
        positions = new Vector3[maxEnemies];
        for (int i = 0; i < maxEnemies; i++)
        {
            positions[i] = currentEnemies[i].transform.position;
        }
    }

    // Update is called once per frame
    void Update()
    {
        checkTimer -= Time.deltaTime;
        // checkTimer is not refilled here, so once below zero the scan runs every frame.
        if (checkTimer < 0)
        {
            // Walking backwards keeps indices valid while RemoveAt shrinks the list; Unity's ==
            // null also catches destroyed objects.
            for (int i = currentEnemies.Count-1 ; i >= 0; i--)
            {
                if (currentEnemies[i] == null)
                {
                    currentEnemies.RemoveAt(i);
                    CreateNemEnemy();
                }
            }
        }
    }

    void CreateNemEnemy()
    {
        var newEnemy = Instantiate<GameObject>(enemyRooster[Utils.Random(0, enemyRooster.Length)]);
        newEnemy.transform.parent = transform;
        newEnemy.transform.position = positions[Utils.Random(0, positions.Length)];
        currentEnemies.Add(newEnemy);

        PoolManager.instance.ShowTeleportEffect(newEnemy.transform.position);
    }
}
