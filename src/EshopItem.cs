/*
 * Product view that forgets its opened window whenever new product data arrives.
 */
using UnityEngine;

public class EshopItem : EShopProductShowBase
{
    internal GameObject openedWindow;
    override internal void GetData(EshopData edata)
    {
        base.GetData(edata);
        openedWindow = null;
    }
}
