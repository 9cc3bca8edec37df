/*
 * Sets its object name to a label built from the armor's localized name and stats, waiting until
 * StringMap exists. PressIt equips under-armor as the base armor and other parts with
 * EquipArmorPart.
 */
using UnityEngine;

public class Interact_EquipArmor : MonoBehaviour
{
    public ArmorPiece armor;
    private void OnEnable()
    {
        if(StringMap.instance!=null)
        {
            Init();
        }
        else
        {
            lateInit = true;
        }
    }

    void Init()
    {
        string aName = "CHANGE TO ";
        if (armor.armorPart == ArmorPiece.ArmorPart.under)
        {
            // Under-armor reads like "CHANGE TO <name>. Speed: 5 Armor: 10 Double Jump"; other
            // parts list armor, then money and ammo bonuses only when positive.
            aName = aName + StringMap.getText(armor.name) + ". Speed: " + armor.baseSpeed + " Armor: " +armor.baseArmor+ "";

            if (armor.givesHiMobility)
            {
                aName += " Double Jump";
            }
        }
        else
        {
            aName = aName + StringMap.getText(armor.name) + " Armor: " + armor.baseArmor + "";

            if (armor.moneyPercentageBonus > 0)
            {
                aName = aName + " $: +" + armor.moneyPercentageBonus + "%";
            }

            if (armor.ammoBonus > 0)
            {
                aName = aName + " Ammo+: " + armor.ammoBonus + "";
            }
        }

        name = aName;
    }

    bool lateInit;

    private void Update()
    {
        // Polls every frame until StringMap appears, then builds the label once.
        if(lateInit)
        {
            if(StringMap.instance)
            {
                lateInit = false;
                Init();
            }
        }

    }

    public void PressIt()
    {
        if (armor.armorPart == ArmorPiece.ArmorPart.under)
        {
            ActorPlayerStub.GetMainPlayer().SetBaseArmor(armor, true);
        }
        else
        {
            ActorPlayerStub.GetMainPlayer().EquipArmorPart(armor, true);
        }
    }
}
