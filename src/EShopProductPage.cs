/*
 * Full product page: it shows the product details, up to the available number of user ratings, a
 * buy button and ad thumbnails. ClickOnBuy opens the confirmation popup. ConfirmPurchase marks the
 * product owned, deducts the discounted price and refreshes the page. Closing the page makes the
 * owning EShopMain rebuild its grid. Keyboard or controller confirm and cancel are read from the
 * OS reference in Update.
 */
using UnityEngine;
using zl;

public class EShopProductPage : EShopProductShowBase
{
    public EShopPurchasePopup purchasePopup;

    public EshopUserRatingPop[] userRatings;

    public EShopPurchasePopup popup;

    public GameObject buyButton;

    private bool purchaseMade = false;

    private int lastShowAd = -1;

    private bool firstTime = true;

    public GameObject[] adThumbRefs;

    public ShopSubaddressSystem subaddressSys;

    public AnimatedImage labradorIcon;

    private EShopMain main;

    public ZL_OS zlOSRef;

    private void ShowAds()
    {
        // On the first call, each ad slot is replaced with an inactive clone of the first slot, so
        // all slots share one template. Later calls reuse these clones.
        if (firstTime)
        {
            for (int i = 0; i < adThumbRefs.Length; i++)
            {
                GameObject oldSlot = adThumbRefs[i];
                GameObject clone = Object.Instantiate(adThumbRefs[0], oldSlot.transform.position, oldSlot.transform.rotation, oldSlot.transform.parent);
                Object.Destroy(oldSlot);
                adThumbRefs[i] = clone;
                clone.SetActive(value: false);
            }
            firstTime = false;
        }
        // Only inactive slots get a new ad, so ads already showing are left alone.
        for (int j = 0; j < adThumbRefs.Length; j++)
        {
            if (!adThumbRefs[j].activeSelf)
            {
                NewShopSystem.instance.CreateAdFor(adThumbRefs[j]);
            }
        }
    }

    internal override void GetData(EshopData edata)
    {
        base.GetData(edata);
        popup.gameObject.SetActive(value: false);
        // The buy button is hidden for owned products; the price text separately shows "Owned".
        buyButton.SetActive(!edata.IsOwned());
        purchaseMade = false;
        for (int i = 0; i < userRatings.Length; i++)
        {
            // Ratings fill the slots in order. Spare slots receive null, as when a product with 2
            // ratings fills 3 slots.
            if (i < edata.ratings.Length)
            {
                userRatings[i].GetData(edata.ratings[i]);
            }
            else
            {
                userRatings[i].GetData(null);
            }
        }
        subaddressSys.UpdateAddress(edata.saleLink);
    }

    public void ClickOnBuy()
    {
        // The check uses the discounted price, and it allows a purchase when the funds exactly
        // equal the price. If the product is already owned, or the funds fall short, the click
        // does nothing.
        if (!e.IsOwned() && !(NewShopSystem.instance.GetPriceFor(e.price) > MainPlayer.instance.GetFundsValue()))
        {
            if (labradorIcon)
            {
                labradorIcon.ForcePlayZero();
            }
            popup.GetData(e);
            popup.gameObject.SetActive(value: true);
        }
    }

    internal void GetShopRef(EShopMain eShopMain)
    {
        main = eShopMain;
    }

    public void ClickOnClose()
    {
        main.FillButtons();
        base.gameObject.SetActive(value: false);
    }

    public void ConfirmPurchase()
    {
        // Ownership is saved before GetData runs again, so the refreshed page hides the buy button
        // and shows "Owned".
        e.MarkAsOwned();
        purchaseMade = true;
        float priceFor = NewShopSystem.instance.GetPriceFor(e.price);
        MainPlayer.instance.SubtractFromDeposit(priceFor);
        GetData(e);
        MoneyCounter.ShowExtraText("Purchase made: -$" + priceFor);
        popup.gameObject.SetActive(value: false);
        Debug.Log("SHOW A NICE IMAGE ON SCREEN!!!");
        // Refreshes the shop system's purchasable list after the new ownership is recorded, then
        // refills any ad slots that are not showing.
        NewShopSystem.instance.RefreshPossibleItemsToBuy();
        ShowAds();
    }

    private void Update()
    {
        MoneyCounter.timeouf = 0.5f;
        // Input is ignored while time is paused.
        if (Time.timeScale > 0f)
        {
            if (zlOSRef.PressedConfirm())
            {
                // Confirm only acts while the confirmation popup is open.
                if (popup.gameObject.activeSelf)
                {
                    ConfirmPurchase();
                }
            }
            else if (zlOSRef.PressedCancel())
            {
                // Cancel closes the popup first. A second cancel closes the page, which rebuilds
                // the shop grid.
                if (popup.gameObject.activeSelf)
                {
                    popup.gameObject.SetActive(value: false);
                }
                else
                {
                    ClickOnClose();
                }
            }
        }
    }

    private void OnEnable()
    {
        ShowAds();
    }
}
