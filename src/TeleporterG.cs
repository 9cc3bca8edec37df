/*
 * Moves the main player to positionToTeleport when the player's own object enters this trigger;
 * other colliders are ignored.
 */
using UnityEngine;

public class TeleporterG : MonoBehaviour
{
    public Transform positionToTeleport;

    void OnTriggerEnter(Collider other)
    {
        if (MainPlayer.instance != null && other.gameObject == MainPlayer.instance.gameObject)
        {
            MainPlayer.instance.SetPosition(positionToTeleport.transform.position);
        }
    }
}
