/*
 * Drives an enemy's behaviour each update, switching between a calm standard state and a hostile
 * state that chases and attacks a target. UpdateController picks the state from ai_State. The
 * standard state checks its senses, then simulated sounds, and otherwise runs a wait-and-wander
 * cycle driven by stdState and dumbTimer. The hostile state waits out a reaction time, then
 * alternates between seek phases (moveDir for moveTime) and attack turns that switch firing on and
 * off. Damage, sightings and GetTarget set currentTargetPriority and enter hostile; losing the
 * target through TargetIsNotAvailable returns to standard via StartStandardB.
 */
using System.Collections.Generic;
using UnityEngine;
using zl;

public class Controller_BaseEnemy : Controller
{
    /// <summary>
    /// Starts at 0, which equals AI_STANDARD because that field is never assigned, so every enemy
    /// begins in the standard state; AI_HOSTILE is 1.
    /// </summary>
    internal int ai_State;
    internal int AI_HOSTILE = 1;
    internal int AI_STANDARD;

    #region Attack Stuff
    public float attackRange = 1.5f;
    public bool canFleeIfLowHealth = true;
    #endregion Attack Stuff
    /// <summary>
    /// TargetIsNotAvailable gives up on a target once it is farther than this many units.
    /// </summary>
    public const float maxEnemyAttackDistance = 36f;
    /// <summary>
    /// Standard sub-state: -1 starts a wait, 0 is waiting, 1 is wandering, and ST_AMBUSH does
    /// nothing. Start sets ST_AMBUSH when flagAmbush is on.
    /// </summary>
    private int stdState = -1;
    public bool flagAmbush;
    private int ST_AMBUSH = 69;
    private SoundBox soundBox;
    private bool soundBoxCached;

    /// <summary>
    /// Looks for a SoundBox on this object first and then on its children, storing whatever it
    /// finds in soundBox.
    /// </summary>
    private SoundBox GetSoundBox()
    {
        if (!soundBoxCached)
        {
            soundBox = GetComponent<SoundBox>();
            if (!soundBox)
            {
                soundBox = GetComponentInChildren<SoundBox>();
            }
        }
        return soundBox;
    }

    private void Start()
    {
        if (flagAmbush)
        {
            stdState = ST_AMBUSH;
        }
    }

    #region Enemy AI Modes
    public enum AI_Mode
    {
        Standard,
        Ambush,
        Sniper,
    }

    public AI_Mode aiMode;

    #endregion Enemy AI Modes

    #region Watch Detection
    /// <summary>
    /// 0 after StartStandardB, 1 from ListenWatchFeel, 2 from ListenWatchFeelForElements, 3 from
    /// damage or GetTarget. RegisterDamage and UpdateHostileState only retarget below certain
    /// levels, so a higher value keeps the current target.
    /// </summary>
    private int currentTargetPriority;

    #endregion Watch Detection
    public ControllerReactionComponent reactionComponent;

    #region BaseEnemy Functions
    /// <summary>
    /// A dead actor gets no update. Stagger takes precedence over both AI states, and UpdateStagger
    /// currently does nothing.
    /// </summary>
    public override void UpdateController()
    {
        if (!actor.IsAlive())
        {
            return;
        }

        if (actor.OnStaggerState())
        {
            UpdateStagger();
        }
        else if (ai_State == AI_STANDARD)
        {
            UpdateStandardState();
        }
        else
        {
            if (ai_State == AI_HOSTILE)
            {
                UpdateHostileState();
            }
        }
    }

   
    /// <summary>
    /// After the base reset, a hostile enemy drops back to standard, clearing its priority and
    /// releasing the trigger.
    /// </summary>
    public override void ResetTargetHunt()
    {
        base.ResetTargetHunt();

        if (IsOnHostileState())
        {
            StartStandardB();
        }
    }

    private void UpdateStagger()
    {
    }

    internal bool IsOnHostileState()
    {
        return ai_State == AI_HOSTILE;
    }
    #endregion BaseEnemy Functions

    #region Equiping

    /// <summary>
    /// Melee pickups set the range to exactly 2. Ranged pickups only raise it to at least 20, so a
    /// range of 1.5 becomes 20 and a range of 35 stays 35.
    /// </summary>
    internal override void EquipedThis(PickupBase pk)
    {
        if (!pk)
            return;

        if (pk.IsMelee())
        {
            attackRange = 2f;
        }
        else
        {
            if (attackRange < 20f)
            {
                attackRange = 20f;
            }
        }
    }


    #endregion Equiping

    #region Damage
    internal override void RegisterDamage(float damage, Vector3 contactPoint, Actor attacker)
    {
        if (reactionComponent)
        {
            reactionComponent.SetDamaged();
        }
        
        base.RegisterDamage(damage, contactPoint, attacker);

        // && binds tighter than ||. A standard enemy reacts to any attacker other than itself. A
        // hostile one reacts only while priority is 2 or lower and the attacker is within 13
        // units.
        if (ai_State == AI_STANDARD && attacker != null && attacker != actor
        || ai_State == AI_HOSTILE && currentTargetPriority <= 2 && attacker != null && attacker != actor && Vector3.Distance(attacker.transform.position, transform.position) < 13f)
        {
            // Yields position + 2 × (contactPoint − position), a point on the side that was hit.
            // For example, at the origin with a hit at (1,0,0), this gives (2,0,0).
            Vector3 pos = transform.position + (transform.position - contactPoint) * -2f;
            GoToPos(pos);
            
            if (attacker != null)
            {
                target = attacker;
                InitHostileState();
                // Priority 3 stops later hits from other attackers from stealing the target,
                // because the hostile branch needs 2 or less.
                currentTargetPriority = 3;
            }
        }
    }
    #endregion Damage

    #region Watch Listen
    public override bool ListenWatchFeelForElements()
    {
        var f = base.ListenWatchFeelForElements();
        if (f)
        {
            currentTargetPriority = 2;
        }
        return f;
    }
    public override bool ListenWatchFeel()
    {
        var g = base.ListenWatchFeel();
        if (g)
        {
            currentTargetPriority = 1;
        }
        return g;
    }
    #endregion Watch Listen

    float dumbTimer;

    Vector3 oldWanderPos;
    /// <summary>
    /// Senses are checked first, then heard sounds, so either one pre-empts wandering. Only
    /// AI_Mode.Standard wanders; Ambush and Sniper enemies just wait to react.
    /// </summary>
    public virtual void UpdateStandardState()
    {
        if (ListenWatchFeelForElements())
        {
            InitHostileState();
            return;
        }
        if (ListenWatchFeel())
        {
            InitHostileState();
            return;
        }


        if (ListenGeneral())
            return;

        if (aiMode == AI_Mode.Standard)
        {
            dumbTimer -= Time.deltaTime;
            //@ WAITING STATE @//
            if (stdState < 0)
            {
                // A fresh wait length. Wandering starts once dumbTimer drops below zero in state
                // 0.
                dumbTimer = Utils.Random(1, 3);
                SetAimDefault();
                stdState = 0;
            }
            else if (stdState == 0)
            {
                SetAimDefault();
                if (dumbTimer < 0)
                {
                    StartDumbWander();
                }
            }
            //@ WANDERING STATE @//
            else if (stdState == 1)
            {
                // Subtracts the distance moved since the last frame, so the wander stops after the
                // planned walk distance even if the timer is still running.
                wanderLeft -= Vector3.Distance(oldWanderPos, transform.position);
                SetAimDefault();
                oldWanderPos = transform.position;
                //@ END WANDERING STATE @//
                if (dumbTimer < 0 || wanderLeft < 0)
                {
                    // Returning to -1 makes the next frame start a new wait, and zero input stops
                    // the actor.
                    stdState = -1;
                    actor.SetActorByControl(0, 0);
                    return;
                }

                UpdateAvoidObstacles();

                // Wandering uses half forward input. Steering comes only from the look direction
                // set by StartDumbWander and UpdateAvoidObstacles.
                actor.SetActorByControl(0f, 0.5f);

                return;
            }
            else if (stdState == ST_AMBUSH)
            {
                //nothing to do
            }
        }
    }

    private void SetAimDefault()
    {
        actor.SetAim(false);
    }

    /// <summary>
    /// Walks the shared list of simulated sounds in order. The first sound that passes the coarse
    /// Utils.LazyDistanceCheck and whose 2D distance is inside its radius sends the enemy toward it
    /// and returns true. That return skips wandering for the frame.
    /// </summary>
    internal bool ListenGeneral()
    {
        List<SoundSimData> allSounds = SoundSpaceSim.GetSoudsList();

        for (int i = 0; i < allSounds.Count; i++)
        {
            SoundSimData soundSimData = allSounds[i];
            if (Utils.LazyDistanceCheck(transform.position, soundSimData.position, soundSimData.radius))
            {
                float dis = Utils.Dis2d(transform.position, soundSimData.position);
                if (dis < soundSimData.radius)
                {
                    GoToPos(soundSimData.position);
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Needs target to be set, because it reads target.transform. Setting hstileState to -1 makes
    /// the next hostile update choose a fresh seek direction, and the reaction time holds the enemy
    /// still before it acts.
    /// </summary>
    internal virtual void InitHostileState()
    {
        SoundBox a = GetSoundBox();
        if (a)
        {
            a.PlayAlert();
        }
        if (reactionComponent)
        {
            reactionComponent.SetAlerted();
        }
        ai_State = AI_HOSTILE;
        hstileState = -1;
        hostileTargetPos = target.transform.position;
        dumbTimer = 1;
        ResetReactionTime();
        actor.SetActorLookToTarget(hostileTargetPos);
    }

    void ResetReactionTime()
    {
        // Reads the saved difficulty, defaulting to 0. Higher levels give shorter reaction
        // windows, and any value other than 0, 1 or 2 uses the fastest range of 0.25–0.7 s.
        int _diff = CurrentSaveData.GetInt("Difficulty", 0);
        if (_diff == 0)
        {
            reactionTime = Utils.Random(0.8f, 1.2f);
        }
        else if (_diff == 1)
        {
            reactionTime = Utils.Random(0.6f, 1.2f);
        }
        else if (_diff == 2)
        {
            reactionTime = Utils.Random(0.3f, 0.9f);
        }
        else
        {
            reactionTime = Utils.Random(0.25f, 0.7f);
        }
        
    }

    /// <summary>
    /// Holds the unblocked directions found by StartDumbWander; freeDirs counts how many are valid.
    /// </summary>
    Vector3[] openDirs = new Vector3[8];
    /// <summary>
    /// Starts as world directions, but StartDumbWander writes into this same array through dirs, so
    /// afterwards it holds the last local directions.
    /// </summary>
    Vector3[] dirsClock = new Vector3[8] {
Vector3.forward
,Vector3.forward + Vector3.right
,Vector3.right
,Vector3.right - Vector3.forward
,-Vector3.forward
,-Vector3.forward - Vector3.right
,-Vector3.right
,-Vector3.right + Vector3.forward
};
    Vector3 wanderTargetPos;
    float wanderLeft;
    /// <summary>
    /// Casts eight 4-unit rays from the actor's centre against the DEFAULT layer. Unblocked
    /// directions are collected and one is picked at random. If every ray hits, the enemy takes the
    /// direction with the farthest hit and shortens the walk to that distance; with hits at 1.2 and
    /// 3.1, it walks 3.1 units along the second.
    /// </summary>
    void StartDumbWander()
    {
        stdState = 1;
        float walkDis = 4f;
        freeDirs = 0;

        Vector3[] dirs = dirsClock;

        // Both orders hold the same eight local directions, turning opposite ways. Because the
        // farthest-hit comparison is strict, the order only decides which direction wins a tie.
        if (Utils.headOrTails())
        {
            dirs[0] = transform.forward;
            dirs[1] = transform.forward + transform.right;
            dirs[2] = transform.right;
            dirs[3] = -transform.forward + transform.right;
            dirs[4] = -transform.forward;
            dirs[5] = -transform.forward - transform.right;
            dirs[6] = -transform.right;
            dirs[7] = transform.forward - transform.right;
        }
        else
        {
            dirs[0] = transform.forward;
            dirs[1] = transform.forward - transform.right;
            dirs[2] = -transform.right;
            dirs[3] = -transform.forward - transform.right;
            dirs[4] = -transform.forward;
            dirs[5] = -transform.forward + transform.right;
            dirs[6] = transform.right;
            dirs[7] = transform.forward + transform.right;
        }

        wanderTargetPos = transform.forward;
        Vector3 fartherPos = wanderTargetPos;
        float fartherDis = 0f;
        for (int i = 0; i < dirs.Length; i++)
        {
            wanderTargetPos = dirs[i];
            RaycastHit rh;
            if (!Physics.Raycast(actor.GetCenterPos(), dirs[i], out rh, walkDis, 1 << LayerData.DEFAULT))
            {
                openDirs[freeDirs] = dirs[i];
                freeDirs++;
            }
            else
            {
                if (rh.distance > fartherDis)
                {
                    fartherDis = rh.distance;
                    fartherPos = dirs[i];
                }
            }
        }
        if (freeDirs <= 0)
        {
            wanderTargetPos = fartherPos;
            walkDis = fartherDis;
        }
        else
        {
            int j = Utils.Random(0, freeDirs);
            wanderTargetPos = openDirs[j];
        }

        wanderLeft = walkDis;
        oldWanderPos = transform.position;

        // Faces the chosen direction. The wandering step then walks forward, so this is the actual
        // steering.
        actor.SetActorLookToTarget(transform.position + wanderTargetPos);
        dumbTimer = Utils.Random(1f, 2.5f);


        // Plays the wander sound on about 5% of wanders.
        if (Utils.Random(0, 1f) < 0.05f && GetSoundBox())
        {
            GetSoundBox().PlayWander();
        }


    }

    int freeDirs = 0;

    Vector3 hostileTargetPos;
    int HSTL_SEEK = 0;

    /// <summary>
    /// A null target is ignored. Otherwise the enemy heads toward it and turns hostile at top
    /// priority.
    /// </summary>
    internal void GetTarget(Actor target)
    {
        if (target != null)
        {
            GoToPos(target.transform.position);
            this.target = target;
            InitHostileState();

            currentTargetPriority = 3;
        }
    }

    /// <summary>
    /// Stops firing and returns to standard at priority 0.
    /// </summary>
    internal void StartStandardB()
    {
        currentTargetPriority = 0;
        actor.GetCommandFire(0, false);
        SetStandardAI();
    }

    internal void SetStandardAI()
    {
        ai_State = AI_STANDARD;
        // Resumes wandering directly rather than waiting, using whatever wanderLeft remains from
        // before.
        stdState = 1;
        dumbTimer = Utils.Random(1, 3);
        ResetReactionTime();
    }

    /// <summary>
    /// Enters the seek phase for 0.75–2 s. The direction is flattened to the horizontal plane and
    /// normalized, and the enemy looks at a point 64 units along it.
    /// </summary>
    private void GoToPos(Vector3 pos)
    {
        hstileState = HSTL_SEEK;
        moveTime = Utils.Random(0.75f, 2);
        moveDir = pos - transform.position;
        Mathf.Clamp(Mathf.RoundToInt(moveDir.magnitude), 2, 13);
        moveDir.y = 0f;
        moveDir.Normalize();
        actor.SetActorLookToTarget(transform.position + moveDir * 64f);
    }

    float moveTime;
    Vector3 moveDir;
    public bool isMeleeOverride;
    /// <summary>
    /// Picks the next seek leg toward the target. The vector (z, 0, −x) is moveDir turned 90°
    /// horizontally. Adding it to the unit direction (dir 0) or subtracting it from the raw offset
    /// (dir 1) gives a 45° sidestep to one side or the other. Every other dir goes straight at the
    /// target.
    /// </summary>
    private void NewSeekDir()
    {
        if (TargetIsNotAvailable()) { return; }

        hstileState = HSTL_SEEK;
        moveTime = Utils.Random(0.25f, 1);
        moveDir = target.transform.position - transform.position;
        float d = moveDir.magnitude;
        moveDir.Normalize();


        // Larger maxDirs makes a straight approach likelier, since only 0 and 1 sidestep. For
        // example, with viewDistance 20 and d 4, the bounds are 3 and 29, giving 4.
        int maxDirs = Mathf.Clamp(Mathf.RoundToInt(d), 3, 5 + Mathf.RoundToInt((viewDistance - d) * 1.5f));

        int dir = Utils.Random(0, maxDirs);

        // Melee enemies within 8 units always close straight in.
        if (IsMelee() && d < 8f)
        {
            dir = 2;
        }

        if (dir == 0)
        {
            Vector3 f = new Vector3(moveDir.z, 0f, -moveDir.x);
            moveDir += f;
        }
        else if (dir == 1)
        {
            moveDir = target.transform.position - transform.position;
            Vector3 f = new Vector3(moveDir.z, 0f, -moveDir.x);
            moveDir += -f;
        }
        else
        {
            moveDir = target.transform.position - transform.position;
        }


        // A ranged enemy within 8 units and below 10% health runs directly away instead.
        if (!IsMelee() && canFleeIfLowHealth && d < 8f && IsLowOnHealth())
        {
            moveDir *= -1;
        }


        moveDir.y = 0f;
        moveDir.Normalize();
        actor.SetActorLookToTarget(transform.position + moveDir * 64f);

    }

    private bool IsLowOnHealth()
    {
        // True when health is under a tenth of startingHealth.
        return actor.health / actor.startingHealth < 0.1f;
    }

    private bool IsMelee()
    {
        if (isMeleeOverride) { return true; }

        return actor.IsMelee();
    }

    /// <summary>
    /// Refreshed only by TargetIsNotAvailable, and read by OnAttackRange, UpdateHostileState and
    /// UpdateAttackTurn.
    /// </summary>
    internal float targetDistance = 666;
    /// <summary>
    /// Has a side effect: a dead, missing or too-distant target sends the enemy back to standard.
    /// Every caller, including OnAttackRange, InitAttackTurn and NewSeekDir, can therefore switch
    /// state.
    /// </summary>
    internal virtual bool TargetIsNotAvailable()
    {
        if (target == null || !target.IsAlive())
        {
            StartStandardB();
            return true;
        }

        targetDistance = Vector3.Distance(transform.position, target.transform.position);
        if (targetDistance > maxEnemyAttackDistance)
        {
            StartStandardB();
            return true;
        }

        return false;

    }
    float reactionTime;

    public virtual void UpdateHostileState()
    {
        // Re-scans for element sightings only while priority is 1 or lower, so a stronger claim on
        // the target is not overridden.
        if (currentTargetPriority <= 1 && ListenWatchFeelForElements())
        {
            InitHostileState();
            return;
        }
        if (TargetIsNotAvailable())
        {
            EndHostileState();
            return;
        }
        // The enemy stands still until its reaction time runs out.
        if (reactionTime > 0)
        {
            reactionTime -= Time.deltaTime;
            actor.SetActorByControl(0, 0);
            return;
        }

        actor.SetPrecisionRatioBasedOnTargetDistance(targetDistance);
        if (hstileState == HSTL_ATTACK)
        {
            UpdateAttackTurn();
            return;
        }
        // Snipers start attack turns from any distance beyond 6 units instead of seeking.
        if (aiMode == AI_Mode.Sniper && targetDistance > 6)
        {
            InitAttackTurn();
            return;
        }
        if (hstileState < 0)
        {
            NewSeekDir();
        }
        //#seek direction
        if (hstileState == HSTL_SEEK)
        {
            moveTime -= Time.deltaTime;
            SetAimDefault();
            if (!actor.OnStaggerState())
            {
                seekCheckTimer -= Time.deltaTime;
                UpdateWalkOnHostileState();
            }
            // Melee enemies attack as soon as they are in range. Ranged enemies only test range
            // and view once their move time runs out.
            if (IsMelee())
            {
                if (OnAttackRange())
                {
                    InitAttackTurn();
                    return;
                }
                if (moveTime < 0)
                {
                    NewSeekDir();
                    return;
                }
                return;
            }
            else if (moveTime < 0)
            {
                bool range = OnAttackRange();
                bool view = true;

                // The line-of-sight check runs on about 75% of tries; otherwise the target counts
                // as visible.
                if (range && Utils.Random(0f, 1f) > 0.25f && !characterSystem.CheckIfTargetIsInView(this, target, attackRange))
                {
                    view = false;
                }

                if (range && view)
                {
                    InitAttackTurn();
                    return;
                }
                else
                {
                    NewSeekDir();
                    return;
                }
            }

        }
    }

    float seekCheckTimer;

    private void UpdateWalkOnHostileState()
    {
        actor.SetActorByControl(0, 1f);
        UpdateAvoidObstacles();
    }

    private float avoidCheckTimer;
    private float avoidFrameTime;


    /// <summary>
    /// The gate runs this at most about every 0.04 s, and the += keeps that cadence through long
    /// frames. At 60 fps the ×10 decrement of about 0.167 already exceeds the 0.1 reset, so a ray
    /// check happens at each gate. Two 1.5-unit rays go out forward-right and forward-left from
    /// halfway between centre and feet. The enemy turns slightly away from the closer hit, and
    /// equal results leave the heading alone.
    /// </summary>
    private void UpdateAvoidObstacles()
    {
        avoidFrameTime -= Time.deltaTime;
        if (avoidFrameTime > 0) { return; }
        avoidFrameTime += 0.04f;
        avoidCheckTimer -= Time.deltaTime * 10;

        if (avoidCheckTimer < 0f)
        {
            avoidCheckTimer = 1f / 10;


            RaycastHit rh;
            Vector3 r = transform.forward + transform.right * 0.5f;
            Vector3 l = transform.forward - transform.right * 0.5f;
            float rDis = 1.5f;
            float rr = rDis;
            float ll = rDis;
            Vector3 pp = Vector3.Lerp(actor.GetCenterPos(), transform.position, 0.5f);
            if (Physics.Raycast(pp, r, out rh, rDis, 1 << LayerData.DEFAULT))
            {
                rr = rh.distance;
            }
            if (Physics.Raycast(pp, l, out rh, rDis, 1 << LayerData.DEFAULT))
            {
                ll = rh.distance;
            }

            if (rr < ll)
            {
                actor.SetActorLookToTarget(transform.position + (transform.forward - transform.right * 0.1f));
                return;
            }
            else if (ll < rr)
            {
                actor.SetActorLookToTarget(transform.position + (transform.forward + transform.right * 0.1f));
                return;
            }

        }
    }

    /// <summary>
    /// Hostile sub-state: -1 needs a new seek direction, HSTL_SEEK (0) is moving, and HSTL_ATTACK
    /// (1) is attacking.
    /// </summary>
    int hstileState = -1;

    int HSTL_ATTACK = 1;
    internal virtual void EndHostileState()
    {
    }





    /// <summary>
    /// Refreshes targetDistance and may drop back to standard through TargetIsNotAvailable.
    /// </summary>
    bool OnAttackRange()
    {
        if (TargetIsNotAvailable())
            return false;

        return targetDistance <= attackRange;
    }

    public void SetAttackRange(float newRange)
    {
        attackRange = newRange;
    }

    /// <summary>
    /// The attack lasts a random time from attackTimeVariation plus the starting delay (0.1 s
    /// melee, 0.5 s ranged). shootState starts false, so the first toggle begins firing.
    /// </summary>
    void InitAttackTurn()
    {
        if (TargetIsNotAvailable())
            return;

        hstileState = HSTL_ATTACK;
        attackTime = Utils.Random(attackTimeVariation.x, attackTimeVariation.y);
        AimWeaponToTarget(); //Toggle Aim

        if (IsMelee())
        {
            timerToShoot = 0.1f;
        }
        else
        {
            timerToShoot = 0.5f;
        }
        attackTime += timerToShoot;
        shootState = false;
    }

    Vector3 attackPos;
    internal void AimWeaponToTarget()
    {
        attackPos = target.GetCenterPos();
        actor.SetActorLookToTarget(attackPos);
        actor.AimToPosition(attackPos);
        actor.SetAim(true);
    }

    /// <summary>
    /// When set, every finished attack turn tries to attack again, skipping the coin flip.
    /// </summary>
    public bool constantAttack;
    public bool constantAimDuringAttack = true;
    bool shootState = true;
    float attackTime = 1;
    public Vector2 attackTimeVariation = new Vector2(0.2f, 1f);

    float timerToShoot;
    /// <summary>
    /// When timerToShoot expires, shootState flips. Bursts of fire last a random time from
    /// attackTimeVariation, pauses last 0.2–1 s, and each burst starts with a fresh aim. The enemy
    /// holds still throughout.
    /// </summary>
    void UpdateAttackTurn()
    {
        timerToShoot -= Time.deltaTime;
        if (timerToShoot <= 0f)
        {
            if (!shootState)
            {
                timerToShoot = Utils.Random(attackTimeVariation.x, attackTimeVariation.y);
            }
            else
            {
                timerToShoot = Utils.Random(0.2f, 1f);
            }
            shootState = !shootState;
            if (shootState)
            {
                AimWeaponToTarget();
            }
        }

        if (constantAimDuringAttack)
        {
            AimWeaponToTarget();
        }
        actor.GetCommandFire(0, shootState);
        actor.SetActorByControl(0, 0);
        attackTime -= Time.deltaTime;

        if (attackTime < 0)
        {
            actor.GetCommandFire(0, false);

            // When the turn ends, constantAttack or a 50% chance tries another attack. It goes
            // ahead only while the target is in range and visible; otherwise the enemy picks a new
            // seek direction.
            float f = Utils.Random(0, 1f);
            if (constantAttack || f > 0.5f)
            {
                //go seek
                bool view = true;

                if (Utils.Random(0f, 1f) > 0.25f && !characterSystem.CheckIfTargetIsInView(this, target, attackRange))
                {
                    view = false;
                }

                if (!TargetIsNotAvailable() && targetDistance < attackRange && view)
                {
                    InitAttackTurn();
                    return;
                }
                else
                {
                    NewSeekDir();
                    return;
                }

            }
            else
            {
                NewSeekDir();
                return;
            }
        }
    }
}
