/*
 * Scene component that puts one product on sale. The shop filters on its unlock key when building
 * the grid.
 */
using UnityEngine;

public class EShopSaleDataComponent : MonoBehaviour
{
    public EshopData eshopData;

    public bool needPickupEntry = false;

    internal SaleLink saleLink;

    public string unlockCommand = "";

    public string unlockCommandExtra = "";

    public int extraValue = -1;

    internal void AddSaleLink(SaleLink saleLink)
    {
        this.saleLink = saleLink;
        // The link is stored on both this component and its data, so the product page can show the
        // product's address.
        eshopData.saleLink = saleLink;
    }
}
