/*
 * A boxed pickup. EquipBoxed does not equip the box itself; it creates quantityToEquip copies of
 * objToEquip as inactive children of the owner and adds their PickupBase components to the given
 * list. IsBoxed returning true marks this pickup as one that expands this way.
 */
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
            var dynamite = Instantiate(objToEquip,
                owner.transform.position,
                owner.transform.rotation,
                owner.transform);
            var pickup = dynamite.GetComponent<PickupBase>();
            dynamite.SetActive(false);
            // Inserting at index 0 each time puts the new pickups at the front of the list, ahead
            // of any existing entries, with the last one created first.
            list.Insert(0, pickup);
        }
    }

    internal override bool IsBoxed()
    {
        return true;
    }
}
