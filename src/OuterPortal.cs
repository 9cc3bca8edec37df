/*
 * Returns an object to the portal's return point. TeleportThis reparents the object under the
 * portal's parent and moves both it and the main player to returnPosRef. It then turns the object
 * to face opposite the portal's forward. In city mode it first reactivates the portal's parent,
 * and a coroutine then closes the city, unloads unused assets and forces a garbage collection,
 * each step one frame apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OuterPortal : MonoBehaviour
{
    public static OuterPortal instance;
    public Transform returnPosRef;

    private void Awake()
    {
        instance = this;
    }

    internal static void TeleportThis(GameObject gameObject)
    {
        if (StageMotherSystem.CityMode)
        {
            OuterPortal.instance.transform.parent.gameObject.SetActive(true);
        }
        var pos = instance.returnPosRef.position;
        gameObject.transform.parent = instance.transform.parent;
        MainPlayer.instance.SetPosition(pos);
        gameObject.transform.position = pos;
        // Looking at a point 16 units along the portal's negative forward makes the object face
        // away from the portal.
        gameObject.transform.LookAt(gameObject.transform.position + instance.transform.forward * -16);
        instance.StartCoroutine(instance.CloseCityNextFrame());
    }

    public IEnumerator CloseCityNextFrame()
    {
        // Waiting one frame lets the teleport settle before the city is closed.
        yield return null;
        if (StageMotherSystem.CityMode)
        {
            StageMotherSystem.CloseCity();
            yield return null;
            Resources.UnloadUnusedAssets();
            yield return null;
            System.GC.Collect();
        }
    }
}
