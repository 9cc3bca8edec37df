/*
 * Drives a Rigidbody character from two input axes. SetActorByControl builds a desired direction
 * from the transform's forward and right vectors and also moves the transform directly.
 * FixedUpdate turns that direction, plus a decaying push, into the body's velocity and keeps its
 * current vertical speed.
 */
using UnityEngine;
using zl;

public class BaseChar : MonoBehaviour
{
    public float moveSpeed = 200f;
    float inputTolerance = .1f;
    internal Rigidbody rigid;

    Vector3 directionDesired;
    Vector3 directionForce;
    float inputMagnitude;

    void Awake()
    {
        rigid = GetComponent<Rigidbody>();
    }

    void Update()
    {

    }

    void FixedUpdate()
    {
        inputMagnitude = directionDesired.magnitude + directionForce.magnitude;
        if (inputMagnitude > inputTolerance)
        {
            Vector3 nVelocity = directionDesired * moveSpeed;
            nVelocity.y = rigid.velocity.y;
            nVelocity += directionForce;
            // The push shrinks by 10% each physics step (1 → 0.9 → 0.81 …) and snaps to zero once
            // it falls below inputTolerance.
            directionForce *= .9f;
            if (directionForce.magnitude < inputTolerance)
                directionForce = Vector3.zero;
            rigid.velocity = nVelocity;
        }
    }

    public virtual void SetActorByControl(float xInput, float yInput)
    {
        directionDesired = new Vector3();

        directionDesired = this.transform.forward * yInput + this.transform.right * xInput;

        rigid.transform.Translate(directionDesired * Time.deltaTime * 100f, Space.World);
    }
}
