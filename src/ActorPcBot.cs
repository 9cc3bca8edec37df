/*
 * Armed spider bot built on ActorHandy. A pickup assigned before start is equipped in StartZL,
 * fire and aim commands are forwarded to it, and movement drives the animator. On death the bot
 * drops its pickup, hides its legs, destroys itself and leaves a detached wreck for 10 s.
 */
using UnityEngine;
using zl;

public class ActorPcBot : ActorHandy
{
    public GameObject[] legs;
    public GameObject destroyiedHull;
    public Animator spiderBotAnimator;

    public override void StartZL() {
        base.StartZL();
        if (equippedPickup != null) {
            EquipPickup(equippedPickup);
        }
    }

    public override void SetSpecialCommand1() {
    }

    public override void Die() {
        base.Die();
        if (equippedPickup != null) {
            equippedPickup.Unequip();
            equippedPickup = null;
        }
        foreach (var leg in legs) {
            leg.SetActive(false);
        }
        GetComponent<Collider>().enabled = false;
        Destroy(this.gameObject);
        // The hull is unparented before the bot's destruction takes effect at the end of the
        // frame, so the wreck survives it.
        destroyiedHull.transform.parent = null;
        destroyiedHull.SetActive(true);
        Destroy(destroyiedHull,10);
    }

    public override void GetCommandFire(int trigger, bool pressed) {
        // Triggers are forced released while equipTimer is still running, so the weapon cannot
        // fire mid-equip.
        if (equipTimer > 0) {
            pressed = false;
        }
        if (equippedPickup != null) {
            equippedPickup.SetAimRatio(aimRatio);
            equippedPickup.GetCommandFire(trigger, pressed);
        }
    }

    public override void AimToPosition(Vector3 position) {
        if (equippedPickup != null) {
            equippedPickup.SetTargetOverride(position);
        }
        base.AimToPosition(position);
    }

    public override void EquipPickup(PickupBase pk) {
        base.EquipPickup(pk);
        if (pk != null) {
            pk.GotEquipped(this);
        }
        SetTrigger("setEquip");
        // Equipping null still plays the equip trigger, then drops the held item.
        if (pk == null) {
            DropItem();
        }
    }

    private Vector3 lastPos;
    public override void UpdateMovement() {
        // Animator speed is world displacement since the previous frame times 500, so moving 0.01
        // in x gives moveX 5. lastPos starts at the origin, so the first frame can report a large
        // jump.
        Vector3 distance = (transform.position - lastPos);
        lastPos = transform.position;
        if (IsAlive()) {
            spiderBotAnimator.SetFloat("moveX", distance.x*500);
            spiderBotAnimator.SetFloat("moveY", distance.z*500);
        }
        base.UpdateMovement();
    }
}
