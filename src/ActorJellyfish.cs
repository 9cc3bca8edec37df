/*
 * A hovering enemy that grabs its target, or swings at it when the target can't be grabbed, and
 * sheds its plasma shell once it is badly hurt. UpdateActor keeps it about 0.7 units above the
 * floor by probing every half second and setting a fixed vertical speed. While a grab is active,
 * it pins the victim to grabbedEnemyRefTransform each frame. A grab is cleared either by
 * ForceUngrabByVictim or by UpdateGrabState once no victim is held, and both tell
 * Controller_Jellyfish. A hit that would leave health below half the starting value triggers the
 * one-time shell explosion, which doubles move speed.
 */
using UnityEngine;
using zl;

public class ActorJellyfish : ActorCCB
{
    public float biteDamage = 15f;
    public Animator animator;
    public Transform grabbedEnemyRefTransform;
    public Animator eyesAnimator;
    public JellyfishPlasmaWeapon plasmaWeapon;
    public GameObject plasmaShellExplosion;
    private Controller_Jellyfish controllerJelly;
    private bool explodedShell;
    private float lastY;
    private float lastYCheckInterval;
    private bool onAttackState;
    private float attackInterval = 1f;
    private bool attackCharge;
    private Actor grabbedEnemy;
    private bool onGrabState;
    private CapsuleCollider cc;
    public GameObject disableOnKill;

    public override void AwakeZL()
    {
        base.AwakeZL();
        lastY = transform.position.y;
        plasmaShellExplosion.SetActive(false);
        controllerJelly = GetComponent<Controller_Jellyfish>();
        // With gravity off, height is kept by the velY steering in UpdateActor.
        underGravity = false;
    }

    public override void UpdateZL()
    {
        base.UpdateZL();
        if (onAttackState)
        {
            attackInterval -= Time.deltaTime;
            // Coming within 1.75 units only clears attackCharge; no damage is applied here.
            if (controller.target != null && attackCharge && Vector3.Distance(transform.position, controller.target.GetCenterPos()) < 1.75f)
            {
                attackCharge = false;
            }
            if (attackInterval < 0f)
            {
                onAttackState = false;
            }
        }
    }

    public override void UpdateActor()
    {
        base.UpdateActor();
        if (!IsAlive())
            return;
        lastYCheckInterval -= Time.deltaTime;
        if (lastYCheckInterval < 0f)
        {
            Vector3 gcp = GetDumbCenterPos();
            // A floor within 3 units sets the hover height 0.7 above it: a floor at y=1 gives
            // lastY=1.7. With no hit, lastY drops to 3 below the center, so the jellyfish sinks.
            if (Physics.Raycast(gcp, Vector3.down, out RaycastHit hitInfo, 3f, LayerData.LayersToIgnoreGeneral()))
            {
                lastY = hitInfo.point.y + 0.7f;
            }
            else
            {
                lastY = gcp.y - 3f;
            }
            lastYCheckInterval = 0.5f;
        }
        // A 0.1 dead band around lastY; inside it, velY keeps its previous value. The speed scales
        // with frame time: 50 times about 0.0167 at 60 fps gives about 0.83.
        if (transform.position.y < lastY - 0.1f)
        {
            velY = Time.deltaTime * 50f;
        }
        else if (transform.position.y > lastY + 0.1f)
        {
            velY = Time.deltaTime * -50;
        }
        // Runs only while grabbing, and keeps the victim attached each frame.
        if (onGrabState)
        {
            UpdateGrabState();
        }
    }

    public override void GetCommandFire(int trigger, bool pressed)
    {
        if (!IsAlive() || onAttackState)
            return;
        DoMeleeAttack();
    }

    private void DoMeleeAttack()
    {
        if (onGrabState)
            return;
        // A live, grabbable target within 4 units is grabbed instead of struck. Otherwise a 0.5 s
        // attack window opens and the attack animation plays.
        Actor target = controllerJelly.target;
        bool grabbed = false;
        if (target != null && target.health > 0f && TargetIsGrabAble(target))
        {
            grabbed = true;
            GrabEnemy(target);
        }
        if (grabbed)
            return;
        attackCharge = true;
        onAttackState = true;
        animator.SetTrigger("SetAttack");
        attackInterval = 0.5f;
    }

    public override void ShowDamage(float damage)
    {
        base.ShowDamage(damage);
        eyesAnimator.SetFloat("random", Utils.Random(0f, 1f));
        eyesAnimator.SetTrigger("SetDamaged");
    }

    private void GrabEnemy(Actor target)
    {
        // Order matters: the controller is told onGrabState only after ChangeGrabState has set it
        // to true.
        target.SetGrabbedByJellyfish(this);
        animator.SetTrigger("SetHold");
        ChangeGrabState(true);
        controllerJelly.SetGrabbed(onGrabState);
        grabbedEnemy = target;
    }

    private void ChangeGrabState(bool isGrabbingNow)
    {
        onGrabState = isGrabbingNow;
        eyesAnimator.SetBool("isGrabbing", onGrabState);
        eyesAnimator.SetTrigger("SetStandard");
    }

    /// <summary>
    /// Called from outside to end a grab. It clears the same state that UpdateGrabState clears when
    /// no victim is held.
    /// </summary>
    internal void ForceUngrabByVictim()
    {
        ChangeGrabState(false);
        controllerJelly.SetGrabbed(onGrabState);
        grabbedEnemy = null;
    }

    private void UpdateGrabState()
    {
        if (grabbedEnemy != null && grabbedEnemy.IsAlive())
        {
            grabbedEnemy.SetPositionAndRotationByRef(grabbedEnemyRefTransform);
        }
        else
        {
            // A dead victim is asked to exit and the method returns with the grab still set. The
            // grab is cleared here only once grabbedEnemy is null.
            if (grabbedEnemy != null)
            {
                grabbedEnemy.ForceJellyfishExit();
                return;
            }
            ChangeGrabState(false);
            controllerJelly.SetGrabbed(onGrabState);
            grabbedEnemy = null;
        }
    }

    private bool TargetIsGrabAble(Actor target)
    {
        return target.isJellyfishGrabbable && !target.IsGrabbedByJellyfish() && Vector3.Distance(transform.position, target.transform.position) < 4f;
    }

    internal void EnableFollowerMode(bool enableIt)
    {
        if (!cc)
            cc = GetComponent<CapsuleCollider>();
        cc.enabled = !enableIt;
    }

    public override float ApplyFixedDamage(float damage, Vector3 contactPoint, Actor attacker, DamageType damageType = DamageType.Standard, bool useArmorPiercing = false)
    {
        if (!explodedShell)
        {
            // Tests the health this hit would leave, before base applies it. With startingHealth
            // 100 and health 60, a 15-point hit leaves 45, which is below 50, so the shell
            // explodes.
            if (health-damage < startingHealth * 0.5f)
                ExplodeItsShell();
        }
        return base.ApplyFixedDamage(damage, contactPoint, attacker, damageType, useArmorPiercing);
    }

    private void ExplodeItsShell()
    {
        GetSoundBox().PlayCheer();
        explodedShell = true;
        moveSpeed *= 2f;
        plasmaWeapon.gameObject.SetActive(false);
        plasmaShellExplosion.SetActive(true);
    }

    public override void Die()
    {
        // Repeated Die calls return here, so the effects and Destroy run only once.
        if (!IsAlive())
            return;
        if (disableOnKill)
            disableOnKill.SetActive(false);
        base.Die();
        // 24 effects around a point one unit up, each one randomly blood or flame.
        for (int j = 0; j < 24; j++)
        {
            Vector3 vector = transform.position + Utils.RandomVec3(-0.32f) + Vector3.up;
            if (Utils.headOrTails())
                PoolManager.CreateElementalAt(vector, PoolManager.ElementType.Blood);
            else
                PoolManager.CreateElementalAt(vector, PoolManager.ElementType.flame);
        }
        Destroy(gameObject);
    }
}
