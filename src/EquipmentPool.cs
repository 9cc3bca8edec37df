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
        PickupBase l = GetHardware(credits, weapons, true);
        if(l == null)
        {
            Debug.LogError("No CreDITS TO BUY STUFF MAN! EVEN the WEAPON!!!" + credits + " - wep list: " + weapons);
            Debug.Log("-----list count: " + weapons.Length);
            return null;
        }
        credits -= l.value;
        credits *= 0.9f;
        GameObject lc = Instantiate(l.gameObject);
        lc.name = l.gameObject.name;
        list.Add(lc.GetComponent<PickupBase>());

        PickupBase[][] gui = new PickupBase[10][];
        gui[0]=armorUnder;
        gui[1]=armorHead;
        gui[2]=armorShoulder;
        gui[3]=armorArm;
        gui[4]=armorChest;
        gui[5]=armorGroin;
        gui[6]=armorLeg;
        gui[7]=armorShoulder;
        gui[8]=armorArm;
        gui[9]=armorLeg;

        List<int> pos = new List<int>();
        List<int> prop = new List<int>();

        for (int i = 0; i < gui.Length; i++)
        {
            pos.Add(i);
        }

        for (int i = 0; i < gui.Length; i++)
        {
            int l2 = zl.Utils.Random(0, pos.Count);
            prop.Add(pos[l2]);
            pos.RemoveAt(l2);
        }

        for (int i = 0; i < prop.Count; i++)
        {
            PickupBase fh = GetHardware(credits, gui[prop[i]]);
            if (fh!=null)
            {
                credits -= fh.value;
                GameObject u = Instantiate(fh.gameObject);
                list.Add(u.GetComponent<PickupBase>());
            }

            if(credits<=0)
            {
                break;
            }
        }

        return list;
    }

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
