/*
 * Runs a humanoid character's aim, head look, held item, hand placement, armor attachment, ragdoll
 * and fire-death display on top of its Animator. Awake caches the AimIK, FullBodyBipedIK, LookAtIK
 * and Animator components, and Start switches those solvers off so that LateUpdate can run them by
 * hand after animation. In LateUpdate the order is: aim solver, held-item and hand placement, head
 * look, full-body solve, then the LaterUpdate callback. Callers drive it through SetMovementDelta,
 * SetAimMovementDelta, SetFire and AimToPosition, and InitValues must supply the aim target first.
 * The fire-death, ragdoll and full-body animation modes take over LateUpdate and stop the normal
 * IK pass.
 */
using UnityEngine;
using System.Collections.Generic;
using RootMotion.FinalIK;

public class IK_BipedHelper : MonoBehaviour
{
    public delegate void UpdateEnd();
    /// <summary>
    /// Invoked at the end of each normal LateUpdate, after every solver has run. It is not invoked
    /// in fire-death, ragdoll or full-body animation mode, because those paths return early.
    /// </summary>
    public UpdateEnd LaterUpdate;
    private RootMotion.FinalIK.AimIK aim;
    private RootMotion.FinalIK.FullBodyBipedIK ik;
    private RootMotion.FinalIK.LookAtIK look;
    private Animator animator;
    public PickupBase currentPickup;
    private IKEffector leftHand;
    private IKEffector rightHand;
    public Transform aimTransform;
    private Transform aimTarget;
    public Transform neckTransform;
    public Transform gunTransform;
    private SoundHelperForBipeds soundHelper;
    public Transform headTransformForHeadshots;
    private Vector3 offsetPickupPos;
    private Quaternion leftHandRotationRelative;
    /// <summary>
    /// Stays true until the first UpdateAimSolver call, which copies the solver's starting axis
    /// into defaultAimAxis.
    /// </summary>
    private bool first = true;
    private Vector3 defaultAimAxis;
    [HideInInspector]
    public bool isWalking;

    /// <summary>
    /// Weight applied to the left foot effector. LateUpdate lowers it by 4 per second and clamps it
    /// at 0, so the default SetKickState value of 1 fades out in 0.25 s.
    /// </summary>
    private float kickState;
    public bool skipIKSolver = true;
    public SkinnedMeshRenderer meshRenderer;
    public SkinnedMeshRenderer meshHeadRenderer;

    private ActorHandy actor;
    private bool onFireDeath;
    /// <summary>
    /// Set once the fire-death timer runs out, so the skeleton swap happens only one time per burn.
    /// </summary>
    private bool skeleton;
    private float fireDeathTimer;
    private float fireDeathFlameTimer;
    /// <summary>
    /// Holds every piece that PlaceArmorPart has attached; ResetArmorStuff destroys the whole list.
    /// </summary>
    private List<ArmorPiece> placedArmorParts = new List<ArmorPiece>();
    public bool hasLeftFootKick;
    public bool updateItemInHands = true;
    /// <summary>
    /// When true, LateUpdate snaps the pickup onto aimTransform instead of calling
    /// UpdateItemInHands. The full-body solver is then never updated: not in LateUpdate, not in
    /// EquipItemToRightHand, and not in ForceHandsUpdate.
    /// </summary>
    public bool skipIKForPerformance = true;


    public bool updateHeadLook = true;
    public bool updateAim = true;
    public bool updateLeftToRightHandFix = true;
    /// <summary>
    /// Set by SetAimMode. When false, the aim solver, head look, full-body solve, and the walk sway
    /// and recoil offsets on the held item all stop.
    /// </summary>
    private bool aimEnabled = true;
    /// <summary>
    /// Recoil offset built by SetFire and blended in by posRatio_fire.
    /// </summary>
    private Vector3 backDir = Vector3.zero;
    private Vector3 movPos = Vector3.zero;
    private Vector3 aimPos = Vector3.zero;
    private Vector3 firePos = Vector3.zero;
    private float pointAimOffTimer;
    /// <summary>
    /// Stores the actor and hands it, together with the controller, on to the sound helper. It
    /// looks the helper up here if Awake has not already set it.
    /// </summary>
    internal void GetActor(ActorHandy ah, Controller_Player controller_Player)
    {
        this.actor = ah;

        if (!soundHelper)
        {
            soundHelper = GetComponent<SoundHelperForBipeds>();
        }
        soundHelper.GetActor(ah, controller_Player);
    }


    public float weaponShootBackRatio = 1f;
    public Material nudeVersion;
    public Transform headTransform;
    public Transform chestTransform;
    public Transform shoulderLeftTransform;
    public Transform shoulderRightTransform;
    public Transform armLeftTransform;
    public Transform armRightTransform;
    public Transform arm2LeftTransform;
    public Transform arm2RightTransform;
    public Transform groinTransform;
    public Transform legLeftTransform;
    public Transform legRightTransform;
    public Transform bootLeftTransform;
    public Transform bootRightTransform;
    /// <summary>
    /// Counts the arm/arm2, shoulder and leg/boot pieces passed to EquipArmor. While a count is
    /// non-zero, further pieces of that kind go to the left bone and are mirrored.
    /// </summary>
    private int armLeft;
    private int shoulderLeft;
    private int legLeft;
    private Material currentUnderarmor;
    /// <summary>
    /// Holds the first right-side leg, boot and shoulder piece. A second piece of the same kind
    /// goes left even before the matching counter has been raised.
    /// </summary>
    private ArmorPiece rightLegArmor;
    private ArmorPiece rightBootArmor;
    private ArmorPiece shoulderArmor;
    /// <summary>
    /// Seconds left during which customAimPos overrides the aim target. AimToPosition sets it to
    /// 0.25.
    /// </summary>
    private float timeToAimToPos;
    private Vector3 customAimPos;
    /// <summary>
    /// Set by PlayFullbodyAnimation and cleared by ResumeLayersSetup. While it is true, LateUpdate
    /// skips all IK.
    /// </summary>
    private bool fullBodyAnimationMode = false;


    /// <summary>
    /// Caches the solver, animator, sound and ragdoll components. The hand effectors are read only
    /// when a FullBodyBipedIK is present.
    /// </summary>
    private void Awake()
    {


        aim = GetComponent<AimIK>();
        ik = GetComponent<FullBodyBipedIK>();
        look = GetComponent<LookAtIK>();
        animator = GetComponent<Animator>();
        soundHelper = GetComponent<SoundHelperForBipeds>();
        ragdollUtility = GetComponent<RootMotion.FinalIK.RagdollUtility>();
        if (ik)
        {
            leftHand = ik.solver.leftHandEffector;
            rightHand = ik.solver.rightHandEffector;
        }
    }
    /// <summary>
    /// Counts as a head hit when the contact point is closer than 0.5 units to headTransform. For
    /// example, 0.4 away counts; exactly 0.5 does not.
    /// </summary>
    internal bool IsHeadHit(Vector3 contactPoint)
    {
        return Vector3.Distance(contactPoint, headTransform.position) < 0.5f;
    }

    /// <summary>
    /// Turns the ragdoll off and disables the solver components so Unity does not update them
    /// itself; LateUpdate calls solver.Update directly after animation. An AimIK component is
    /// required here, while full-body and look-at IK are optional at this step.
    /// </summary>
    private void Start()
    {
        EnableRagdoll(false);
        aim.enabled = false;
        if (ik)
        {
            ik.enabled = false;
            ik.solver.OnPostUpdate += this.OnPostFBBIK;
        }
        if (look)
        {
            look.enabled = false;
        }
        animator.enabled = true;
    }

    public void UpdateStagger(bool stagged)
    {
        animator.SetBool("onStagger", stagged);
    }

    private void LateUpdate()
    {
        // Fire death replaces the whole normal update. A flame spawns whenever the flame timer
        // runs out. The body turns to a skeleton once fireDeathTimer drops below zero, which is
        // 2.5 s after ShowFireDeath.
        if (onFireDeath)
        {
            fireDeathTimer -= Time.deltaTime;
            fireDeathFlameTimer -= Time.deltaTime;
            if (fireDeathFlameTimer < 0)
            {
                ShowFlameBurningThisBody();
                // Resetting to 0.025 s allows at most one flame per frame. At 60 fps (deltaTime ≈
                // 0.0167) the timer goes 0.025 → 0.0083 → −0.008, so a flame appears every second
                // frame, about 30 per second.
                fireDeathFlameTimer = 0.025f;
            }
            if (!skeleton && fireDeathTimer < 0)
            {
                skeleton = true;
                // Resets the counters and right-side slots so the skeleton pieces start again on
                // the right bones. Pieces already placed stay where they are; MeshColorHelper
                // hides the body renderers.
                armLeft = 0;
                legLeft = 0;
                shoulderLeft = 0;
                rightLegArmor = null;
                rightBootArmor = null;
                shoulderArmor = null;
                GetComponent<MeshColorHelper>().DisableRenderers();
                for (int a = 0; a < GeneralPool.instance.skeletonMesh.Length; a++)
                {
                    ArmorPiece ap = Instantiate(GeneralPool.instance.skeletonMesh[a].gameObject).GetComponent<ArmorPiece>();
                    EquipArmor(ap);
                }
                // Places a second copy of the first two skeleton entries, so the array needs at
                // least two of them. If those entries are arm, leg, shoulder or boot pieces, the
                // first pass has already filled the right side, and these copies go to the left
                // bones mirrored.
                for (int a = 0; a < 2; a++)
                {
                    ArmorPiece ap = Instantiate(GeneralPool.instance.skeletonMesh[a].gameObject).GetComponent<ArmorPiece>();
                    EquipArmor(ap);
                }

            }
            // A value below −3 means 5.5 s have passed since ShowFireDeath. Disabling the
            // component stops LateUpdate for good.
            if (fireDeathTimer < -3)
            {
                onFireDeath = false;
                enabled = false;
            }
            return;
        }
        // In ragdoll or full-body animation mode, all IK and the LaterUpdate callback are skipped.
        if (ragdollEnabled || fullBodyAnimationMode)
        {
            return;
        }

        if (updateAim)
        {
            UpdateAimSolver();
        }

        kickState -= Time.deltaTime * 4f;
        if (kickState < 0)
        {
            kickState = 0;
        }

        // Full hand placement runs only when IK is not skipped. Otherwise the pickup is simply
        // pinned to aimTransform, with no walk sway or recoil.
        if (updateItemInHands && !skipIKForPerformance)
        {
            UpdateItemInHands();
        }
        else
        {
            if (currentPickup != null)
            {
                currentPickup.transform.position = aimTransform.transform.position;
                currentPickup.transform.rotation = aimTransform.transform.rotation;
            }
        }

        // Runs after the aim solver so the head follows that frame's aim target.
        if (updateHeadLook && aimEnabled)
        {
            look.solver.target = aim.solver.target;
            look.solver.Update();
        }

        if (aimEnabled)
        {
            if (updateItemInHands || updateHeadLook || updateAim || updateLeftToRightHandFix)
            {
                // Drives both the position and rotation weight of the left foot from the decaying
                // kickState.
                if (hasLeftFootKick && ik)
                {
                    ik.solver.leftFootEffector.positionWeight = kickState;
                    ik.solver.leftFootEffector.rotationWeight = kickState;
                }

                // The full-body solve comes last so that it uses the hand effector positions set
                // by UpdateItemInHands.
                if (ik && !skipIKForPerformance)
                    ik.solver.Update();
            }
        }
        if( LaterUpdate != null )
        {
            LaterUpdate();
        }
    }

    /// <summary>
    /// Starts the fire-death branch of LateUpdate, with 2.5 s until the skeleton swap.
    /// EnableRagdoll(true) keeps this component enabled only if onFireDeath is already set, so for
    /// the burn to play through, call this first.
    /// </summary>
    internal void ShowFireDeath()
    {
        onFireDeath = true;
        fireDeathTimer = 2.5f;
        skeleton = false;
    }

    /// <summary>
    /// Spawns one flame at a random ragdoll collider, jittered by RandomVec3(0.25f). With no
    /// colliders it uses the root position instead.
    /// </summary>
    internal void ShowFlameBurningThisBody()
    {
        if (ragdollParts.Length > 0)
        {
            PoolManager.CreateElementalAt(ragdollParts[zl.Utils.Random(0, ragdollParts.Length)].transform.position + zl.Utils.RandomVec3(0.25f), PoolManager.ElementType.flame);
        }
        else
        {
            PoolManager.CreateElementalAt(transform.position + zl.Utils.RandomVec3(0.25f), PoolManager.ElementType.flame);
        }
    }

    internal void FlagJumpStart()
    {

    }

    /// <summary>
    /// Tells the animator the character has landed.
    /// </summary>
    internal void FlagJumpEndTouch()
    {
        SetTrigger("JumpGroundTouch");
    }

    /// <summary>
    /// Uses the groin bone's position as the kick origin.
    /// </summary>
    public Vector3 GetKickFootPos()
    {
        return groinTransform.position;
    }
    /// <summary>
    /// Needs a full-body IK whose left foot effector has a target assigned.
    /// </summary>
    public Vector3 GetKickTarget()
    {
        return ik.solver.leftFootEffector.target.position;
    }
    public void SetKickState(float s = 1f)
    {
        kickState = s;
    }
    public float GetKickState()
    {
        return kickState;
    }

    /// <summary>
    /// Clearing the solver target makes the solver aim at IKPosition, which is written below. Both
    /// branches give the solver the neck as its transform and the same tilted axis; only the second
    /// branch also counts down pointAimOffTimer.
    /// </summary>
    private void UpdateAimSolver()
    {
        aim.solver.target = null;
        if (first)
        {
            defaultAimAxis = aim.solver.axis;
            first = false;
        }
        if (currentPickup != null && !currentPickup.onPointAimMode)
        {
            // (0, 0.25, 1) tilts the aim axis about 14° upward (atan 0.25 ≈ 14.04°) in the AimIK
            // root's frame. It is converted into the local space of whatever transform the solver
            // held before this line switches it to the neck.
            aim.solver.axis = aim.solver.transform.InverseTransformVector(aim.transform.rotation * new Vector3(0, 0.25f, 1));
            aim.solver.transform = neckTransform;
        }
        else
        {
            pointAimOffTimer -= Time.deltaTime;
            aim.solver.axis = aim.solver.transform.InverseTransformVector(aim.transform.rotation * new Vector3(0, 0.25f, 1));
            aim.solver.transform = neckTransform;
        }
        // For 0.25 s after AimToPosition, the custom point is the aim target; after that the code
        // falls back to aimTarget, which InitValues must have set.
        if (timeToAimToPos > 0)
        {
            timeToAimToPos -= Time.deltaTime;
            this.aim.solver.IKPosition = customAimPos;
        }
        else
        {
            this.aim.solver.IKPosition = aimTarget.transform.position;
        }
        if (aimEnabled)
            aim.solver.Update();
    }



    /// <summary>
    /// The first call caches the current body material, so turning the nude version off restores
    /// it. EquipArmor updates that cache whenever it applies an underarmor.
    /// </summary>
    internal void SetNudeVersion(bool v)
    {
        if (currentUnderarmor == null)
        {
            currentUnderarmor = meshRenderer.material;
        }
        if (v)
        {
            meshRenderer.material = nudeVersion;
        }
        else
        {
            meshRenderer.material = currentUnderarmor;
        }
    }

    /// <summary>
    /// An underarmor piece only swaps the body material; its object is neither parented nor
    /// tracked. Any other piece is placed, then each extra part is cloned under the same name and
    /// placed too, and only after that are the counters raised. So an arm piece with an extra arm
    /// part sends both to the right arm, while a leg piece with an extra leg sends the extra to the
    /// left, because rightLegArmor is already set.
    /// </summary>
    internal void EquipArmor(ArmorPiece armorPiece, bool isPlayer = false)
    {
        if (armorPiece.underarmor)
        {
            currentUnderarmor = armorPiece.underarmor;
            meshRenderer.material = armorPiece.underarmor;
        }
        else
        {
            PlaceArmorPart(armorPiece, isPlayer);
            for (int a = 0; a < armorPiece.extraParts.Length; a++)
            {
                GameObject newPiece = Instantiate(armorPiece.extraParts[a].gameObject);
                newPiece.name = armorPiece.extraParts[a].name;
                ArmorPiece extraPiece = newPiece.GetComponent<ArmorPiece>();
                PlaceArmorPart(extraPiece, isPlayer);
            }

            if (armorPiece.armorPart == ArmorPiece.ArmorPart.arm || armorPiece.armorPart == ArmorPiece.ArmorPart.arm2)
            {
                armLeft++;
            }
            if (armorPiece.armorPart == ArmorPiece.ArmorPart.shoulder)
            {
                shoulderLeft++;
            }
            if (armorPiece.armorPart == ArmorPiece.ArmorPart.leg || armorPiece.armorPart == ArmorPiece.ArmorPart.boot)
            {
                legLeft++;
            }
        }
    }
    /// <summary>
    /// Destroys every placed piece and clears the counters and right-side slots. The body material
    /// is left as it is.
    /// </summary>
    internal void ResetArmorStuff()
    {
        armLeft = 0;
        legLeft = 0;
        shoulderLeft = 0;
        foreach (var item in placedArmorParts)
        {
            Destroy(item.gameObject);
        }
        placedArmorParts.Clear();
        rightLegArmor = null;
        rightBootArmor = null;
        shoulderArmor = null;
    }

    /// <summary>
    /// Picks the target bone from the part type and side. A part type not handled here keeps its
    /// current parent but still has its local transform reset below. Left-side pieces are mirrored
    /// by flipping x scale to −1.
    /// </summary>
    private void PlaceArmorPart(ArmorPiece armorPiece, bool isPlayer = false)
    {

        armorPiece.SetEquippedByPlayer(isPlayer);
        placedArmorParts.Add(armorPiece);

        bool mirrored = false;
        if (armorPiece.armorPart == ArmorPiece.ArmorPart.head)
        {
            armorPiece.transform.parent = headTransform;
        }
        if (armorPiece.armorPart == ArmorPiece.ArmorPart.chest)
        {
            armorPiece.transform.parent = chestTransform;
        }
        else if (armorPiece.armorPart == ArmorPiece.ArmorPart.groin)
        {
            armorPiece.transform.parent = groinTransform;
        }
        else if (armorPiece.armorPart == ArmorPiece.ArmorPart.arm)
        {
            if (armLeft == 0)
            {
                armorPiece.transform.parent = armRightTransform;
            }
            else
            {
                armorPiece.transform.parent = armLeftTransform;
                mirrored = true;
            }
        }
        else if (armorPiece.armorPart == ArmorPiece.ArmorPart.leg)
        {
            if (legLeft == 0 && rightLegArmor == null)
            {
                armorPiece.transform.parent = legRightTransform;
                rightLegArmor = armorPiece;
            }
            else
            {
                armorPiece.transform.parent = legLeftTransform;
                mirrored = true;

            }
        }
        else if (armorPiece.armorPart == ArmorPiece.ArmorPart.shoulder)
        {
            if (shoulderLeft == 0 && shoulderArmor == null)
            {
                armorPiece.transform.parent = shoulderRightTransform;
                shoulderArmor = armorPiece;
            }
            else
            {
                armorPiece.transform.parent = shoulderLeftTransform;
                mirrored = true;

            }
        }
        else if (armorPiece.armorPart == ArmorPiece.ArmorPart.arm2)
        {
            if (armLeft == 0)
            {
                armorPiece.transform.parent = arm2RightTransform;
            }
            else
            {
                armorPiece.transform.parent = arm2LeftTransform;
                mirrored = true;

            }
        }
        else if (armorPiece.armorPart == ArmorPiece.ArmorPart.boot)
        {
            if (legLeft == 0 && rightBootArmor == null)
            {
                armorPiece.transform.parent = bootRightTransform;
                rightBootArmor = armorPiece;
            }
            else
            {
                armorPiece.transform.parent = bootLeftTransform;
                mirrored = true;

            }
        }
        // Resets the local transform so the piece sits at the bone's origin. Armor models
        // therefore have to be authored relative to their bone.
        armorPiece.transform.localPosition = Vector3.zero;
        armorPiece.transform.localRotation = Quaternion.identity;
        armorPiece.transform.localScale = Vector3.one;
        if (mirrored)
        {
            Vector3 scale = Vector3.one;
            scale.x *= -1;
            armorPiece.transform.localScale = scale;
        }
    }

    internal void SetFootstepVolume(float stepSoundRatio)
    {
        soundHelper.SetFootstepVolume(stepSoundRatio);
    }

    /// <summary>
    /// Passes the aim-center override to the held pickup, if there is one.
    /// </summary>
    internal void GetCenterTargetPointForOverride(Vector3 lastCenterPos)
    {
        if (currentPickup)
        {
            currentPickup.SetTargetOverride(lastCenterPos);
        }
    }

    /// <summary>
    /// Each call restarts the 0.25 s window during which this position replaces the normal aim
    /// target.
    /// </summary>
    internal void AimToPosition(Vector3 position)
    {
        this.customAimPos = position;
        timeToAimToPos = 0.25f;

    }

    /// <summary>
    /// Clears both hand posers' roots and weights, and handPoserLeft is expected whenever
    /// handPoserRight is set. The pickup object itself is neither detached nor destroyed.
    /// </summary>
    internal void UnequipPickup()
    {
        if (handPoserRight)
        {
            handPoserRight.poseRoot = null;
            handPoserLeft.poseRoot = null;
            handPoserLeft.weight = 0;
            handPoserRight.weight = 0;

        }
        currentPickup = null;
    }
    /// <summary>
    /// Sets animator layer 1 to zero weight and stops the IK in LateUpdate until ResumeLayersSetup
    /// is called.
    /// </summary>
    public void PlayFullbodyAnimation(string triggerName)
    {
        animator.SetLayerWeight(1, 0f);
        fullBodyAnimationMode = true;
        SetTrigger(triggerName);
    }
    public void SetTrigger(string triggerName)
    {
        this.animator.SetTrigger(triggerName);
    }
    /// <summary>
    /// Leaving aim mode schedules ForceHandsUpdate 0.5 s later and fires setExtra1. Entering aim
    /// mode with a non-melee pickup sets the setIddle bool.
    /// </summary>
    public void SetAimMode(bool aimState)
    {
        if (aimEnabled && !aimState)
        {
            Invoke("ForceHandsUpdate", 0.5f);
        }
        aimEnabled = aimState;
        if (aimState)
        {
            if (currentPickup)
            {
                if (!currentPickup.IsMelee())
                    animator.SetBool("setIddle", true);
            }
        }
        else
        {
            SetTrigger("setExtra1");
        }
    }

    /// <summary>
    /// Restores layer 1 to full weight, turns IK back on, and fires setBlank.
    /// </summary>
    public void ResumeLayersSetup()
    {
        Debug.Log("resume layer setup");
        animator.SetLayerWeight(1, 1f);
        fullBodyAnimationMode = false;
        SetTrigger("setBlank");
    }
    public delegate void TriggerStuff();
    public TriggerStuff OnTriggerEvent1;
    /// <summary>
    /// Calls the OnTriggerEvent1 subscribers, if there are any.
    /// </summary>
    public void TriggerEvent1()
    {
        if (OnTriggerEvent1 != null)
        {
            OnTriggerEvent1();
        }
    }

    internal void UpdateAirState(bool reply)
    {

    }

    /// <summary>
    /// Must run before the first aim update, since UpdateAimSolver reads aimTarget whenever no
    /// custom aim is active.
    /// </summary>
    public void InitValues(Transform aimTarget)
    {
        this.aimTarget = aimTarget;
    }

    /// <summary>
    /// Parents the pickup to this character's root and snaps it to aimTransform. When
    /// updateItemInHands is set and hand posers exist, it points each poser at the pickup's
    /// matching hand root, or clears it.
    /// </summary>
    internal void EquipItemToRightHand(PickupBase currentPickup)
    {
        pointAimOffTimer = 0.125f;

        this.currentPickup = currentPickup;
        currentPickup.transform.parent = transform;

        currentPickup.transform.rotation = aimTransform.transform.rotation;
        currentPickup.transform.position = aimTransform.transform.position;
        if (updateItemInHands)
        {
            if (handPoserRight)
            {
                if (currentPickup.rightHandRoot)
                {
                    handPoserRight.poseRoot = currentPickup.rightHandRoot;
                }
                else
                {
                    handPoserRight.poseRoot = null;
                }
                if (currentPickup.leftHandRoot)
                {
                    handPoserLeft.poseRoot = currentPickup.leftHandRoot;
                }
                else
                {
                    handPoserLeft.poseRoot = null;

                }

            }

        }
        if (ik && !skipIKForPerformance)
            ik.solver.Update();

    }
    public GenericPoser handPoserRight;
    public GenericPoser handPoserLeft;
    private float posRatio_walk;
    private float posRatio_fire;
    private float posRatio_look;
    /// <summary>
    /// Called by name through Invoke from SetAimMode, so renaming it breaks that delay.
    /// </summary>
    private void ForceHandsUpdate()
    {

        if (ik && !skipIKForPerformance)
            ik.solver.Update();
    }

    /// <summary>
    /// posRatio_walk rises or falls at 2.5 per second within 0–1, so walk sway fades fully in or
    /// out in 0.4 s. posRatio_fire drops by 6 per second, so a recoil of 1 fades in about 0.167 s.
    /// </summary>
    private void UpdateItemInHands()
    {
        if (!ik)
            return;
        if (isWalking)
        {
            posRatio_walk += Time.deltaTime * 2.5f;
        }
        else
        {
            posRatio_walk -= Time.deltaTime * 2.5f;
        }
        posRatio_walk = Mathf.Clamp01(posRatio_walk);
        posRatio_fire -= Time.deltaTime * 6f;
        float oscillateMod = -0.040f;

        if (posRatio_fire < 0)
        {
            posRatio_fire = 0;
        }
        if (isWalking)
        {

            // The phase advances at 6.5 × (2 × distance from the nearer end + 0.1) per second:
            // 0.65 at the ends and 7.15 near 0.5, so it moves slowly at each footfall. Passing 1
            // wraps the phase, swaps the foot and plays that foot's step sound.
            if (stepPhase < 0.5f)
            {
                stepPhase += Time.deltaTime * 6.5f * (stepPhase * 2 + 0.1f);
            }
            else
            {
                stepPhase += Time.deltaTime * 6.5f * ((1 - stepPhase) * 2 + 0.1f);
            }
            if (stepPhase > 1)
            {
                stepPhase -= 1;
                stepPhase = Mathf.Clamp01(stepPhase);
                onLeftStep = !onLeftStep;
                if (onLeftStep)
                {
                    soundHelper.StepLeft();
                }
                else
                {
                    soundHelper.StepRight();
                }

            }

        }
        if (currentPickup != null)
        {
            Vector3 upVector = aimTransform.transform.up;
            Vector3 sideVector = -aimTransform.transform.right;
            Vector3 headPos = aimTransform.transform.position;
            Vector3 noMovPos = upVector * 0f;
            Vector3 MovPos = upVector * oscillateMod;

            // On left steps the ratio runs backward, so the sway swings one way and then back
            // across consecutive steps.
            float ratio = stepPhase;

            if (onLeftStep)
            {
                ratio = 1 - stepPhase;
            }
            if (aimEnabled)
            {
                // Adds a dip of up to 0.04 along the aim up axis and a sideways swing of
                // sin(ratio·3)·0.0325; at ratio 0.5, sin(1.5) ≈ 0.997 gives about 0.0324 units.
                // Walk sway is scaled by posRatio_walk and recoil by posRatio_fire.
                movPos = Vector3.Lerp(noMovPos, MovPos, ratio);
                movPos += sideVector * Mathf.Sin(ratio * 3) * 0.0325f;
                headPos += Vector3.Lerp(Vector3.zero, movPos, posRatio_walk);
                headPos += Vector3.Lerp(Vector3.zero, backDir, posRatio_fire);
            }
            currentPickup.transform.position = headPos;
            currentPickup.transform.rotation = aimTransform.transform.rotation;
            if (aimEnabled)
            {
                // Smaller aim input (magnitude under 4) is followed at rate 10; larger input at
                // rate 5, so fast turns lag more. The look point sits 5 units ahead, offset by
                // 0.25 × the smoothed delta; a delta of (2, 0) moves it 0.5 along aim up, about
                // 5.7° (atan 0.1).
                float lerpSpeed = 5;
                if (lastAimDelta.magnitude < 4)
                {
                    lerpSpeed = 10;
                }
                lerpAimDelta = Vector2.Lerp(lerpAimDelta, lastAimDelta, Time.deltaTime * lerpSpeed);
                Vector3 lastlookPos = currentPickup.transform.position + currentPickup.transform.forward * 5 + (aimTransform.up * lerpAimDelta.x + aimTransform.right * lerpAimDelta.y) * 0.25f;
                currentPickup.transform.LookAt(lastlookPos, aimTransform.up);
            }

        }
        else
        {

            // With nothing held, all hand effector weights are set to zero.
            ik.solver.rightHandEffector.positionWeight = 0;
            ik.solver.rightHandEffector.rotationWeight = 0;
            ik.solver.leftHandEffector.positionWeight = 0;
            ik.solver.leftHandEffector.rotationWeight = 0;
        }
        UpdateHandInPickup();
    }

    /// <summary>
    /// Pins each hand effector to the pickup's hand root at full position weight and copies that
    /// root's rotation straight onto the hand bone. It then runs the matching GenericPoser for the
    /// fingers, so a pickup with hand roots needs both posers assigned.
    /// </summary>
    private void UpdateHandInPickup()
    {
        if (currentPickup && currentPickup.rightHandRoot)
        {

            ik.solver.rightHandEffector.position = currentPickup.rightHandRoot.transform.position;
            ik.solver.rightHandEffector.bone.rotation = currentPickup.rightHandRoot.transform.rotation;
            ik.solver.rightHandEffector.positionWeight = 1f;
            ik.solver.rightHandEffector.SetToTarget();

            handPoserRight.UpdateSolverExternal();
        }
        else
        {
            ik.solver.rightHandEffector.positionWeight = 0;
            ik.solver.rightHandEffector.rotationWeight = 0;
        }

        if (currentPickup && currentPickup.leftHandRoot)
        {
            ik.solver.leftHandEffector.position = currentPickup.leftHandRoot.transform.position;
            ik.solver.leftHandEffector.bone.rotation = currentPickup.leftHandRoot.transform.rotation;
            ik.solver.leftHandEffector.positionWeight = 1f;
            ik.solver.leftHandEffector.SetToTarget();
            handPoserLeft.UpdateSolverExternal();
        }
        else
        {
            ik.solver.leftHandEffector.positionWeight = 0;
            ik.solver.leftHandEffector.rotationWeight = 0;
        }
    }

    /// <summary>
    /// Recoil moves the pickup 0.075 back along its forward axis, plus up to ±0.0025 of jitter on
    /// each of the aim right and up axes; a pickup must be held. Vector3.Lerp clamps at 1, so a
    /// weaponShootBackRatio of 2 holds the full offset for about 0.167 s and then fades over
    /// another 0.167 s.
    /// </summary>
    public void SetFire()
    {
        posRatio_fire = weaponShootBackRatio;
        backDir = currentPickup.transform.forward * -0.075f;
        backDir += pan.u.Random(-1f, 1f) * (aimTransform.transform.right * 0.0025f);
        backDir += pan.u.Random(-1f, 1f) * (aimTransform.transform.up * 0.0025f);

    }

    private void OnPostFBBIK()
    {

    }

    private bool onLeftStep;
    private float stepPhase;

    private float smoothedMoveX;
    private float smoothedMoveY;
    private Vector2 lastAimDelta;
    private Vector2 lerpAimDelta;

    /// <summary>
    /// The animator receives the raw inputs, and isWalking becomes true for any non-zero input.
    /// </summary>
    internal void SetMovementDelta(float xInput, float yInput)
    {
        smoothedMoveX = Mathf.Lerp(smoothedMoveX, xInput, Time.deltaTime * 2f);
        smoothedMoveY = Mathf.Lerp(smoothedMoveY, yInput, Time.deltaTime * 2f);
        SetAnimatorFloat("moveX", xInput);
        SetAnimatorFloat("moveY", yInput);
        isWalking = (xInput != 0) || (yInput != 0);
    }
    internal void SetAimMovementDelta(float xInput, float yInput)
    {
        // Stores the aim input with x negated. UpdateItemInHands applies x along the aim up axis
        // and y along the right axis.
        lastAimDelta.x = -xInput;
        lastAimDelta.y = yInput;
    }

    internal void SetAnimatorFloat(string parameter, float value)
    {
        animator.SetFloat(parameter, value);
    }



    private RootMotion.FinalIK.RagdollUtility ragdollUtility;
    private bool ragdollEnabled;
    public Collider[] ragdollParts;

    /// <summary>
    /// Runs for both states; Start calls it with false to set every part kinematic and its collider
    /// off. With true, it moves the body up one parent level, disables the animator, and disables
    /// this component unless a fire death is running. The object is destroyed after 20 s. Each part
    /// is moved to the dead-body layer and given vel plus a random vertical ±5.
    /// </summary>
    public void EnableRagdoll(bool v, Vector3 vel = new Vector3())
    {
        if (!ragdollUtility)
        {
            ragdollUtility = GetComponent<RagdollUtility>();
        }

        ragdollEnabled = v;
        if (ragdollUtility)
        {
            ragdollUtility.enabled = false;
        }
        if (v)
        {
            if (transform.parent != null)
            {
                transform.parent = transform.parent.parent;
            }
            else
            {
                transform.parent = null;
            }
            if (!onFireDeath)
                this.enabled = false;
            if (animator)
            {
                animator.enabled = false;
            }
            Destroy(gameObject, 20);
        }
        for (int a = 0; a < ragdollParts.Length; a++)
        {
            ragdollParts[a].gameObject.layer = LayerData.instance.deadbodyLayer;
            ragdollParts[a].enabled = v;
            var rb = ragdollParts[a].GetComponent<Rigidbody>();
            rb.velocity = vel + Vector3.up * zl.Utils.Random(-5f, 5f);
            rb.isKinematic = !v;
        }
    }

    /// <summary>
    /// Works like the overload above, but the collider nearest the hit point then has its velocity
    /// set to exactly vel, without the random vertical part. The search starts at 666, so parts
    /// farther away than that are never chosen.
    /// </summary>
    public void EnableRagdoll(bool v, Vector3 vel, Vector3 hitpoint)
    {
        if (!ragdollUtility)
        {
            ragdollUtility = GetComponent<RagdollUtility>();
        }

        ragdollEnabled = v;
        if (ragdollUtility)
        {
            ragdollUtility.enabled = false;
        }
        if (v)
        {
            if (transform.parent != null)
            {
                transform.parent = transform.parent.parent;
            }
            else
            {
                transform.parent = null;
            }
            if (!onFireDeath)
                this.enabled = false;
            if (animator)
            {
                animator.enabled = false;
            }
            Destroy(gameObject, 20);
        }
        float closestDistance = 666;
        Rigidbody closestRB = null;
        //get nearest
        for (int a = 0; a < ragdollParts.Length; a++)
        {
            Vector3 dir = hitpoint - ragdollParts[a].transform.position;

            ragdollParts[a].gameObject.layer = LayerData.instance.deadbodyLayer;
            ragdollParts[a].enabled = v;
            var rb = ragdollParts[a].GetComponent<Rigidbody>();

            rb.velocity = vel + Vector3.up * zl.Utils.Random(-5f, 5f);
            rb.isKinematic = !v;

            if (dir.magnitude < closestDistance)
            {
                closestDistance = dir.magnitude;
                closestRB = rb;
            }
        }
        if (closestRB)
        {
            closestRB.velocity = vel;
        }

    }

    /// <summary>
    /// Adds vel to the current velocity of every ragdoll part.
    /// </summary>
    public void AddRagdollSpeed(Vector3 vel)
    {
        for (int a = 0; a < ragdollParts.Length; a++)
        {
            var rb = ragdollParts[a].GetComponent<Rigidbody>();
            rb.velocity += vel;
        }
    }
}
