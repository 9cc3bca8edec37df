/*
 * Fills the shared product display from an EshopData. This base is used by both the product page
 * and the purchase popup. Every UI field is optional, and each is filled only when assigned. The
 * title and description are looked up by the product object's name. The price comes from the shop
 * system's discount. The stars are filled from the average of the product's ratings.
 */
using UnityEngine;
using UnityEngine.UI;

public class EShopProductShowBase : MonoBehaviour
{
    public Text productTitle;

    public Text productPrice;

    public Text productDiscountRate;

    public Text productDescription;

    public Image productImage;

    public Image[] ratingStars;

    internal EshopData e;

    internal virtual void GetData(EshopData edata)
    {
        e = edata;
        if (productTitle)
        {
            productTitle.text = StringMap.getText(e.productObject.name);
        }
        if (productPrice)
        {
            if (edata.IsOwned())
            {
                productPrice.text = "Owned";
            }
            else
            {
                // The discount percentage is put into the price text only when there is no
                // separate discount label.
                productPrice.text = GetPriceText(e.price, productDiscountRate == null);
            }
            if (productDiscountRate)
            {
                productDiscountRate.text = "-" + NewShopSystem.instance.GetDiscountRate() + "%";
            }
        }
        if (productImage)
        {
            PickupBase pickup = e.productObject.GetComponent<PickupBase>();
            // Without an explicit icon, the image falls back to the icon of the product's
            // PickupBase component.
            if (e.icon == null)
            {
                productImage.sprite = pickup.icon;
            }
            else
            {
                productImage.sprite = e.icon;
            }
        }
        if (productDescription)
        {
            string text = StringMap.getText(e.productObject.name + "_DESCRIPTION");
            PickupRifle rifle = e.productObject.GetComponent<PickupRifle>();
            if (rifle)
            {
                text = text + "\nDamage: " + rifle.bulletDamage;
            }
            productDescription.text = text;
        }
        float average = 0f;
        float count = 0f;
        foreach (EShopRating eShopRating in e.ratings)
        {
            average += eShopRating.rating;
            count += 1f;
        }
        average /= Mathf.Max(count, 1f);
        // Each star is full when the average reaches its end, empty when the average is below its
        // start, and filled by the part it covers in between. For example, an average of 3.5 with
        // five stars gives three full stars, one half star and one empty one; no ratings, none.
        for (int j = 0; j < ratingStars.Length; j++)
        {
            float fillAmount = 0f;
            if (j + 1f <= average)
            {
                fillAmount = 1f;
            }
            else if (j > average)
            {
                fillAmount = 0f;
            }
            else
            {
                fillAmount = average - j;
            }
            ratingStars[j].fillAmount = fillAmount;
        }
    }

    public static string GetPriceText(float price, bool showPercentage = false)
    {
        string text = "";
        if (showPercentage)
        {
            text = text + "-" + NewShopSystem.instance.GetDiscountRate() + "% ";
        }
        // Uses a rich-text size tag to draw a smaller dollar sign before the discounted price.
        return text + "<size=32>$</size>" + NewShopSystem.instance.GetPriceFor(price);
    }
}
