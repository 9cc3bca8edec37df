/*
 * Makes a two-handed melee weapon that also drives a set of firearm components. On equip, each
 * firearm receives the owner and all of the owner's colliders. Every actor update ticks them,
 * target overrides are passed on to them, and each melee swing updates and fires every firearm at
 * once.
 */
using UnityEngine;

public class PK_BatBossScythe : PK_Melee2Hands
{
    public FirearmComponent[] firearmComponent;

    internal Collider[] cols;

    public override void GotEquipped(ActorHandy owner)
    {
        base.GotEquipped(owner);
        cols = owner.GetComponents<Collider>();
        if (firearmComponent.Length > 0)
        {
            foreach (var firearm in firearmComponent)
            {
                firearm.GotEquipped(owner, cols);
            }
        }
    }

    public override void UpdateActor()
    {
        base.UpdateActor();

        foreach (var firearm in firearmComponent)
        {
            firearm.UpdateWeapon();
        }
    }

    public override void SetTargetOverride(Vector3 targetPos)
    {
        base.SetTargetOverride(targetPos);
        foreach (var firearm in firearmComponent)
        {
            firearm.SetTargetOverride(targetPos);
        }
    }

    public override void SignMeleeSwing()
    {
        base.SignMeleeSwing();
        foreach (var firearm in firearmComponent)
        {
            // The firearm is updated right before firing, so the shot uses this frame's aim and
            // target.
            firearm.UpdateWeapon();
            firearm.FireNow();
        }
    }
}
