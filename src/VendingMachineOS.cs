/*
 * Sets up a vending machine at Start. When zl.Utils.Random(0.0f, 1.0f) returns above 0.9, the
 * machine shows the out-of-order message. Otherwise it picks up to four distinct items from
 * itemsAtSale, feeds their names and icons into the slots, and hides unused slots. Purchase spawns
 * the item whose object name matches at spawnPoint and then puts the machine out of order, so it
 * sells one item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VendingMachineOS : MonoBehaviour
{
    public VendingItem[] itemsAtSale;
    public InteractableObject[] itemSlots;

	public Transform spawnPoint;

    public GameObject messageOutOfOrder;

	/// <summary>
	/// Pool of candidates not yet chosen while the sale list is being drawn.
	/// </summary>
	System.Collections.Generic.List<VendingItem> itemsSelected = new System.Collections.Generic.List<VendingItem>();

    // Start is called before the first frame update
    void Start()
    {
        if(zl.Utils.Random(0.0f, 1.0f) > 0.9f)
        {
            SetAsOutOfOrder();
            return;
        }

        messageOutOfOrder.SetActive(false);

        foreach (var i in itemsAtSale)
        {
            itemsSelected.Add(i);
        }

        // At most four items, or fewer if fewer are configured, e.g. three configured gives three.
        itemsAtSale = new VendingItem[Mathf.Min(4, itemsSelected.Count)];
        for (int n = 0; n < itemsAtSale.Length; n++)
        {
            int r = zl.Utils.Random(0, itemsSelected.Count);
            var sel = itemsSelected[r];
            // Removing the chosen entry from the pool prevents picking it twice.
            itemsSelected.RemoveAt(r);
            itemsAtSale[n] = sel;
        }

        for (int i = 0; i < itemSlots.Length; i++)
        {
            if (itemsAtSale.Length > i)
            {
                itemSlots[i].gameObject.SetActive(true);
                itemSlots[i].Feed(itemsAtSale[i].obj.name, itemsAtSale[i].icon);
            }
            else
            {
                itemSlots[i].gameObject.SetActive(false);
            }
        }
    }

    private void SetAsOutOfOrder()
    {
        messageOutOfOrder.SetActive(true);
        for (int i = 0; i < itemSlots.Length; i++)
        {
            itemSlots[i].gameObject.SetActive(false);
        }
    }

    public void Purchase(string itemName)
    {
        for (int i = 0; i < itemsAtSale.Length; i++)
        {
            // Matched by prefab name, the same string given to Feed, so items on sale need
            // distinct names.
            if(itemsAtSale[i].obj.name == itemName)
            {
				var o = GameObject.Instantiate(itemsAtSale[i].obj);
				o.transform.position = spawnPoint.position;
                // After one purchase, every slot is hidden.
                SetAsOutOfOrder();
                break;
            }
        }
    }
}

[Serializable]
public class VendingItem
{
    public GameObject obj;
    public Sprite icon;
}
