using UnityEngine;

public class EshopItem : EShopProductShowBase
{
    internal GameObject openedWindow;
    override internal void GetData(EshopData eShopSaleDataComponent)
    {
        base.GetData(eShopSaleDataComponent);
        openedWindow = null;
    }
}
