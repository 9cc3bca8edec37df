/*
 * Boss controller that keeps a ring of bats around itself and switches between the base hostile
 * behaviour and a timed ranged attack. A four-stage cycle in UpdateBats spawns twelve bats 0.5 s
 * apart and holds them orbiting for 6 s. It then releases them one at a time every 0.3 s toward
 * the target, waits 5 s, and starts over. TargetIsNotAvailable starts the ranged attack when the
 * target is far or blocked, and the trigger is pressed only while bats are being made or held.
 * After the boss dies, each controller update releases one remaining bat.
 */
using System.Collections.Generic;
using UnityEngine;

public class BatBossController : Controller_BaseEnemy
{
    /// <summary>
    /// 0 runs the base hostile behaviour; 1 runs the timed ranged attack.
    /// </summary>
    int attackType = 0;
    public float altAttackTimeCheck = 1.5f;
    public bool usesAltFire = true;


    public GameObject batRef;

    const int numBatsMax = 12;

    bool creatingBats = false;
    int batsToCreateLeft;
    int attackState = 0;

    ActorHandy handyActor;

    float altAttackTime;
    float raycastTimer = 0f;


    float lastY = 0f;
    float lastYCheckInterval=0f;

    float batCreateTimer = 0f;

    float batsAngleStart = 0f;

    /// <summary>
    /// Bats still steered by the boss; index 0 is the next one released.
    /// </summary>
    List<ActorBat> bats = new List<ActorBat>();

    int stateBat = 0;
    /// <summary>
    /// Stage codes for stateBat, which UpdateBats moves through in order.
    /// </summary>
    int BAT_CREATING = 0;
    int BAT_HOLD = 1;
    int BAT_RELEASE = 2;
    int BAT_HORDE_GO = 3;

    float generalTimer = 0f;
    float batDropTimer = 0f;

    internal override void InitHostileState()
    {
        base.InitHostileState();
        attackType = 0;

        // Once creatingBats is set, entering the hostile state again keeps the running cycle
        // instead of restarting it.
        if (!creatingBats)
        {
            InitBatCreation();
        }
    }

    // INIT BAT CREATION

    void InitBatCreation()
    {
        batsToCreateLeft = numBatsMax;
        creatingBats = true;
        stateBat = BAT_CREATING; // not only, but it begins
    }

    public override void SignMeleeSwing()
    {
        base.SignMeleeSwing();

        Vector3 lfForward = transform.forward;

        if (target)
        {
            lfForward = (target.GetCenterPos() - actor.GetCenterPos());
            lfForward.Normalize();
        }

    }

    public override void UpdateHostileState()
    {
        if (!handyActor) handyActor = actor as ActorHandy;

        // Set on every update, so any inspector value is overridden; TargetIsNotAvailable adds 12,
        // which makes 44 the far threshold.
        attackRange = 32;

        if (attackType == 0)
        {
            base.UpdateHostileState();
        }
        else if (attackType == 1)
        {
            AimWeaponToTarget();
            // Requires the actor to be an ActorHandy with an equipped pickup and a non-null
            // target.
            handyActor.equippedPickup.SetTargetOverride(target.GetCenterPos());
            actor.AimToPosition(target.GetCenterPos() + new Vector3(0f,16f,0f));
            // The trigger is released each frame and pressed again only in the last half second,
            // and only in the creating or hold stage; with altAttackTimeCheck 1.5 that window
            // opens after 1 s.
            actor.GetCommandFire(0, false);
            altAttackTime -= Time.deltaTime;
            if (altAttackTime < 0)
            {
                attackType = 0;
                actor.GetCommandFire(0,false);
            }
            else if (altAttackTime < 0.5f)
            {
                // FIRE!
                if (stateBat == BAT_CREATING || stateBat == BAT_HOLD) {
                    actor.GetCommandFire(0, true);
                } else
                {
                    actor.GetCommandFire(0, false);
                }
            }
        }
    }

    internal override void GetBulletFiredJustBecause(Bullet btest)
    {
        // SIGN TO CREATE WITH SPECIFIC FUNCTION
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

        // Both tests need usesAltFire; the method still returns false, so the target counts as
        // available.
        if ((usesAltFire && targetDistance > attackRange + 12f) || (usesAltFire && TargetIsNotVisible()))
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
        // Raycasts at most once per second, and frames between checks report the target as
        // visible. A hit nearer than the target distance minus 2 means something blocks the line.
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

    public override void UpdateController()
    {
        base.UpdateController();

        if (actor.IsAlive())
        {
            UpdateBats();

            // Once a second, a downward ray of up to 12 units sets a minimum height of ground plus
            // 2.35; while the boss is below it, each update requests a jump.
            lastYCheckInterval -= Time.deltaTime;

            if (lastYCheckInterval < 0)
            {
                RaycastHit rt;
                if (Physics.Raycast(transform.position, Vector3.down, out rt, 12f,LayerData.LayersToIgnoreGeneral()  )  )
                {
                    lastY = rt.point.y + 2.35f;
                }
                lastYCheckInterval = 1f;
            }

            if (transform.position.y < lastY)
            {
                actor.SetJump(2f);
            }
        } else if ( bats != null && bats.Count >0)
        {
            ReleaseNextBat();
        }
    }

    void UpdateBats()
    {
        // generalTimer counts down in every stage but is read only in the hold and horde stages,
        // and each sets it on entry.
        generalTimer -= Time.deltaTime;

        if (stateBat == BAT_CREATING)
        {
            batCreateTimer -= Time.deltaTime;

            // batCreateTimer starts at 0, so the first bat appears at once and twelve bats take
            // about 5.5 s.
            if (batCreateTimer < 0)
            {
                CreateNewBat();
                batCreateTimer = 0.5f;
                batsToCreateLeft--;
                if (batsToCreateLeft <= 0)
                {
                    stateBat = BAT_HOLD;
                    generalTimer = 6f;
                }
            }
        } else if (stateBat == BAT_HOLD)
        {
            if (generalTimer < 0)
            {
                stateBat = BAT_RELEASE;
            }
        } else if (stateBat == BAT_RELEASE)
        {
            batDropTimer -= Time.deltaTime;
            // Release pauses while there is no target; the first tick after the list empties moves
            // to the horde stage.
            if (batDropTimer < 0 && target != null)
            {
                if (bats.Count > 0)
                {
                    ReleaseNextBat();
                } else
                {
                    stateBat = BAT_HORDE_GO;
                    generalTimer = 5f;
                }
                batDropTimer = 0.3f;
            }
        } else if (stateBat == BAT_HORDE_GO)
        {
            if (generalTimer < 0)
            {
                InitBatCreation();
            }
        }

        if (bats.Count > 0)
        {
            // let's ROTATE!
            // let's arrange the bats around
            int batAngleStep = 30;

            int removeBatNext = 0;

            for (int i = 0; i < bats.Count; i++)
            {
                // Dead or destroyed entries stay in the list and keep their angle slot;
                // ReleaseNextBat removes them when their turn comes.
                if (bats[i] == null || !bats[i].IsAlive())
                {
                    removeBatNext++;
                } else
                {

                    Vector3 pos = transform.position + Vector3.up * 2f;
                    float ang = batsAngleStart + batAngleStep * i;
                    Quaternion q = Quaternion.Euler(0f, ang, 0f);
                    Vector3 d = q * Vector3.forward;

                    pos += d * 2f;

                    // Facing uses the step from the old position to the new one, so each bat looks
                    // along its orbit.
                    Vector3 lookToo = pos - bats[i].transform.position;

                    bats[i].transform.position = pos;
                    bats[i].transform.LookAt(bats[i].transform.position + lookToo);


                }
            }

            batsAngleStart += Time.deltaTime * 160f;
        }
    }

    // ReleaseNextBat
    private void ReleaseNextBat()
    {
        // Bats are taken from the front, so they leave in creation order; null or dead entries are
        // removed and nothing more is done.
        ActorBat ab = bats[0];
        bats.RemoveAt(0);

        if (ab == null)
            return;

        if (ab.health <= 0)
            return;

        // Turns back on the AI that CreateNewBat disabled, and gives it a long view distance and
        // the boss's target.
        var cont = ab.GetComponent<Controller_BaseEnemy>();
        cont.enabled = true;
        ab.EnableFollowerMode(false);
        cont.viewDistance = 666f;
        cont.GetTarget(this.target);
    }

    void CreateNewBat()
    {
        GameObject g = Instantiate(batRef);

        ActorBat newBat = g.GetComponent<ActorBat>();

        newBat.EnableFollowerMode(true);
        // The bat's own AI stays off while it orbits, so only UpdateBats moves it.
        g.GetComponent<Controller_BaseEnemy>().enabled = false;

        // position Update
        g.transform.position = transform.position;
        g.transform.parent = transform.parent;
        g.name = batRef.name;

        bats.Add(newBat);
    }
}
