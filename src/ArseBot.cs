/*
 * Before normal movement runs, each movement step points the desired direction straight at the
 * main player.
 */
using UnityEngine;

public class ArseBot : ActorCCB
{
    public override void UpdateMovement()
    {
        Vector3 delta = MainPlayer.instance.transform.position - transform.position;
        directionDesired = delta.normalized;
        base.UpdateMovement();
    }
}
