/*
 * An enemy controller with two attack modes. Mode 0 uses the base hostile behaviour.
 * TargetIsNotAvailable switches to mode 1 when the target is more than attackRange + 12 away (if
 * usesAltFire is set) or is blocked by geometry. In mode 1 the mecha stands still and aims. Its
 * primary weapon is held off, and it fires weapon 1 during the last half second of
 * altAttackTimeCheck before returning to mode 0. Every bullet fired is arced toward the last known
 * target position.
 */
using UnityEngine;
using zl;

public class Controller_Mecha : Controller_BaseEnemy
{
    Vector3 lastFirePos = Vector3.zero;

    public Animator animator;

    int attackType = 0;

    internal override void InitHostileState()
    {
        base.InitHostileState();
        attackType = 0;
    }

    public float altAttackTimeCheck = 1.5f;
    public bool usesAltFire = true;

    public override void UpdateHostileState()
    {
        if (TargetIsNotAvailable())
        {
            EndHostileState();
            return;
        }

        if (attackType == 0)
        {
            base.UpdateHostileState();
        }
        else if (attackType == 1)
        {
            AimWeaponToTarget();

            lastFirePos = target.GetCenterPos();

            actor.AimToPosition(lastFirePos);

            actor.GetCommandFire(0, false);
            actor.SetActorByControl(0, 0);

            altAttackTime -= Time.deltaTime;

            // With altAttackTimeCheck at 1.5, weapon 1 is held from 1.0 to 1.5 seconds after
            // entering mode 1. It is then released as the mecha sits back down.
            if (altAttackTime < 0)
            {
                attackType = 0;
                animator.SetBool("IsStanding", false);
                actor.GetCommandFire(1, false);
            }
            else if (altAttackTime < 0.5f)
            {
                actor.GetCommandFire(1, true);
            }
        }
    }

    internal override void GetBulletFiredJustBecause(Bullet btest)
    {
        base.GetBulletFiredJustBecause(btest);

        if (target != null)
            lastFirePos = target.GetCenterPos();

        // If the target is gone, the last stored position is used, so the arc still has an aim
        // point.
        btest.SetArcToTargetPos(lastFirePos);
    }

    internal override bool TargetIsNotAvailable()
    {
        // StartStandardB is called before the target is reported unavailable.
        if (target == null || !target.IsAlive())
        {
            StartStandardB();
            return true;
        }

        this.targetDistance = Vector3.Distance(actor.GetCenterPos(), target.GetCenterPos());

        // This runs as a side effect of an availability check and can change the attack mode. The
        // visibility test runs only when the distance test fails, and only in mode 0, so mode 1 is
        // never restarted while active.
        if (attackType == 0 && ((usesAltFire && targetDistance > attackRange + 12) || TargetIsNotVisible()))
        {
            InitAlternativeAttack();
            return false;
        }

        return false;
    }

    float altAttackTime = 0;

    void InitAlternativeAttack()
    {
        attackType = 1;

        altAttackTime = altAttackTimeCheck;

        animator.SetBool("IsStanding", true);
    }

    float raycastTimer;

    private bool TargetIsNotVisible()
    {
        // The raycast runs at most once a second. Between raycasts this returns false.
        raycastTimer -= Time.deltaTime;

        if (raycastTimer < 0)
        {
            raycastTimer = 1;

            Vector3 ap = actor.GetCenterPos();

            Vector3 dir = (target.GetCenterPos() - ap);
            RaycastHit rhit;

            // A hit closer than the target distance minus 2 counts as blocked. With a target 20
            // units away, a hit at 15 means the target can't be seen.
            if (Physics.Raycast(ap,
                dir, out rhit, 128, LayerData.LayersToIgnoreGeneral())
                && rhit.distance < (targetDistance - 2))
            {
                return true;
            }
        }

        return false;
    }
}
