/*
 * Keeps a static, z-sorted list of active limit markers. GetLatestLimit uses it to move a chase
 * target back to the nearest marker behind the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScanwallLimit : MonoBehaviour
{
    public static bool onLine = false;
    /// <summary>
    /// Sorted by z in ascending order each time a marker is enabled. Positions are read at that
    /// moment, so moving a marker later does not re-sort the list.
    /// </summary>
    private static List<ScanwallLimit> currentLimits = new List<ScanwallLimit>();

    void OnEnable()
    {
        onLine = true;
        currentLimits.Add(this);
        ReorganizeStaticList();
    }

    void OnDisable()
    {
        // Removing an element keeps the rest in order.
        currentLimits.Remove(this);
    }

    public static Vector3 GetLatestLimit(Vector3 playerPos)
    {
        // Example: limits at z 0, 50 and 100. A player at 70 gets the marker at 50, and a player
        // at -5 gets their own position. With several limits, a player past them all also gets
        // their own position. With a single limit, a player past it gets the limit.
        for (int i = 0; i < currentLimits.Count; i++)
        {
            if (i > 0 && playerPos.z < currentLimits[i].transform.position.z)
            {
                if (currentLimits[i - 1].transform.position.z > playerPos.z)
                    return playerPos;
                return currentLimits[i - 1].transform.position;
            }else if(currentLimits.Count == 1)
            {
                if (playerPos.z > currentLimits[i].transform.position.z)
                {
                    if (currentLimits[i].transform.position.z > playerPos.z)
                        return playerPos;
                    return currentLimits[i].transform.position;
                }
            }
        }

        return playerPos;
    }

    void ReorganizeStaticList()
    {
        List<ScanwallLimit> sortedLimits = new List<ScanwallLimit>();
        // Selection sort: each pass moves the lowest remaining z into the new list.
        while (currentLimits.Count > 0)
        {
            int lowestIndex = 0;
            float lowestZ = 6666666;
            for (int i = 0; i < currentLimits.Count; i++)
            {
                if (currentLimits[i].transform.position.z < lowestZ)
                {
                    lowestZ = currentLimits[i].transform.position.z;
                    lowestIndex = i;
                }
            }
            sortedLimits.Add(currentLimits[lowestIndex]);
            currentLimits.RemoveAt(lowestIndex);
        }


        currentLimits = sortedLimits;
    }

    void OnDestroy()
    {
        // Any one marker being destroyed sets onLine false, even if others remain.
        onLine = false;
    }

    void Update()
    {

    }
}
