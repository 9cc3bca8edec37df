/*
 * An actor keeps a fixed-size array of stack slots as its inventory, with one slot selected and
 * that slot's front item equipped, plus per-element ammo counts. CollectAndEquipAtOnce files a new
 * pickup in one of three ways: it merges it into a stack of the same category, swaps it into the
 * selected slot, or places it in the next free slot. Selection changes mostly go through
 * EquipPickupByIndex, which hides the old slot's front item, records the index and hands the new
 * front item to EquipPickup. Throwing removes the selected slot's front item and re-equips
 * whatever that slot holds next. Most inventory changes raise a one-shot flag that RefreshFlag
 * reads and clears for the HUD.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using zl;

public class ActorHandy : ActorCCB
{
    /// <summary>
    /// A null entry is an empty slot. The array starts with maxLegalInventory (10) entries, but
    /// ChangeInventorySize can replace it with one of any length.
    /// </summary>
    private StackSlot[] collectedPickups = new StackSlot[maxLegalInventory];
    public PickupBase equippedPickup;
    /// <summary>
    /// Selected slot. Code indexes collectedPickups[pickupIndex] directly, so this must stay inside
    /// the array.
    /// </summary>
    internal int pickupIndex;
    public float credits = 10;
    public float aimRatio = 1;
    /// <summary>
    /// The aimRatio read at StartZL. SetPrecisionRatioBasedOnTargetDistance recomputes aimRatio
    /// from this value each call, because it overwrites aimRatio itself.
    /// </summary>
    private float baseAimRatio = 1;
    private bool inventoryLock;
    public EquipmentPool equipmentPool;
    internal CapsuleCollider capsuleCollider;
    internal Dictionary<Element, int> ammo = new Dictionary<Element, int>();
    internal Element currentAmmoInUse = Element.health;
    const int maxLegalInventory = 10;
    /// <summary>
    /// Holds 1 while a HUD refresh is pending. SetRefreshInventoryHud sets it and RefreshFlag
    /// clears it.
    /// </summary>
    int refreshFlag;

    internal virtual void EquipArmor(ArmorPiece armorPiece)
    {
    }

    public override void StartZL()
    {
        ApplyEquipmentPool();

        base.StartZL();


        capsuleCollider = GetComponent<CapsuleCollider>();
        baseAimRatio = aimRatio;
    }

    internal override void SetPrecisionRatioBasedOnTargetDistance(float targetDistance)
    {
        base.SetPrecisionRatioBasedOnTargetDistance(targetDistance);
        // Distance is scaled so 12 units maps to 1: 6 units gives 0.5, and 24 units clamps to 1.
        float relativeDistance = targetDistance / 12;
        relativeDistance = Mathf.Clamp(relativeDistance, 0, 1);
        float desired = 0.95f;
        var stableCenterTracker = baseAimRatio;
        // Difficulty 0 to 3 sets the ceiling. Levels 2 and 3 also raise the floor by 10% or 20%.
        // Any other value keeps the 0.95 ceiling and the unscaled floor.
        int difficulty = CurrentSaveData.GetInt("Difficulty", 0);
        if (difficulty == 0)
        {
            desired = 0.85f;
        }
        else if (difficulty == 1)
        {
            desired = 0.925f;
        }
        else if (difficulty == 2)
        {
            desired = 0.955f;
            stableCenterTracker = stableCenterTracker * 1.1f;
        }
        else if (difficulty == 3)
        {
            desired = 0.98f;
            stableCenterTracker = stableCenterTracker * 1.2f;
        }
        // Example with base 0.5 at difficulty 0: at 6 units, clamp(0.5, 0.5, 0.85) gives 0.5; at
        // 12 units it gives 0.85. If the floor already reaches the ceiling (base 1 at difficulty 3
        // gives 1.2), the floor is used directly.
        if (stableCenterTracker < desired)
            aimRatio = Mathf.Clamp(relativeDistance, stableCenterTracker, desired);
        else
            aimRatio = stableCenterTracker;
        // Needed because the scaled floor can exceed 1, as in the 1.2 case.
        aimRatio = Mathf.Clamp01(aimRatio);
    }
    internal float equipTimer;
    bool creditsSet;
    /// <summary>
    /// Adds stage money at this position to credits unless SetStageCredits already ran, then asks
    /// the pool for hardware worth the credits. The first item becomes the equipped pickup. The
    /// rest are parented and told GotEquipped but never enter collectedPickups. The method finishes
    /// by building moneyToDrop.
    /// </summary>
    void ApplyEquipmentPool()
    {

        if (equipmentPool)
        {
            if (!creditsSet)
            {
                credits += StageMotherSystem.GetMoneyAtPos(transform.position);
            }
            var pickupList = equipmentPool.GetFullHardware(credits);
            if (pickupList.Count > 0)
            {
                EquipPickup(pickupList[0]);
                for (int i = 1; i < pickupList.Count; i++)
                {
                    pickupList[i].transform.parent = transform;
                    pickupList[i].GotEquipped(this);
                }
            }
        }
        // A quarter of armor, rounded.
        moneyToDrop += Mathf.RoundToInt(armor * 0.25f);
        // There is a 1% chance that a non-main-player actor gets an AuraMoney object attached and
        // its moneyToDrop multiplied tenfold. The multiplier includes the armor share above but
        // not the equipped pickup's amount added after.
        if (zl.Utils.Random(0f, 1f) < 0.01f)
        {
            if(!isMainPlayer)
            {
                var drop = Instantiate(Resources.Load("misc/AuraMoney")) as GameObject;
                drop.transform.parent = transform;
                drop.transform.position = GetCenterPos();
                moneyToDrop *= 10;
            }
        }
        if (equippedPickup)
        {
            moneyToDrop += equippedPickup.GetMoneyToDrop();
        }
    }
    internal virtual void StepWasMade()
    {
    }

    internal override bool IsMelee()
    {
        if (equippedPickup != null)
        {
            return equippedPickup.IsMelee();
        }
        else
            return base.IsMelee();
    }

    internal virtual void GetAmmo(Element ammoType, int bonusAmmo, bool skipWarning = false)
    {
    }

    public void SetTriggerMain(bool pressed)
    {
        if (equippedPickup != null)
            equippedPickup.GetCommandFire(0, pressed);
    }

    /// <summary>
    /// Returns 1 once per pending refresh and then resets. Several SetRefreshInventoryHud calls
    /// before one read collapse into a single 1.
    /// </summary>
    internal int RefreshFlag()
    {
        if (refreshFlag == 1)
        {
            refreshFlag = 0;
            return 1;
        }
        return 0;
    }

    internal void SetRefreshInventoryHud()
    {
        refreshFlag = 1;
    }

    /// <summary>
    /// The main player throws from half a unit ahead of the camera along dir. Other actors throw
    /// from the weapon's own position.
    /// </summary>
    public override void DropCommand(Vector3 dir)
    {
        if (pickupIndex >= maxLegalInventory)
            return;
        if (equippedPickup != null)
        {
            if (isMainPlayer)
                ThrowEquippedItem(GameCamera.instance.transform.position + dir * 0.5f, dir);
            else
                ThrowEquippedItem(equippedPickup.transform.position, dir);
        }
    }

    public void ThrowEquippedItem(Vector3 pos, Vector3 dir)
    {
        if (equippedPickup == null)
            return;
        // The reference is kept because DropItem clears equippedPickup. Re-equipping the same
        // index afterwards brings up the next item in that stack, or nothing if the slot emptied.
        PickupBase droppingItem = equippedPickup;
        DropItem();
        droppingItem.SetThrow(pos, dir);
        EquipPickupByIndex(pickupIndex);
    }

    public virtual void ClearAllEquipment()
    {
        if (equippedPickup != null)
        {
            // The object is captured before the throw, which removes it from its slot and clears
            // equippedPickup. It is destroyed after the throw.
            GameObject destroyingEquipedPpickup = equippedPickup.gameObject;

            ThrowEquippedItem(transform.position, transform.forward);

            Destroy(destroyingEquipedPpickup);
        }
        // Destroys every slot's items and leaves all slots null.
        for (int i = 0; i < collectedPickups.Length; i++)
        {
            StackSlot stackSlot = collectedPickups[i];
            if (stackSlot != null)
            {
                stackSlot.DestroyContent();
            }
            collectedPickups[i] = null;
        }
        SetRefreshInventoryHud();
    }

    /// <summary>
    /// Takes the front item off the selected slot and moves it to this actor's parent, out of the
    /// actor's hierarchy. It clears equippedPickup and nulls the slot once it is empty. It neither
    /// re-equips nor flags the HUD.
    /// </summary>
    public virtual void DropItem()
    {
        if (collectedPickups[pickupIndex] != null)
        {
            var cItem = collectedPickups[pickupIndex].GetCurrentItem();
            collectedPickups[pickupIndex].RemoveCurrentItem();
            if (cItem)
                cItem.transform.parent = transform.parent;
        }
        equippedPickup = null;
        if (collectedPickups[pickupIndex] != null)
            if (collectedPickups[pickupIndex].GetCurrentItem() == null)
            {
                collectedPickups[pickupIndex] = null;
            }
    }

    public StackSlot[] GetPickupList()
    {
        return collectedPickups;
    }

    public int GetSelectedIndex()
    {
        return pickupIndex;
    }

    void UnequipItem(PickupBase item)
    {
        item.Unequip();
    }

    public override void UpdateActor()
    {

        // Counts down from the 0.35 set by EquipPickupByIndex and stops once it goes negative.
        if (equipTimer >= 0)
        {
            equipTimer -= Time.deltaTime;
        }
        base.UpdateActor();
    }

    public virtual void CollectAndEquipAtOnce(PickupBase pk, bool swap = false)
    {
        var original = pickupIndex;
        pk.transform.parent = transform;
        // With the selection outside the legal range, swapping is turned off.
        if (pickupIndex >= maxLegalInventory)
            swap = false;
        // A stackable pickup joins the first slot whose front item shares its category.
        // AddItemToStack puts it at the front, so it becomes that slot's current item, kept
        // inactive until equipped.
        if (pk.stackCategory != PickupBase.StackCategory.None)
        {
            for (int i = 0; i < collectedPickups.Length; i++)
            {
                if (collectedPickups[i] != null)
                    if (collectedPickups[i].GetCurrentItem() != null)
                        if (collectedPickups[i].GetCurrentItem().stackCategory == pk.stackCategory)
                        {
                            collectedPickups[i].EnableCurrent(false);
                            pk.gameObject.SetActive(false);
                            collectedPickups[i].AddItemToStack(pk);
                            bool shallEquip = i == pickupIndex;
                            // On a swap, the merged stack is moved into the selected position and
                            // the previous selected slot takes its old place, hidden, so the
                            // merged stack ends up equipped.
                            if (swap && !shallEquip)
                            {
                                var store = collectedPickups[i];
                                collectedPickups[i] = collectedPickups[pickupIndex];
                                collectedPickups[pickupIndex] = store;
                                if (collectedPickups[i] != null)
                                    collectedPickups[i].EnableCurrent(false);
                                shallEquip = true;
                            }
                            if (shallEquip)
                                EquipPickupByIndex(pickupIndex);
                            SetRefreshInventoryHud();
                            return;
                        }
            }
        }
        // A swap with no matching stack drops the selected slot's contents into the world and
        // replaces them.
        if (swap)
        {
            DropAllItemsAt(original);
            collectedPickups[original] = new StackSlot(pk);
            EquipPickupByIndex(original);

            return;
        }

        // Searches cyclically from the slot after the selection for an empty one. With 10 slots
        // and original 9, it checks 0, 1 and so on up to 9. If all are full, original stays and
        // its contents are dropped below.
        if (collectedPickups[original] != null)
        {
            int newSlot = original + 1;
            for (int i = 0; i < collectedPickups.Length; i++)
            {
                if (newSlot >= collectedPickups.Length)
                    newSlot = 0;
                if (collectedPickups[newSlot] == null)
                {
                    original = newSlot;
                    break;
                }
                newSlot++;
            }
        }

        if (original >= maxLegalInventory)
            return;

        DropAllItemsAt(original);
        collectedPickups[original] = new StackSlot(pk);
        EquipPickupByIndex(original);
    }

    /// <summary>
    /// Hides the selected slot's front item, replaces the slot at index with a new stack of pk and
    /// selects it.
    /// </summary>
    public void ForcePickupAt(PickupBase pk, int index)
    {
        if (collectedPickups[pickupIndex] != null)
            if (collectedPickups[pickupIndex].GetCurrentItem() != null)
                collectedPickups[pickupIndex].EnableCurrent(false);
        collectedPickups[index] = new StackSlot(pk);
        EquipPickupByIndex(index);
    }

    /// <summary>
    /// Each item is reactivated, unequipped, moved to the actor's parent and removed from the stack
    /// before the slot is nulled.
    /// </summary>
    private void DropAllItemsAt(int freeSlot)
    {
        if (collectedPickups[freeSlot] != null)
        {
            while (collectedPickups[freeSlot].GetCurrentItem() != null)
            {
                collectedPickups[freeSlot].GetCurrentItem().gameObject.SetActive(true);
                collectedPickups[freeSlot].GetCurrentItem().Unequip();
                collectedPickups[freeSlot].GetCurrentItem().transform.parent = transform.parent;
                collectedPickups[freeSlot].RemoveCurrentItem();
            }
            collectedPickups[freeSlot].DestroyContent();
            collectedPickups[freeSlot] = null;
        }
    }

    /// <summary>
    /// Walks cyclically in the chosen direction from the slot after the selection and equips the
    /// first occupied slot. After a full lap it reaches the current slot again, so a lone occupied
    /// current slot gets re-equipped, and an empty inventory changes nothing.
    /// </summary>
    public void EquipNext(bool forward = true)
    {
        int cCount = collectedPickups.Length;
        int index = pickupIndex;
        for (int i = 0; i < cCount; i++)
        {
            if (forward)
            {
                index++;
                if (index >= collectedPickups.Length)
                    index = 0;
            }
            else
            {
                index--;
                if (index < 0)
                    index = collectedPickups.Length - 1;
            }

            if (collectedPickups[index] != null)
            {
                EquipPickupByIndex(index);
                return;
            }
        }
    }

    /// <summary>
    /// Ignores an index at or beyond the array length. An empty slot equips null, leaving the actor
    /// holding nothing.
    /// </summary>
    public virtual void EquipPickupByIndex(int index)
    {
        if (index >= collectedPickups.Length)
            return;
        equipTimer = 0.35f;
        if (collectedPickups[pickupIndex] != null)
            if (collectedPickups[pickupIndex].GetCurrentItem() != null)
                collectedPickups[pickupIndex].EnableCurrent(false);
        pickupIndex = index;
        PickupBase toEquip = null;
        if (collectedPickups[index] != null)
        {
            toEquip = collectedPickups[index].GetCurrentItem();
        }
        equippedPickup = toEquip;
        EquipPickup(toEquip);
        SetRefreshInventoryHud();
    }

    /// <summary>
    /// Notifies the controller even for null and activates pk. It does not touch collectedPickups
    /// or pickupIndex.
    /// </summary>
    public virtual void EquipPickup(PickupBase pk)
    {
        equippedPickup = pk;
        if (controller)
            controller.EquipedThis(pk);
        if (pk != null)
            pk.gameObject.SetActive(true);
    }

    /// <summary>
    /// Marks credits as set so ApplyEquipmentPool does not add stage money on top.
    /// </summary>
    internal void SetStageCredits(int amount)
    {
        credits += amount;
        creditsSet = true;
    }

    /// <summary>
    /// Scans every slot once, starting at the selection and wrapping. Usable firearms that are
    /// PickupRifle go to veryBestIndex if they use explosive ammo and to bestIndex otherwise. Other
    /// categories go to otherIndex whether usable or not. Firearms that are unusable or not
    /// PickupRifle are skipped. Priority runs best, then other, then explosive, taking the first
    /// found. Example: with the selection at 3, a rifle at 1 and a pistol at 5, slot 5 wins.
    /// </summary>
    internal void WeaponAutoSwitch()
    {
        List<int> bestIndex = new List<int>();
        List<int> veryBestIndex = new List<int>();
        List<int> otherIndex = new List<int>();
        int checked_ = collectedPickups.Length;
        int storedI = pickupIndex;
        while (checked_ > 0)
        {
            if (storedI >= collectedPickups.Length)
                storedI = 0;
            checked_--;
            if (collectedPickups[storedI] != null)
                if (collectedPickups[storedI].GetCurrentItem() != null)
                {
                    if (collectedPickups[storedI].GetCurrentItem().pickupCategory == PickupBase.PickupCategory.Rifle ||
                        collectedPickups[storedI].GetCurrentItem().pickupCategory == PickupBase.PickupCategory.Minigun ||
                        collectedPickups[storedI].GetCurrentItem().pickupCategory == PickupBase.PickupCategory.Pistol ||
                        collectedPickups[storedI].GetCurrentItem().pickupCategory == PickupBase.PickupCategory.RocketLauncher
                        )
                    {
                        var castedPickup = collectedPickups[storedI].GetCurrentItem() as PickupRifle;
                        if (castedPickup)
                        {
                            if (castedPickup.ammoType == Element.ammoExplosive)
                            {
                                if (!collectedPickups[storedI].GetCurrentItem().UnableToBeUsed(this))
                                    veryBestIndex.Add(storedI);
                            }
                            else
                            {

                                if (!collectedPickups[storedI].GetCurrentItem().UnableToBeUsed(this))
                                    bestIndex.Add(storedI);
                            }
                        }
                    }
                    else
                    {
                        otherIndex.Add(storedI);
                    }
                }
            storedI++;
        }
        if (bestIndex.Count > 0)
        {

            EquipPickupByIndex(bestIndex[0]);
            return;
        }
        if (otherIndex.Count > 0)
        {
            EquipPickupByIndex(otherIndex[0]);
            return;
        }
        if (veryBestIndex.Count > 0)
        {
            EquipPickupByIndex(veryBestIndex[0]);
            return;
        }
    }

    internal Dictionary<Element, int> GetAmmoList()
    {
        return ammo;
    }

    /// <summary>
    /// One "key = value" line per entry. An empty dictionary gives an empty string.
    /// </summary>
    internal string GetAmmoString()
    {
        string str = "";
        foreach (var am in ammo)
        {
            str = str + am.Key.ToString() + " = " + am.Value.ToString() + "\n";
        }
        return str;
    }

    /// <summary>
    /// Zeroes only elements that already have an entry and adds no keys.
    /// </summary>
    internal virtual void ResetAmmo()
    {
        foreach (var am in (Element[])System.Enum.GetValues(typeof(Element)))
        {
            if (ammo.ContainsKey(am))
                ammo[am] = 0;
        }
    }

    /// <summary>
    /// A missing key or too little ammo returns false and deducts nothing: 3 rounds with quantity 5
    /// stay at 3.
    /// </summary>
    public bool UseAmmo(Element e, int quantity = 1)
    {
        if (ammo.ContainsKey(e) && ammo[e] >= quantity)
        {
            ammo[e] -= quantity;
            return true;    
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// A missing key counts as 0.
    /// </summary>
    public int HasAmmo(Element e)
    {
        if (ammo.ContainsKey(e))
        {
            return ammo[e];
        }
        else
            return 0;
    }

    /// <summary>
    /// Keeps slots below the new size. Slots beyond it have their items destroyed. A selection
    /// outside the new size falls back to slot 0.
    /// </summary>
    public void ChangeInventorySize(int newSize)
    {
        StackSlot[] newStackSlots = new StackSlot[newSize];
        for (int i = 0; i < collectedPickups.Length; i++)
        {
            if (i < newStackSlots.Length)
            {
                newStackSlots[i] = collectedPickups[i];
            }
            else
            {
                if(collectedPickups[i] != null)
                {
                    collectedPickups[i].DestroyContent();
                }
            }
        }
        collectedPickups = newStackSlots;
        if (pickupIndex >= newSize)
            pickupIndex = 0;
        SetRefreshInventoryHud();
    }
}


/// <summary>
/// Element 0 of the list is the slot's current item, and items added later are put at the front.
/// </summary>
[System.Serializable]
public class StackSlot
{
    private List<PickupBase> collectedPickups;

    /// <summary>
    /// A boxed pickup expands into the list through EquipBoxed on the main player's actor, and its
    /// own object is destroyed. Otherwise pk becomes the only item.
    /// </summary>
    public StackSlot(PickupBase pk)
    {
        if(collectedPickups == null)
        {
            collectedPickups = new List<PickupBase>();
        }
        if (pk.IsBoxed())
        {
            pk.EquipBoxed(collectedPickups, MainPlayer.instance.actor);
            MonoBehaviour.Destroy(pk.gameObject);
        }
        else
        collectedPickups.Add(pk);
    }

    /// <summary>
    /// Non-boxed items go in at the front, so the newest becomes current.
    /// </summary>
    internal void AddItemToStack(PickupBase pk)
    {
        if (pk.IsBoxed())
        {
            pk.EquipBoxed(collectedPickups, MainPlayer.instance.actor);
            MonoBehaviour.Destroy(pk.gameObject);
        }
        else
            collectedPickups.Insert(0, pk);

    }

    /// <summary>
    /// Destroys the GameObject of each non-null entry, then empties the list.
    /// </summary>
    internal void DestroyContent()
    {
        for (int i = 0; i < collectedPickups.Count; i++)
        {
            if (collectedPickups[i] != null)
                MonoBehaviour.Destroy(collectedPickups[i].gameObject);
        }
        collectedPickups.Clear();
    }

    /// <summary>
    /// Affects only the front item and does nothing on an empty stack.
    /// </summary>
    internal void EnableCurrent(bool enableIt)
    {
        if (collectedPickups.Count > 0)
            collectedPickups[0].gameObject.SetActive(enableIt);
    }

    internal PickupBase GetCurrentItem()
    {
        if (collectedPickups.Count > 0)
            return collectedPickups[0];
        return null;
    }

    internal int GetStackQuantity()
    {
        return collectedPickups.Count;
    }

    /// <summary>
    /// Removing the front item makes the next one current.
    /// </summary>
    internal void RemoveCurrentItem()
    {
        if (collectedPickups.Count > 0)
            collectedPickups.RemoveAt(0);
    }
}
