/*
 * Builds the shop's product grid from a tree of sale links and opens a product popup for a chosen
 * item. FillButtons gathers every available item under the current link, depth first. It destroys
 * the old buttons, clones a template thumbnail into a grid numX columns wide, and resizes the page
 * and its footer to fit. While the popup is open, navigation, confirm and cancel from the base
 * browser are suppressed, so only the popup reacts to input. GetLinkData must be called before
 * FillButtons, because the item list is read from that stored link.
 */
using System.Collections.Generic;
using UnityEngine;

public class EShopMain : ZL_RegistryBrowser
{
    /// <summary>
    /// Rebuilt from scratch on every FillButtons call.
    /// </summary>
    public List<EShopSaleDataComponent> itensOnSale;

    public EShopProductPage popup;

    public RectTransform pageFooter;

    private SaleLink saleLink;

    public ShopSubaddressSystem subaddressSys;

    public int numX = 1;

    public override void InitInteraction(bool enter)
    {
        base.InitInteraction(enter);
    }

    public void OpenProductPopup(EshopItem eshopItem)
    {
        // Only one product page can be open at a time; clicks are ignored while one is showing.
        if (!popup.gameObject.activeSelf)
        {
            // The page needs this shop reference so that closing it can rebuild the grid.
            popup.GetShopRef(this);
            popup.GetData(eshopItem.e);
            popup.gameObject.SetActive(value: true);
        }
    }

    public override string GetButtonExtraText()
    {
        // Counts the equipment actors whose saved EQUIPPED_<id> value is above zero. The count is
        // shown against the total number of equipment actors.
        Actor[] equipmentList = HouseMasterSystem.GetEquipmentList();
        int equippedCount = 0;
        foreach (Actor actor in equipmentList)
        {
            if (CurrentSaveData.GetInt("EQUIPPED_" + actor.GetID(), 0) > 0)
            {
                equippedCount++;
            }
        }
        int total = equipmentList.Length;
        return "THIS IS A STUB" + equippedCount + "/" + total;
    }

    public override void Update()
    {
        if (popup.gameObject.activeSelf)
        {
            return;
        }
        base.Update();
        if (isActive)
        {
            // Re-armed every frame while the shop is active.
            MoneyCounter.timeouf = 0.5f;
        }
    }

    public override void Confirm()
    {
        if (!popup.gameObject.activeSelf)
        {
            base.Confirm();
        }
    }

    public override void Cancel()
    {
        if (!popup.gameObject.activeSelf)
        {
            base.Cancel();
        }
    }

    public override void FillButton(GameObject g, Actor actor)
    {
    }

    internal void GetLinkData(SaleLink sl)
    {
        saleLink = sl;
    }

    internal override void ShowEmptyData()
    {
    }

    internal override void FillButtons()
    {
        Debug.Log("---fill buttons");
        itensOnSale.Clear();
        AddItemsToList(saleLink, itensOnSale);
        // The address bar is updated before the grid so it reflects the link being shown.
        subaddressSys.UpdateAddress(saleLink);
        if (popup.gameObject.activeSelf)
        {
            popup.gameObject.SetActive(value: false);
        }
        // Iterates backwards over the button list while destroying its entries, then clears the
        // list.
        for (int index = currentButtons.Count - 1; index >= 0; index--)
        {
            Object.Destroy(currentButtons[index].gameObject);
        }
        ResetButtonsList();
        // The template stays hidden; only its clones are shown.
        messageThumbRef.gameObject.SetActive(value: false);
        int column = 0;
        int row = 0;
        RectTransform rectTransform = null;
        for (int i = 0; i < itensOnSale.Count; i++)
        {
            // An item is shown when it has no unlock key, or when the save data holds a non-empty
            // string under that key.
            if (itensOnSale[i].unlockCommand == "" || CurrentSaveData.GetString(itensOnSale[i].unlockCommand, "") != "")
            {
                GameObject clone = Object.Instantiate(messageThumbRef.gameObject, messageThumbRef.transform.position, messageThumbRef.transform.rotation, messageThumbRef.transform.parent);
                rectTransform = clone.GetComponent<RectTransform>();
                Vector2 anchoredPosition = rectTransform.anchoredPosition;
                // Each clone is offset from the template by its cell size. With numX = 2 and
                // 200×100 cells, items land at offsets (0,0), (200,0) and then (0,-100).
                anchoredPosition.x += rectTransform.sizeDelta.x * column;
                anchoredPosition.y -= rectTransform.sizeDelta.y * row;
                rectTransform.anchoredPosition = anchoredPosition;
                clone.GetComponent<EshopItem>().GetData(itensOnSale[i].eshopData);
                column++;
                if (column >= numX)
                {
                    column = 0;
                    row++;
                }
                clone.SetActive(value: true);
                AddButtonToSet(clone);
            }
        }
        // No visible item means no layout change, so the page keeps its previous height.
        if (rectTransform == null)
        {
            return;
        }
        RectTransform pageRect = GetComponent<RectTransform>();
        Vector2 sizeDelta = pageRect.sizeDelta;
        // The page height reaches the bottom of the last clone, including its vertical scale. For
        // example, a last clone at y -300 with height 100 gives a height of 400.
        sizeDelta.y = rectTransform.anchoredPosition.y * -1f + rectTransform.sizeDelta.y * rectTransform.localScale.y;
        // A minimum height of 235 keeps the footer from rising into a short list.
        if (sizeDelta.y < 235f)
        {
            sizeDelta.y = 235f;
        }
        // The footer sits just below the content, and its own height is then added to the page.
        pageFooter.anchoredPosition = new Vector2(pageFooter.anchoredPosition.x, sizeDelta.y * -1f);
        sizeDelta.y += pageFooter.sizeDelta.y;
        pageRect.sizeDelta = sizeDelta;
    }

    /// <summary>
    /// Walks the link tree depth first. A link's own items are added before those of its child
    /// links. Each item must pass the shop system's availability filter.
    /// </summary>
    private void AddItemsToList(SaleLink saleLink, List<EShopSaleDataComponent> itensOnSale)
    {
        if (saleLink.saleItems != null)
        {
            foreach (EShopSaleDataComponent eShopSaleDataComponent in saleLink.saleItems)
            {
                if (NewShopSystem.instance.FilterProductAvailability(eShopSaleDataComponent))
                {
                    itensOnSale.Add(eShopSaleDataComponent);
                }
            }
        }
        if (saleLink.saleLinks == null)
        {
            return;
        }
        foreach (SaleLink childLink in saleLink.saleLinks)
        {
            AddItemsToList(childLink, itensOnSale);
        }
    }

    public override void ShowSelectedButtonData(GameObject button)
    {
    }
}
