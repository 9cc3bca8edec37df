/*
 * Melee rat. Analog input drives movement and a moveSpeed animator float, and a fire command
 * launches a leap attack that locks for 2 s. Death swaps the body for a launched ragdoll with
 * blood. Every hit through the health overload plays a flesh sound first.
 */
using UnityEngine;
using zl;

public class ActorRatOld : Actor
{
    public Animator animator;
    bool onAttackState;
    private float attackInterval = 1f;
    public RagdollHelper ragdollHelper;
    public GameObject disableOnKill;
    public override void AwakeZL() {
        base.AwakeZL();
        if (ragdollHelper) {
            ragdollHelper.EnableRagdoll(false, null, Vector3.zero, Vector3.zero);
        }
    }
    internal void SetAnimatorFloat(string parameter, float value)
    {
        animator.SetFloat(parameter, value);
    }

    public override void SetActorByControl(float xInput, float yInput) {
        // Absolute values are passed on, so any stick direction moves forward and right: (-0.5,
        // -1) becomes (0.5, 1). The animator speed is their sum, here 1.5.
        if (!IsAlive()) return;
        Vector3 dest = transform.position;
        float xi = Mathf.Abs(xInput);
        float yi = Mathf.Abs(yInput);
        float speed = xi + yi;
        base.SetActorByControl(xi, yi);
        dest.x += xInput;
        dest.z += yInput;
        SetAnimatorFloat("moveSpeed", speed);
    }

    public override void UpdateZL() {
        base.UpdateZL();
        if (onAttackState) {
            // The attack lock counts down and clears once below zero.
            attackInterval -= Time.deltaTime;
            if (attackInterval < 0) {
                onAttackState = false;
            }
        }
    }

    public override void Die() {
        if (!IsAlive()) return;
        if (disableOnKill) disableOnKill.SetActive(false);
        base.SetActorByControl(0, 0);
        base.Die();
        animator.SetTrigger("SetKilled");
        if (ragdollHelper) {
            // The ragdoll is launched along the current velocity at 2 to 6 plus 3 to 6 upward. It
            // is reparented before the rat is destroyed so it stays in the scene; without a
            // ragdoll helper, only the base disposal applies.
            ragdollHelper.EnableRagdoll(true, rigid, rigid.velocity.normalized * zl.Utils.Random(2, 6) + Vector3.up * zl.Utils.Random(3f, 6f), transform.position + zl.Utils.RandomVec3(5, 5, 5), zl.Utils.Random(2, 3));
            for (int i = 0; i < 6; i++) {
                PoolManager.CreateElementalAt(transform.position + Utils.RandomVec3(0.5f), PoolManager.ElementType.Blood);
            }
            ragdollHelper.transform.parent = transform.parent;
            Destroy(this.gameObject);
        }
    }

    public override float ApplyDamage(float damage, bool isArmorPiercing = false) {
        // The sound plays even when the base then discards a hit below 1.
        PoolManager.PlayFleshContactSoundAt(transform.position);
        return base.ApplyDamage(damage, isArmorPiercing);
    }

    public override void GetCommandFire(int trigger, bool pressed) {
        // Ignored while dead or mid-attack. The leap sets velocity to 12 forward and 5 up and
        // blocks further attacks for 2 s.
        if (!IsAlive() || onAttackState) return;
        base.SetActorByControl(0, 0);
        rigid.velocity = transform.forward * 12 + transform.up * 5;
        onAttackState = true;
        animator.SetTrigger("SetAttack");
        attackInterval = 2f;
    }
}
