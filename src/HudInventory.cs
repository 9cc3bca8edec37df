/*
 * Builds the inventory strip of slot thumbnails from the player's pickup list. It clones a hidden
 * template slot once per pickup and rebuilds all of them whenever the player's refresh flag reads
 * 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class HudInventory : MonoBehaviour
{
    private ActorHandy actorHandy;
    List<UI_InventorySlot> thumbs = new List<UI_InventorySlot>();

    public RectTransform thumbRef;
    Color decaultColor;

    Color selectedColor;
    
    void Start()
    {
        thumbRef.gameObject.SetActive(false);
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        // This relies on Start's Init having cached the player. If mainPlayer was still null then,
        // actorHandy stays null here.
        if (actorHandy.RefreshFlag() == 1)
        {
            Refresh();
        }
    }

    void Init()
    {
        decaultColor = thumbRef.gameObject.GetComponent<UI_InventorySlot>().bg.color;
        // The selected slot reuses the template background colour at full opacity.
        selectedColor = new Color(decaultColor.r, decaultColor.g, decaultColor.b, 1);

        Refresh();
    }

    void Refresh()
    {
        foreach (UI_InventorySlot thumb in thumbs)
        {
            Destroy(thumb.gameObject);
        }
        thumbs.Clear();
        if (actorHandy == null)
        {
            // The first refresh only caches the player and creates no slots. Slots appear on the
            // next refresh.
            actorHandy = ActorPlayerStub.mainPlayer;
            return;
        }

        RectTransform parentRect = thumbRef.transform.parent.gameObject.GetComponent<RectTransform>();
        float diffBetweenLoc = parentRect.sizeDelta.x / actorHandy.GetPickupList().Length;
        
        // Slots are spaced evenly across the parent width, and the first is centred half a thumb
        // width in from the left edge. Example: width 400, 4 pickups, thumb 80 gives spacing 100
        // and x positions −160, −60, 40, 140.
        float refPos = parentRect.sizeDelta.x * -0.5f + thumbRef.sizeDelta.x * 0.5f;
        int preSelected = actorHandy.GetSelectedIndex();
        for (int i = 0; i < actorHandy.GetPickupList().Length; i++)
        {
            GameObject g = Instantiate(thumbRef.gameObject, thumbRef.transform.parent);
            Vector2 origPos = thumbRef.anchoredPosition;
            origPos.x = refPos + i * diffBetweenLoc;
            UI_InventorySlot uIInventorySlot = g.GetComponent<UI_InventorySlot>();

            uIInventorySlot.selfRectTransform.anchoredPosition = origPos;
            
            g.SetActive(true);
            if (actorHandy.GetPickupList()[i] != null && actorHandy.GetPickupList()[i].GetCurrentItem() != null)
            {
                Sprite thingToShow = actorHandy.GetPickupList()[i].GetCurrentItem().icon;
                if(thingToShow == null)
                {
                    thingToShow = IconMap.GetDefaultIcon();
                }
                // Items without an icon fall back to the default icon and show their stack
                // quantity. Empty slots get no image and a quantity of 0.
                uIInventorySlot.SetImage(thingToShow, actorHandy.GetPickupList()[i].GetStackQuantity());
            }
            else
            {
                uIInventorySlot.SetImage(null, 0);
            }
            // Slot labels are 1-based.
            uIInventorySlot.SetNumber((i+1).ToString());
            if(i == preSelected)
            {
                uIInventorySlot.SetBgColor(selectedColor);
            }
            else
            {
                uIInventorySlot.SetBgColor(decaultColor);
            }
            thumbs.Add(uIInventorySlot);
        }
    }
}
