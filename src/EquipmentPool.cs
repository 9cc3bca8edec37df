/*
 * Builds a random loadout for a credit budget: a weapon first, then armor from slot arrays visited
 * in shuffled order. Every chosen item is instantiated and returned as its PickupBase component.
 * Candidates must cost no more than the remaining credits and have a chapterLevel no higher than
 * the current chapter.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipmentPool : MonoBehaviour
{
    public PickupBase[] weapons;
    public PickupBase[] armorHead;
    public PickupBase[] armorShoulder;
    public PickupBase[] armorArm;
    public PickupBase[] armorChest;
    public PickupBase[] armorGroin;
    public PickupBase[] armorLeg;
    public PickupBase[] armorUnder;


    public List<PickupBase> GetFullHardware(float credits)
    {
        List<PickupBase> list = new List<PickupBase>();
        // With atLeastOne, a weapon list with nothing affordable still yields its first entry. The
        // weapon can therefore cost more than credits and push them negative.
        PickupBase weapon = GetHardware(credits, weapons, true);
        if(weapon == null)
        {
            Debug.LogError("No CreDITS TO BUY STUFF MAN! EVEN the WEAPON!!!" + credits + " - wep list: " + weapons);
            Debug.Log("-----list count: " + weapons.Length);
            return null;
        }
        credits -= weapon.value;
        // Only 90% of what is left after the weapon goes to armor. For example, 500 credits and a
        // 200 weapon leave 270.
        credits *= 0.9f;
        GameObject weaponCopy = Instantiate(weapon.gameObject);
        // The copy keeps the prefab's name instead of Unity's "(Clone)" suffix.
        weaponCopy.name = weapon.gameObject.name;
        list.Add(weaponCopy.GetComponent<PickupBase>());

        // Ten armor draws. Shoulder, arm and leg each appear twice and can be filled twice, while
        // under, head, chest and groin appear once.
        PickupBase[][] armorSlots = new PickupBase[10][];
        armorSlots[0]=armorUnder;
        armorSlots[1]=armorHead;
        armorSlots[2]=armorShoulder;
        armorSlots[3]=armorArm;
        armorSlots[4]=armorChest;
        armorSlots[5]=armorGroin;
        armorSlots[6]=armorLeg;
        armorSlots[7]=armorShoulder;
        armorSlots[8]=armorArm;
        armorSlots[9]=armorLeg;

        List<int> slotsLeft = new List<int>();
        List<int> slotOrder = new List<int>();

        for (int i = 0; i < armorSlots.Length; i++)
        {
            slotsLeft.Add(i);
        }

        // Each pass moves one entry from slotsLeft into slotOrder at a random position, so the
        // slots are visited in random order. Slots visited earlier get first claim on the credits.
        for (int i = 0; i < armorSlots.Length; i++)
        {
            int pick = zl.Utils.Random(0, slotsLeft.Count);
            slotOrder.Add(slotsLeft[pick]);
            slotsLeft.RemoveAt(pick);
        }

        for (int i = 0; i < slotOrder.Count; i++)
        {
            PickupBase armor = GetHardware(credits, armorSlots[slotOrder[i]]);
            if (armor!=null)
            {
                credits -= armor.value;
                GameObject armorCopy = Instantiate(armor.gameObject);
                list.Add(armorCopy.GetComponent<PickupBase>());
            }

            // Stops once credits reach zero. A slot with nothing affordable is skipped without
            // stopping the loop.
            if(credits<=0)
            {
                break;
            }
        }

        return list;
    }

    /// <summary>
    /// Returns a random qualifying item. With atLeastOne and nothing qualifying, it returns the
    /// first array entry regardless of price and chapter; otherwise it returns null.
    /// </summary>
    private PickupBase GetHardware(float credits, 
        PickupBase[] list,
        bool atLeastOne = false)
    {
        List<PickupBase> validList = new List<PickupBase>();
        foreach (PickupBase item in list)
        {
            if(item.value<=credits &&
                item.chapterLevel <= ChapterSystem.GetCurrentChapter())
            {
                validList.Add(item);
            }
        }

        if(validList.Count>0)
        {
            int index = zl.Utils.Random(0, validList.Count);
            return validList[index];
        }
        if (atLeastOne)
            return list[0];
        return null;
    }
}
