/*
 * Moves an actor through a CharacterController. Each UpdateMovement adds gravity to a vertical
 * speed, scales the desired direction by move speed, adds an external force that decays on every
 * call, and moves once by the total. The class also halves the capsule for crouching, pushes light
 * rigidbodies it walks into, and gives centre points used as hit targets.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;



public class ActorCCB : Actor{
    UnityEngine.CharacterController characterController;
    internal bool underGravity = true;
    float gravity = 1;
    internal float velY;
    Vector3 lastframepos;
    Vector3 Velocity;
    float velocity;

    public override void AwakeZL()
    {
        base.AwakeZL();
        characterController = GetComponent<CharacterController>();
    }

    internal override void SetPositionAndRotationByRef(Transform refTransform)
    {
        base.SetPositionAndRotationByRef(refTransform);
        velY = 0;
    }

    public override void UpdateMovement()
    {
        // Movement is skipped while paused, while a stage loads, or when the actor is disabled or
        // locked. velY and forces keep their values during that time.
        if (Time.timeScale == 0){
            return;
        }
        if (StageMotherSystem.isLoading && StageMotherSystem.instance){
            return;
        }
        if (!enabled){
            return;
        }
        if (movementLock){
            return;
        }
        if (underGravity){
            if (!characterController.isGrounded){
                gravity = Physics.gravity.y;
                // Gravity applies at double strength: with a gravity y of -9.81, velY falls by
                // about 19.6 per second while airborne.
                velY += gravity * Time.deltaTime * 2;
            }else if (velY < 0){
                FlagTouchedGround();
                velY = 0;
            }
        }
        // Crouched movement on the ground runs at 60% speed.
        if (isCrouching && IsGrounded()){
            desiredDirectionFinal = directionDesired * moveSpeed * 0.6f;
        }else{
            desiredDirectionFinal = directionDesired * moveSpeed;
        }

        Vector3 getDirectionedForce = GetDirectionForce();
        // The full force is used for this move, then stored at 50% for the main player or 80% for
        // others. A force of 10 on the main player becomes 5, then 2.5.
        desiredDirectionFinal += getDirectionedForce;

        if (isMainPlayer){
            getDirectionedForce *= 0.5f;
        }else{
            getDirectionedForce *= 0.8f;
        }
        
        //  CLEAN OUT SOME DECIMAL VALUES
        if (getDirectionedForce.magnitude < inputTolerance){
            // Small leftovers snap to zero so the force ends instead of shrinking forever.
            getDirectionedForce = Vector3.zero;
        }
        SetDirectionForce(getDirectionedForce);

        desiredDirectionFinal.y += velY;
        characterController.Move(desiredDirectionFinal * Time.deltaTime);
    }

    internal virtual void FlagTouchedGround()
    {
    }

    internal override void SetPosition(Vector3 p)
    {
        // The controller is turned off for the move, since an enabled CharacterController can
        // overwrite a direct position change.
        characterController.enabled = false;
        transform.position = p;
        characterController.enabled = true;
    }

    internal override void SetJump(float jumpSpeed)
    {
        // For example, SetJump(2) gives velY 3.
        velY = jumpSpeed * 1.5f;
    }

    void OnControllerColliderHit(ControllerColliderHit collision)
    {
        // Only non-kinematic rigidbodies of mass 500 or less are pushed.
        if (collision.rigidbody == null || collision.rigidbody.isKinematic || collision.rigidbody.mass > 500){
            return;
        }
        // Hits made while moving downward, such as standing on a body, push nothing.
        if (collision.moveDirection.y < -.05f){
            return;
        }

        // The push follows the actor's intended movement, not the contact normal.
        Vector3 pushDir = desiredDirectionFinal;
        
        collision.rigidbody.AddForce(pushDir * 50 * Time.deltaTime, ForceMode.Impulse);
    }

    public virtual void LockPlayer(bool lockIt)
    {
        characterController.enabled = !lockIt;
    }

    internal override Vector3 GetSpeed()
    {
        Vector3 velu = characterController.velocity;
        // Horizontal velocity comes from the controller and vertical velocity from velY.
        velu.y = velY;
        return velu;
    }

    float originalHeight = -1;
    Vector3 originalCenter;
    bool isCrouching;
    internal override void SetCrouching(bool isCrouching)
    {
        this.isCrouching = isCrouching;
        // The standing size is captured only on the first call, so crouching always halves that
        // size and never an already halved one.
        if (originalHeight < 0){
            originalHeight = characterController.height;
            originalCenter = characterController.center;
        }
        if (isCrouching){
            characterController.height = originalHeight * 0.5f;
            characterController.center = originalCenter * 0.5f;
        }else{
            characterController.height = originalHeight;
            characterController.center = originalCenter;
        }
    }

    internal Vector3 GetDumbCenterPos()
    {
        return transform.position + characterController.center;
    }

    //  determine hit target center spot
    public override Vector3 GetCenterPos()
    {
        // With center (0,1,0), scale y of 1 and height 2, the target is 1.5 above the pivot.
        Vector3 toRet = transform.position + ((characterController.center * transform.localScale.y) + Vector3.up * (characterController.height * 0.25f));
        return toRet;
    }

    public override void ResetMomentum()
    {
        //  STOP DIRECTION
        directionDesired = default(Vector3);

        //  STOP ANY FORCES
        SetDirectionForce(Vector3.zero);

        //  STOP YY
        velY = 0;

        // Movement held by the attached controller is cleared as well, when one exists.
        if (controller){
            controller.ResetMovement();
        }
    }

    public virtual void ResetGeneralAndDirection()
    {
        ResetMomentum();
    }

    internal override bool IsGrounded()
    {
        // The actor is grounded if either the base check or the CharacterController reports it.
        return base.IsGrounded() || characterController.isGrounded;
    }
}
