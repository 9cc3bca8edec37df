/*
 * Player actor that signals the IK helper on hard landings and reapplies its rotation after a
 * movement reset.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class ActorCC : ActorPlayerStub{

    internal override void FlagTouchedGround(){
        base.FlagTouchedGround();
        // Only landings while falling faster than 8 per second count.
        if (velY < -8){
            ikBipedHelper.FlagJumpEndTouch();
        }
    }
    public override void ResetGeneralAndDirection()
    {
        base.ResetGeneralAndDirection();
        ApplyCurrentRotation();
    }
}
