/*
 * Drives a rat-like enemy on top of ActorCCB: movement input feeds both the base controller and
 * the animator's moveSpeed, and a fire command starts a leaping attack. While the leap flag is
 * set, UpdateZL keeps pushing the base controller until FlagTouchedGround clears the flag. The
 * attack flag blocks further fire commands until its countdown runs out. Death hides a marked
 * object and plays the kill animation; when a ragdoll helper exists, it also hands the body to the
 * ragdoll and destroys the actor.
 */
using UnityEngine;
using zl;
using RootMotion.Dynamics;
using InControl;

public class ActorRat : ActorCCB
{
    public Animator animator;
    bool onAttackState;
    public float jumpAttackStrength = 2f;
    public RagdollHelper ragdollHelper;
    public GameObject disableOnKill;
    float attackInterval = 1f;
    bool onJump;
    Vector3 jumpDir;

    public override void AwakeZL()
    {
        base.AwakeZL();
        // The ragdoll starts disabled so the animated body drives the rat until Die turns it back
        // on.
        if (ragdollHelper)
            ragdollHelper.EnableRagdoll(false);
    }

    internal void SetAnimatorFloat(string parameter, float value)
    {
        animator.SetFloat(parameter, value);
    }

    public override void SetActorByControl(float xInput, float yInput)
    {
        if (!IsAlive())
        {
            return;
        }

        Vector3 localDesired = transform.position;

        float xAbs = Mathf.Abs(xInput);
        float yAbs = Mathf.Abs(yInput);
        // Animator speed is the sum of both magnitudes, so input (-0.5, 0.7) gives 1.2.
        float speed = xAbs + yAbs;

        base.SetActorByControl(xAbs, yAbs);
        localDesired.x += xInput;
        localDesired.z += yInput;

        SetAnimatorFloat("moveSpeed", speed);
    }
   
    public override void UpdateZL()
    {
        if (onJump)
        {
            if (isAlive)
            {
                base.SetActorByControl(0f, jumpAttackStrength);
            }
        }
        base.UpdateZL();
        if (onAttackState)
        {
            // Counts down from the 2 set in GetCommandFire; once it drops below zero, the next
            // fire command is accepted.
            attackInterval = attackInterval - Time.deltaTime;
            if (attackInterval < 0f)
            {
                onAttackState = false;
            }
        }
    }

    public override void Die()
    {
        if (!IsAlive())
        {
            return;
        }
        if (disableOnKill)
        {
            disableOnKill.SetActive(false);
        }
        base.SetActorByControl(0f, 0f);
        base.Die();
        animator.SetTrigger("SetKilled");

        if (ragdollHelper)
        {
            ragdollHelper.EnableRagdoll(true, rigid, directionDesired * Utils.Random(2, 6) + Vector3.up * Utils.Random(3f, 6f), transform.position + Utils.RandomVec3(5f, 5f, 5f), Utils.Random(2,3));
            for (int i = 0; i < 6; i++)
            {
                PoolManager.CreateElementalAt(transform.position + Utils.RandomVec3(0.5f), PoolManager.ElementType.Blood, false);

            }
            // Reparenting before Destroy keeps the ragdoll alive when this actor's object is
            // removed; without a ragdoll helper the object is not destroyed.
            ragdollHelper.transform.parent = transform.parent;
            Destroy(gameObject);
        }
    }

    public override float ApplyDamage(float damage, bool isArmorPiercing = false)
    {
        PoolManager.PlayFleshContactSoundAt(transform.position);
        return base.ApplyDamage(damage, isArmorPiercing);
    }
    
    internal override void FlagTouchedGround()
    {
        base.FlagTouchedGround();
        onJump = false;
    }

    public override void GetCommandFire(int trigger, bool pressed)
    {
        if (!IsAlive() || onAttackState)
        {
            return;
        }
        jumpDir = transform.forward;
        base.SetActorByControl(jumpAttackStrength, 0f);
        onJump = true;
        transform.position = transform.position + Vector3.up * 0.2f;
        SetJump(3.5f);
        onAttackState = true;
        animator.SetTrigger("SetAttack");
        attackInterval = 2f;
    }
}
