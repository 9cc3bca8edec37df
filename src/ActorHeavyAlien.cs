/*
 * Steers like its mecha base and also scrolls a tread texture at a speed set by the input. For
 * example, inputs (0.5, -0.3) give a speed of 0.8 and a scroll of -3.2.
 */
using RootMotion.FinalIK;
using UnityEngine;

public class ActorHeavyAlien : ActorMecha
{
    public MoveUV moveTreadsUV;

    public override void SetActorByControl(float xInput, float yInput)
    {
        if (!IsAlive())
            return;
        Vector3 vector = transform.position;
        float xx = Mathf.Abs(xInput);
        float yy = Mathf.Abs(yInput);
        float speed = xx + yy;
        base.SetActorByControl(xx, yy);
        vector.x += xInput;
        vector.z += yInput;
        moveTreadsUV.moveVector.y = speed * -4f;
    }
}
