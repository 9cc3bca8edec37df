/*
 * A flying melee enemy that hovers above the ground and lunges at its controller's target.
 * UpdateActor probes for the floor once a second and pushes the body up whenever it sinks below
 * the cached hover height. GetCommandFire starts a lunge and opens an attack window. During that
 * window, UpdateZL bites the target once, when its center first comes within 1.75 units, and it
 * closes the window when the timer runs out so that another lunge can start. On death the bat
 * scatters blood and flame effects and destroys itself.
 */
using RootMotion.FinalIK;
using UnityEngine;
using zl;

public class ActorBat : Actor
{
    public float biteDamage = 15f;
    private float lastY;
    private float lastYCheckInterval;
    private bool onAttackState;
    private float attackInterval = 1f;
    /// <summary>
    /// Set when a lunge starts and cleared by the first bite, so each lunge deals damage at most
    /// once.
    /// </summary>
    private bool attackCharge;
    private CapsuleCollider cc;

    public override void AwakeZL()
    {
        base.AwakeZL();
        lastY = transform.position.y;
    }

    public override void UpdateZL()
    {
        base.UpdateZL();
        if (onAttackState)
        {
            attackInterval -= Time.deltaTime;
            if (controller.target != null && attackCharge && Vector3.Distance(transform.position, controller.target.GetCenterPos()) < 1.75f)
            {
                attackCharge = false;
                controller.target.ApplyFixedDamage(biteDamage, transform.position, this, DamageType.Standard);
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
            // On a hit the bat hovers 1.35 above the floor: a floor at y=2 gives lastY=3.35. With
            // no floor within 12 units, lastY is 10.65 below the current height, so the bat is not
            // pushed up.
            if (Physics.Raycast(transform.position, Vector3.down, out RaycastHit hitInfo, 12f, LayerData.LayersToIgnoreGeneral()))
            {
                lastY = hitInfo.point.y + 1.35f;
            }
            else
            {
                lastY = transform.position.y - 12f + 1.35f;
            }
            lastYCheckInterval = 1f;
        }
        // This only ever pushes upward, at a fixed vertical speed of 2, and it keeps the
        // horizontal velocity.
        if (transform.position.y < lastY)
        {
            Vector3 vel = rigid.velocity;
            vel.y = 2;
            rigid.velocity = vel;
        }
    }

    public override void GetCommandFire(int trigger, bool pressed)
    {
        if (!IsAlive() || onAttackState)
            return;
        // Steering input is zeroed before the velocity is replaced with a lunge of 12 forward and
        // 5 up.
        SetActorByControl(0f, 0f);
        rigid.velocity = transform.forward * 12f + transform.up * 5f;
        attackCharge = true;
        onAttackState = true;
        attackInterval = 2f;
    }

    internal void EnableFollowerMode(bool enableIt)
    {
        if (!cc)
            cc = GetComponent<CapsuleCollider>();
        cc.enabled = !enableIt;
    }

    public override void Die()
    {
        base.Die();
        for (int j = 0; j < 6; j++)
        {
            Vector3 vector = transform.position + Utils.RandomVec3(-0.25f);
            if (Utils.headOrTails())
                PoolManager.CreateElementalAt(vector, PoolManager.ElementType.Blood);
            else
                PoolManager.CreateElementalAt(vector, PoolManager.ElementType.flame);
        }
        Destroy(gameObject);
    }
}
