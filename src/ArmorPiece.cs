/*
 * Armor pickup that applies its stats to whoever equips it: owners get its armor value added,
 * while player stubs receive step-sound, ammo, base armor and money bonuses.
 */
using UnityEngine;
using zl;

public class ArmorPiece : PickupBase
{
    public ArmorPart armorPart;
    public Material underarmor;
    public enum ArmorPart
    {
        head, chest, groin, arm, leg, shoulder, arm2, boot, under
    }
    public ArmorPiece[] extraParts;
    public float baseSpeed;
    public int baseArmor;
    public float baseKickDamage = 1f;
    public bool givesHiMobility;
    public float playerStepSoundRatio = 1f;
    public float moneyPercentageBonus;
    public float ammoBonus;

    public override void GotEquipped(ActorHandy owner)
    {
        owner.EquipArmor(this);
        owner.armor = owner.armor + armor;
    }

    public void ResetArmorAsLiza(ActorPlayerStub liza)
    {
        liza.moveSpeed = baseSpeed;
        liza.SetBaseAmmoBonus(ammoBonus);
        liza.SetBaseArmor(baseArmor);
        liza.GetComponent<Controller_Player>().hiMobilityEnabled = givesHiMobility;
    }

    internal void PlayerEquip(ActorPlayerStub actorPlayerStub)
    {
        actorPlayerStub.SetStepSoundRatio(playerStepSoundRatio);
        actorPlayerStub.SetAmmoBonus(ammoBonus);
        actorPlayerStub.IncreaseBaseArmor(baseArmor);
        actorPlayerStub.AddMoneyBonus(moneyPercentageBonus);
    }

    internal void SetEquippedByPlayer(bool isPlayer)
    {
        if (meshColorHelper)
        {
            // Shadows are turned off on the piece while the player wears it.
            meshColorHelper.EnableShadows(!isPlayer);
        }
    }
}
