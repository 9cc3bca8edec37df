/*
 * Snaps its position to another transform each LateUpdate, after that frame's Update movement.
 */
using UnityEngine;

public class FollowTransform : MonoBehaviour
{
    public Transform transformToFollow;

    void LateUpdate()
    {
        transform.position = transformToFollow.position;
    }
}
