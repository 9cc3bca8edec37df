/*
 * Runs the computer shop's browser. Awake turns the saleBankMom hierarchy into a tree of SaleLink
 * nodes and a flat list of every sale item. Opening a category or product reuses or instantiates a
 * page window, pushes it on browseHistory, switches the ZL_OS tab and resizes the scroll content.
 * Each time the shop is enabled, history and old pages are discarded, the pool of available
 * unshown products is rebuilt, and each ad slot gets a fresh thumbnail showing a distinct random
 * product. Prices get a discount that shrinks as more products are bought.
 */
using System.Collections.Generic;
using UnityEngine;
using zl;

public class NewShopSystem : MonoBehaviour
{
    public GameObject productPageRef;
    public GameObject browsePageRef;

    public GameObject[] adThumbRefs;

    public RectTransform contentMain;

    public static NewShopSystem instance;

    public Transform saleBankMom;

    /// <summary>
    /// These are all sale items found under saleBankMom, flattened. Availability and purchase
    /// counts are computed over this list.
    /// </summary>
    List<EShopSaleDataComponent> saleItems = new List<EShopSaleDataComponent>();
    internal SaleLink masterLink;
    /// <summary>
    /// Each instantiated page is recorded here, so OnEnable can destroy it.
    /// </summary>
    List<GameObject> openedPages = new List<GameObject>();

    public List<GameObject> browseHistory = new List<GameObject>();
    List<EShopSaleDataComponent> itemsToSell = new List<EShopSaleDataComponent>();
    /// <summary>
    /// These products are already shown in an ad. They are kept out of itemsToSell, so no two ads
    /// show the same product.
    /// </summary>
    List<EShopSaleDataComponent> itemsSelectedToSell = new List<EShopSaleDataComponent>();

    int numProducts;
    int numPurchased;

    private void Awake()
    {
        masterLink = new SaleLink("Main");
        IterateBranch(saleBankMom, masterLink);
    }

    public void SetContentSize(Vector2 newsize)
    {
        contentMain.sizeDelta = newsize;
    }

    private void IterateBranch(Transform transform, SaleLink motherLink)
    {
        // A child carrying sale data becomes an item of the current link. Any other child becomes
        // a sub-link named after it and is walked recursively, so the SaleLink tree mirrors the
        // hierarchy.
        int icount = transform.childCount;
        for (int i = 0; i < icount; i++)
        {
            var child = transform.GetChild(i).gameObject;
            var dataComp = child.GetComponent<EShopSaleDataComponent>();
            if (dataComp != null)
            {
                motherLink.AddSaledata(dataComp);
                saleItems.Add(dataComp);
            }
            else
            {
                SaleLink nextLink = new SaleLink(child.name, motherLink);
                motherLink.AddSaledata(nextLink);
                IterateBranch(child.transform, nextLink);
            }
        }
    }

    public void OpenProductPage()
    {

    }

    public void ShowMainSaleLink()
    {
        ShowSaleLinkBrowse(masterLink);
    }

    internal void ShowSaleLinkBrowse(SaleLink sl)
    {
        GameObject newWindow = null;
        // After OnEnable destroys old pages, the stale reference tests false under Unity's object
        // check, so a fresh window is instantiated.
        if (sl.openedWindow)
        {
            newWindow = sl.openedWindow;
        }
        else
        {
            newWindow = Instantiate(browsePageRef,
            browsePageRef.transform.position,
            browsePageRef.transform.rotation,
            browsePageRef.transform.parent);

            newWindow.name = browsePageRef.name + sl.name;
            openedPages.Add(newWindow);
        }
        newWindow.GetComponent<EShopMain>().GetLinkData(sl);
        sl.openedWindow = newWindow;
        // worldPositionStays is true, so the window keeps its world placement under the template's
        // parent.
        newWindow.transform.SetParent(browsePageRef.transform.parent, true);
        NewPage(newWindow);
    }

    public void OpenProductPopup(EshopItem eshopItem)
    {
        GameObject newWindow = null;
        if (eshopItem.openedWindow)
        {
            newWindow = eshopItem.openedWindow;
        }
        else
        {
            newWindow = Instantiate(productPageRef,
            productPageRef.transform.position,
            productPageRef.transform.rotation,
            productPageRef.transform.parent);

            newWindow.name = productPageRef.name + "/" + eshopItem.name;
            openedPages.Add(newWindow);
        }
        newWindow.GetComponent<EShopProductPage>().GetData(eshopItem.e);
        eshopItem.openedWindow = newWindow;
        newWindow.transform.SetParent(productPageRef.transform.parent, true);
        NewPage(newWindow);
    }

    void NewPage(GameObject newWindow)
    {
        // BrowserBack can pass null when no page is left. The tab then switches to null and no
        // resize is done.
        if (newWindow != null)
        {
            browseHistory.Add(newWindow);
        }
        GetComponent<ZL_OS>().ClickedToAnotherTab(newWindow);

        if (newWindow != null)
        {
            FixContentSize(newWindow);
        }
    }

    internal void FixContentSize(GameObject newWindow)
    {
        SetContentSize(newWindow.GetComponent<RectTransform>().sizeDelta);
    }

    public void BrowserBack()
    {
        // The current page is dropped first. The previous page is then popped too, because NewPage
        // pushes it again. For example, [A,B,C] becomes [A], then NewPage(B) leaves [A,B].
        if (browseHistory.Count > 0)
        {
            browseHistory.RemoveAt(browseHistory.Count - 1);
        }
        GameObject newWindow = null;
        if (browseHistory.Count > 0)
        {
            newWindow = browseHistory[browseHistory.Count - 1];
            browseHistory.RemoveAt(browseHistory.Count - 1);
        }
        NewPage(newWindow);
    }

    public void BrowserReturnToHome()
    {
        browseHistory.Clear();
        GetComponent<ZL_OS>().ClickedToAnotherTab(null);
    }

    public void LeaveComputer()
    {
        BrowserReturnToHome();
        GetComponent<ZL_OS>().CloseComputer();
    }

    private void OnEnable()
    {
        instance = this;
        browseHistory.Clear();

        foreach (var page in openedPages)
        {
            Destroy(page);
        }

        itemsSelectedToSell.Clear();
        SortNewAds();
        FillMailAds();
    }

    internal void RefreshPossibleItemsToBuy()
    {
        SortNewAds();
    }

    void FillMailAds()
    {
        // Every slot is rebuilt from slot 0. The clone made for slot 0 replaces it before slot 1
        // is processed, and the destroyed template is only removed at frame end, so later slots
        // copy a live object.
        for (int i = 0; i < adThumbRefs.Length; i++)
        {
            GameObject oldButton = adThumbRefs[i];
            GameObject newitem = Instantiate(adThumbRefs[0],
                oldButton.transform.position,
                oldButton.transform.rotation,
                oldButton.transform.parent);

            Destroy(oldButton);
            adThumbRefs[i] = newitem;
            CreateAdFor(newitem);
        }
    }

    internal void CreateAdFor(GameObject adButton)
    {
        // When the pool is empty, the button is hidden instead of showing an ad.
        int rand = -1;
        if (itemsToSell.Count > 0)
        {
            rand = Utils.Random(0, itemsToSell.Count);
        }
        if (rand < 0)
        {
            adButton.SetActive(false);
            return;
        }

        EShopSaleDataComponent item = itemsToSell[rand];
        // The chosen product moves from the pool to the shown list, so later ads cannot pick it
        // again.
        itemsSelectedToSell.Add(item);
        itemsToSell.RemoveAt(rand);

        adButton.GetComponent<EshopItem>().GetData(item.eshopData);

        adButton.SetActive(true);
    }

    public float GetDiscountRate()
    {
        float roundMaxDiscount = 50;
        float roundsSteps = 10;
        // Uses counts set by SortNewAds, which must have run first. The unsold fraction is rounded
        // to tenths and scaled to at most 50. For example, with 20 products and 6 bought, 0.7 × 10
        // = 7, which gives 7 × 5 = 35%. With nothing bought the discount is 50, and with
        // everything bought it is 0.
        float ratio = Mathf.Round((1 - (float)numPurchased / numProducts) * roundsSteps);
        float ratioPercent = roundMaxDiscount / roundsSteps;
        float retDiscount = Mathf.Round(ratio * ratioPercent);
        return retDiscount;
    }

    public float GetDiscountRatio()
    {
        return GetDiscountRate() * 0.01f;
    }

    internal float GetPriceFor(float price)
    {
        // Rounds up to a whole price. For example, 99 at 35% gives 64.35, which becomes 65.
        return Mathf.Ceil(price * (1f - GetDiscountRatio()));
    }

    public bool FilterProductAvailability(EShopSaleDataComponent es)
    {
        // A product can be blocked by three gates: it was never equipped, its unlock save string
        // is empty, or its extra save integer is below extraValue. An empty command name skips
        // that gate.
        if (es.needPickupEntry)
        {
            if (PickupBase.GetEquippedTimesData(es.eshopData.productObject.name) == 0)
            {
                return false;
            }
        }
        if (es.unlockCommand != "")
        {
            if (CurrentSaveData.GetString(es.unlockCommand, "") == "")
            {
                return false;
            }
        }
        if (es.unlockCommandExtra != "")
        {
            if (CurrentSaveData.GetInt(es.unlockCommandExtra, 0) < es.extraValue)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Rebuilds the pool and the progress counts together. A product counts as bought when its save
    /// key, named after its productObject, equals "true". Availability does not exclude bought
    /// products, only those already shown in ads.
    /// </summary>
    private void SortNewAds()
    {
        itemsToSell.Clear();

        numProducts = 0;
        numPurchased = 0;

        int i = 0;
        foreach (var item in saleItems)
        {
            numProducts++;
            i++;
            if (CurrentSaveData.GetString(item.eshopData.productObject.name, "") == "true")
            {
                numPurchased++;
            }
            if (FilterProductAvailability(item))
            {
                if (!itemsSelectedToSell.Contains(item))
                {
                    itemsToSell.Add(item);
                }
            }
        }
    }
}

/// <summary>
/// One category node of the shop tree. It has a name, a parent link (null for the root), child
/// links, sale items and the browse window last opened for it. Both lists are created on first add,
/// so a node with no items or no sub-links keeps that list null.
/// </summary>
[System.Serializable]
public class SaleLink
{
    public List<SaleLink> saleLinks;
    public string name;
    public List<EShopSaleDataComponent> saleItems;
    public SaleLink motherLink;
    public GameObject openedWindow;

    public SaleLink(string name, SaleLink mother = null)
    {
        this.name = name;
        this.motherLink = mother;
    }

    internal void AddSaledata(EShopSaleDataComponent saledata)
    {
        if (saleItems == null)
        {
            saleItems = new List<EShopSaleDataComponent>();
        }
        // The item also records this link, so a product knows every category it appears in.
        saledata.AddSaleLink(this);
        saleItems.Add(saledata);
    }

    internal void AddSaledata(SaleLink sl)
    {
        if (saleLinks == null)
        {
            saleLinks = new List<SaleLink>();
        }
        saleLinks.Add(sl);
    }
}
