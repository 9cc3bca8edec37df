/*
 * Holds the serializable data for one shop product. Ownership is stored in the save data under the
 * product object's name.
 */
using System;
using UnityEngine;

[Serializable]
public class EshopData
{
    public GameObject productObject;

    public string description;

    public float price;

    public Sprite icon;

    public EShopRating[] ratings;

    public SaleLink saleLink;

    internal bool IsOwned()
    {
        // Any non-empty saved string counts as owned. Products whose objects share a name also
        // share ownership.
        return CurrentSaveData.GetString(productObject.name, "") != "";
    }

    internal void MarkAsOwned()
    {
        Debug.Log("BOUGHT " + productObject.name);
        CurrentSaveData.AddString(productObject.name, "true");
        // Notifies listeners so that objects that depend on player data can update.
        EnableByPlayerData.FlagUpdate();
    }
}
