using System.Collections.Generic;
using UnityEngine;

public class PK_DinamiteBox : PickupBase
{
    public GameObject objToEquip;

    public int quantityToEquip = 5;

    public override void GotEquipped(ActorHandy owner)
    {
        base.GotEquipped(owner);
    }

    internal override void EquipBoxed(List<PickupBase> list, Actor owner)
    {
        for (int i = 0; i < quantityToEquip; i++)
        {
            var newdin = Instantiate(objToEquip,
                owner.transform.position,
                owner.transform.rotation,
                owner.transform);
            var pikcused = newdin.GetComponent<PickupBase>();
            newdin.SetActive(false);
            list.Insert(0, pikcused);
        }
    }

    internal override bool IsBoxed()
    {
        return true;
    }
}
