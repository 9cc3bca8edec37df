/*
 * Enemy controller that adds a lobbed shot to the base behaviour. It switches to attack type 1 for
 * altAttackTimeCheck seconds when the target is beyond attackRange plus 12, or when a
 * once-per-second raycast finds the view blocked. In that mode it aims 16 units above the target
 * and holds fire slot 1 during the last half second. Every bullet it fires is given an arc toward
 * the target's centre.
 */
using UnityEngine;

public class BattleLadieController : Controller_BaseEnemy
{
    int attackType = 0;
    public float altAttackTimeCheck = 1.5f;
    public bool usesAltFire = true;

    float altAttackTime;
    float raycastTimer = 0f;

    internal override void InitHostileState()
    {
        base.InitHostileState();
        attackType = 0;
    }

    public override void UpdateHostileState()
    {
        if (attackType == 0)
        {
            base.UpdateHostileState();
        }
        else if (attackType == 1)
        {
            AimWeaponToTarget();
            actor.AimToPosition(target.GetCenterPos() + new Vector3(0f,16f,0f));
            // Slot 0 is kept released during the whole alternate attack, so only slot 1 fires;
            // slot 1 is released when the timer runs out.
            actor.GetCommandFire(0, false);
            altAttackTime -= Time.deltaTime;
            if (altAttackTime < 0)
            {
                attackType = 0;
                actor.GetCommandFire(1, false);
            }
            else if (altAttackTime < 0.5f)
            {
                // FIRE!
                actor.GetCommandFire(1,true);
            }
        }
    }

    internal override void GetBulletFiredJustBecause(Bullet btest)
    {
        base.GetBulletFiredJustBecause(btest);
        btest.SetArcToTargetPos(target.GetCenterPos());
    }

    internal override bool TargetIsNotAvailable()
    {
        if (target == null || !target.IsAlive())
        {
            StartStandardB();
            return true;
        }

        // if target is a bit too far,
        // attack with special shot
        targetDistance = Vector3.Distance(actor.GetCenterPos(), target.GetCenterPos());

        // Only the distance test checks usesAltFire; a blocked view starts the alternate attack
        // even when usesAltFire is false.
        if ((usesAltFire && targetDistance > attackRange + 12f) || TargetIsNotVisible())
        {
            // init alternative attack if so
            InitAlternativeAttack();
            return false;
        }

        return false;
    }

    private void InitAlternativeAttack()
    {
        attackType = 1;
        altAttackTime = altAttackTimeCheck;
    }

    private bool TargetIsNotVisible()
    {
        // Raycasts at most once per second, and frames between checks count as visible. A hit
        // nearer than the target distance minus 2 counts as blocked.
        raycastTimer -= Time.deltaTime;
        if (raycastTimer < 0)
        {
            raycastTimer = 1f;
            Vector3 myPos = actor.GetCenterPos();
            Vector3 d = target.GetCenterPos() - myPos;
            RaycastHit rt;
            if (Physics.Raycast(myPos, d, out rt, 128, LayerData.LayersToIgnoreGeneral())
                && rt.distance < targetDistance - 2)
            {
                return true;
            }
        }

        return false;
    }
}
