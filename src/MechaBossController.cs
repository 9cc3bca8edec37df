/*
 * Drives a flying boss through timed attack patterns inside a rectangular arena, whose centre is
 * shifted into world space on the first hostile update. Each hostile update either steers the boss
 * back when it strays or runs the current pattern. Pattern 0 fires weapon slot 1 while facing the
 * target. Pattern 1 flies to a far arena point and then fires weapon slot 0. Pattern 2 makes the
 * same flight and then spawns bats. When the pattern timer runs out, a new pattern is rolled.
 */
using UnityEngine;

public class MechaBossController : Controller_BaseEnemy
{
    public Animator animator;
    int attackType;

    /// <summary>
    /// Arena centre: an offset from the boss until BootUp adds its position, and world space after
    /// that.
    /// </summary>
    public Vector3 areaBounds;

    public Vector3 boundsWid;

    public float flySpeed = 6f;

    bool awaken;

    Vector3 targetPos;
    /// <summary>
    /// Phase shared by patterns 1 and 2: 0 means flying to targetPos, 1 means engaging from where
    /// the boss is.
    /// </summary>
    int at1state;
    float hostileTime;

    /// <summary>
    /// While this is positive, the boss stays in the retreat branch even after re-entering the
    /// arena, with both weapons released.
    /// </summary>
    float outsideTimer;

    bool fireEngaged;
    float attackPatternTimer;

    public GameObject batRef;

    public Transform minionSpawnRef;

    float minionSpawnTimer;

    Vector3 lastFirePos = Vector3.zero;

    public float altAttackTimeCheck = 1.5f;

    float flenda;

    int flyAttackState;

    public bool usesAltFire = true;

    float altAttackTime;

    float raycastTimer;

    void OnDrawGizmosSelected()
    {
        Vector3 area = areaBounds;
        if (!awaken)
            area = area + transform.position;

        Gizmos.color = Color.gray;
        Gizmos.DrawWireCube(area, boundsWid);
    }

    bool IsInsideBounds()
    {
        // Tests only x and z, allowing half the width on each side. A centre x of 10 with width 20
        // accepts 0 < x < 20.
        if (transform.position.x > areaBounds.x - (boundsWid.x * 0.5f) && transform.position.x < areaBounds.x + (boundsWid.x * 0.5f)
            && transform.position.z > areaBounds.z - (boundsWid.z * 0.5f) && transform.position.z < areaBounds.z + (boundsWid.z * 0.5f))
        {
            return true;
        }

        return false;
    }

    bool IsInsideBoundsRelaxed()
    {
        // Inner zone with a quarter width on each side: a width of 20 around 10 accepts 5 < x <
        // 15.
        if (transform.position.x > areaBounds.x - (boundsWid.x * 0.25f) && transform.position.x < areaBounds.x + (boundsWid.x * 0.25f)
            && transform.position.z > areaBounds.z - (boundsWid.z * 0.25f) && transform.position.z < areaBounds.z + (boundsWid.z * 0.25f))
        {
            return true;
        }

        return false;
    }

    void BootUp()
    {
        // Runs once, since a second call would shift the arena again.
        if (awaken)
            return;
        awaken = true;
        areaBounds += transform.position;
    }

    internal override void InitHostileState()
    {
        base.InitHostileState();
        RollLuckForNewAttack();
    }

    void InitAttackZero()
    {
        attackType = 0;
        attackPatternTimer = 8;
        animator.SetTrigger("mechaRockets");
    }

    void RollLuckForNewAttack()
    {
        // Releases weapon slot 0 so it doesn't keep firing into the next pattern.
        actor.GetCommandFire(0, false);
        int rand = zl.Utils.Random(0, 3);
        Debug.Log("next " + rand.ToString());
        if (rand == 0)
        {
            InitAttackZero();
            return;
        }

        if (rand == 1)
        {
            InitAttackOne();
            return;
        }

        InitAttackMinions();
    }

    void InitAttackOne()
    {
        attackType = 1;
        attackPatternTimer = 8;

        targetPos = transform.position;
        // Starts from the boss's own distance, so targetPos moves only if a sample lies farther
        // from the target than the boss does.
        float distMax = (transform.position - target.transform.position).magnitude;

        // Samples 40 random points within ±0.4 of the arena width and keeps the one farthest from
        // the target.
        for (int i = 0; i < 40; i++)
        {
            Vector3 randomPos = areaBounds;
            randomPos.x += zl.Utils.Random(-boundsWid.x * 0.4f, boundsWid.x * 0.4f);
            randomPos.z += zl.Utils.Random(-boundsWid.z * 0.4f, boundsWid.z * 0.4f);

            float distByTarg = (randomPos - target.transform.position).magnitude;
            if (distByTarg > distMax)
            {
                distMax = distByTarg;
                targetPos = randomPos;
            }
        }

        at1state = 0;


        animator.SetTrigger("mechaArtillery");
    }

    void InitAttackMinions()
    {
        InitAttackOne();
        attackType = 2;
        animator.SetTrigger("mechaIddle");
    }

    public override void UpdateHostileState()
    {
        BootUp();

        hostileTime += Time.deltaTime;

        // Ends hostility when the target is missing or dead; otherwise this call also refreshes
        // targetDistance.
        if (TargetIsNotAvailable())
        {
            EndHostileState();
            return;
        }

        attackPatternTimer -= Time.deltaTime;

        Debug.Log("atptimer: " + attackPatternTimer.ToString() + " currentAttack " + attackType.ToString());
        // When the timer expires, the next pattern is rolled and the rest of this frame is
        // skipped.
        if (attackPatternTimer < 0)
        {
            RollLuckForNewAttack();
            return;
        }

        // Straying takes priority over every pattern. Leaving the full bounds resets a 2 s timer
        // and sets the phase to engaging, so the boss fights from wherever it returns to.
        if (!IsInsideBounds() || outsideTimer > 0)
        {
            if (!IsInsideBounds())
            {
                outsideTimer = 2;
                at1state = 1;
            }

            actor.GetCommandFire(1, false);
            actor.GetCommandFire(0, false);

            outsideTimer -= Time.deltaTime;

            // Steers back only while outside the inner zone; inside it, the boss keeps its heading
            // until the timer lapses.
            if (!IsInsideBoundsRelaxed())
            {
                Vector3 current = transform.forward;
                Vector3 goAway = areaBounds - transform.position;
                Debug.DrawLine(transform.position, areaBounds, Color.white);

                goAway.y = 0;
                goAway.Normalize();

                Vector3 turned = Vector3.Lerp(current, goAway, Time.deltaTime * 6);
                actor.SetActorLookToTarget(transform.position + turned * 10);
            }

            actor.SetActorByControl(0, flySpeed);
            return;
        }

        if (attackType == 0)
        {
            Vector3 dirTar;
            TurnToTarget(4, out dirTar);

            // dot compares the boss's facing with the flat direction to the target. dot2 measures
            // how far below the boss the target lies, with values near 1 meaning almost straight
            // down.
            float dot = Vector3.Dot(transform.forward, dirTar);

            dirTar = target.transform.position - transform.position;
            dirTar.Normalize();

            float dot2 = Vector3.Dot(-transform.up, dirTar);

            // Fires only when the target is within about 60° of facing and more than about 45°
            // away from straight down.
            if (dot > 0.5f && dot2 < 0.7f)
            {
                lastFirePos = target.GetCenterPos();
                actor.AimToPosition(lastFirePos);
                actor.GetCommandFire(1, true);
                fireEngaged = true;
            }
            else
            {
                actor.GetCommandFire(1, false);
                // As soon as firing stops after a burst, the boss spends 3 s in the retreat
                // branch.
                if (fireEngaged)
                {
                    fireEngaged = false;
                    outsideTimer = 3;
                }
            }

            actor.SetActorByControl(0, flySpeed);
            return;
        }


        if (attackType == 1)
        {
            if (at1state == 0)
            {
                Vector3 current = transform.forward;
                Vector3 goAway = targetPos - transform.position;
                goAway.y = 0;

                float dist = goAway.magnitude;

                goAway.Normalize();

                Vector3 turned = Vector3.Lerp(current, goAway, Time.deltaTime * 4);
                actor.SetActorLookToTarget(transform.position + turned * 10);

                actor.SetActorByControl(0, flySpeed);

                // Arriving within 4 flat units, or crossing the bounds, switches to engaging with
                // 4 s left. While flying, the timer is held at 7, so travel alone can't expire it.
                if (dist < 4 || !IsInsideBounds())
                {
                    at1state = 1;
                    attackPatternTimer = 4;
                }
                else
                    attackPatternTimer = 7;

                return;
            }
            else if (at1state == 1)
            {
                Vector3 dirTar;
                TurnToTarget(4, out dirTar);

                float dot = Vector3.Dot(transform.forward, dirTar);

                dirTar = target.transform.position - transform.position;
                dirTar.Normalize();

                float dot2 = Vector3.Dot(-transform.up, dirTar);

                if (dot > 0.5f && dot2 < 0.7f)
                {
                    lastFirePos = target.GetCenterPos();
                    actor.AimToPosition(lastFirePos);
                    actor.GetCommandFire(0, true);

                    fireEngaged = true;

                    return;
                }

                actor.GetCommandFire(0, false);

                // With the target well below, the pattern timer runs five times as fast (the
                // normal 1× plus 4× here), so the pattern ends sooner.
                if (dot2 >= 0.6f)
                {
                    attackPatternTimer -= Time.deltaTime * 4;
                    return;
                }
            }
        }
        else
        {
            if (at1state == 0)
            {
                Vector3 current = transform.forward;
                Vector3 goAway = targetPos - transform.position;
                goAway.y = 0;

                float dist = goAway.magnitude;

                goAway.Normalize();

                Vector3 turned = Vector3.Lerp(current, goAway, Time.deltaTime * 4);
                actor.SetActorLookToTarget(transform.position + turned * 10);

                actor.SetActorByControl(0, flySpeed);

                if (dist < 4 || !IsInsideBounds())
                {
                    at1state = 1;
                    attackPatternTimer = 7;
                }
                else
                    attackPatternTimer = 7;

                return;
            }
            else if (at1state == 1)
            {
                Vector3 dirTar;
                TurnToTarget(4, out dirTar);

                float dot = Vector3.Dot(transform.forward, dirTar);

                dirTar = target.transform.position - transform.position;
                dirTar.Normalize();

                float dot2 = Vector3.Dot(-transform.up, dirTar);

                // Spawns bats whatever the boss is facing; the turn above still keeps it tracking
                // the target.
                CreateNewBat();
            }
        }
    }

    void CreateNewBat()
    {
        // Throttles spawning: a bat appears on a call that finds the timer at zero or below. The
        // timer is then counted down over about one second of calls before the next spawn.
        if (minionSpawnTimer <= 0)
        {
            minionSpawnTimer = 1;
        }
        else
        {
            minionSpawnTimer -= Time.deltaTime;
            return;
        }

        GameObject batObj = Instantiate(batRef);
        ActorBat bat = batObj.GetComponent<ActorBat>();
        // Follower mode is on and the controller disabled while the bat is positioned, parented
        // and renamed; both are restored afterwards.
        bat.EnableFollowerMode(true);


        Controller_BaseEnemy controller = batObj.GetComponent<Controller_BaseEnemy>();
        controller.enabled = false;

        batObj.transform.position = minionSpawnRef.position;
        batObj.transform.parent = transform.parent;
        batObj.name = batRef.name;

        controller = bat.GetComponent<Controller_BaseEnemy>();
        controller.enabled = true;

        bat.EnableFollowerMode(false);
        controller.viewDistance = 666;
        controller.GetTarget(target);
    }



    void TurnToTarget(float speed, out Vector3 targetDir)
    {
        Vector3 current = transform.forward;
        Debug.DrawLine(transform.position, target.transform.position, Color.magenta);
        targetDir = target.transform.position - transform.position;

        targetDir.y = 0;

        targetDir.Normalize();
        float lerpSpeed = Time.deltaTime * speed;

        Vector3 turned = Vector3.Lerp(current, targetDir, lerpSpeed);
        actor.SetActorLookToTarget(transform.position + turned * 10);
    }

    internal override void GetBulletFiredJustBecause(Bullet btest)
    {
        base.GetBulletFiredJustBecause(btest);
        // Each fired bullet arcs to the target's current centre, or to the last aim point when
        // there is no target.
        if (target != null)
            lastFirePos = target.GetCenterPos();

        btest.SetArcToTargetPos(lastFirePos);
    }

    internal override bool TargetIsNotAvailable()
    {
        if (target == null || !target.IsAlive())
        {
            StartStandardB();
            return true;
        }

        targetDistance = Vector3.Distance(actor.GetCenterPos(), target.GetCenterPos());

        // Parsed as (usesAltFire && farther than attackRange + 12) || TargetIsNotVisible(). When
        // the first part holds, the raycast check isn't called and its timer doesn't tick. Both
        // outcomes return false.
        if (usesAltFire && targetDistance > (attackRange + 12) || TargetIsNotVisible())
        {
            InitAlternativeAttack();
            return false;
        }


        return false;
    }

    void InitAlternativeAttack()
    {
    }

    bool TargetIsNotVisible()
    {
        // Raycasts at most once per second; between casts it reports the target as visible.
        raycastTimer -= Time.deltaTime;
        if (raycastTimer < 0)
        {
            raycastTimer = 1;
            Vector3 firePos = actor.GetCenterPos();
            Vector3 dir = target.GetCenterPos() - firePos;

            RaycastHit hit;
            // Counts as hidden when a hit within 128 units lies more than 2 units short of the
            // target. For a target 20 away, a hit at 15 counts as hidden.
            if (Physics.Raycast(firePos, dir, out hit, 128, LayerData.LayersToIgnoreGeneral())
                && hit.distance < targetDistance - 2)
            {
                return true;
            }
        }



        return false;
    }
}
