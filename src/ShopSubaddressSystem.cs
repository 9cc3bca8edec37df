/*
 * Builds a row or column of clickable breadcrumb texts for the shop's SaleLink tree. UpdateAddress
 * destroys the old crumbs and collects links into linkaddress. It then clones the hidden
 * subaddressRef template once per link and places each clone after the one before. A click is
 * matched back to its link by index and opened through NewShopSystem. In a sister system the
 * crumbs list neighbouring links instead of the path to the root.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopSubaddressSystem : MonoBehaviour
{
    private List<GameObject> subaddressList = new List<GameObject>();
    public GameObject subaddressRef;
    private List<SaleLink> linkaddress;
    public bool isHorizontal = true;

    public bool sisterSystem;
    public bool showMasterLinkOnEnable;

    void OnEnable()
    {
        if (showMasterLinkOnEnable)
            this.UpdateAddress(NewShopSystem.instance.masterLink);
    }

    public void UpdateAddress(SaleLink saleLink)
    {
        
        linkaddress = new List<SaleLink>();

        bool loop = true;
        SaleLink iterator = saleLink;
        foreach (var item in subaddressList)
        {
            Destroy(item);
        }
        subaddressList.Clear();

        if (!sisterSystem)
        {
            // Walks motherLink up to the root. Rifles under Weapons under master collects Rifles,
            // Weapons, master, which the reverse below turns into master, Weapons, Rifles.
            linkaddress.Add(iterator);
            while (loop)
            {
                if (iterator == null || iterator.motherLink == null)
                {
                    loop = false;
                }
                else
                {
                    iterator = iterator.motherLink;
                    linkaddress.Add(iterator);
                }
            }
        } else
        {
            // Lists saleLink's siblings when it has a parent and either showMasterLinkOnEnable is
            // set or that parent isn't the master link. Otherwise it lists saleLink's own
            // children.
            if(showMasterLinkOnEnable && saleLink.motherLink != null)
            {
                foreach (var item in saleLink.motherLink.saleLinks)
                {
                    linkaddress.Add(item);
                }
            }
                
            else if(saleLink.motherLink != null)
            {
                if (saleLink.motherLink != NewShopSystem.instance.masterLink)
                {
                    foreach (var item in saleLink.motherLink.saleLinks)
                    {
                        linkaddress.Add(item);
                    }
                }
                else
                {
                    if (saleLink.saleLinks != null)
                        foreach (var item in saleLink.saleLinks)
                        {
                            linkaddress.Add(item);
                        }
                }
            } else
            {
                if (saleLink.saleLinks != null)
                    foreach (var item in saleLink.saleLinks)
                    {
                        linkaddress.Add(item);
                    }
            }
        }

        // Reversing puts the root first on the path; sibling and child lists are reversed as well.
        linkaddress.Reverse();

        for (int i = 0; i < linkaddress.Count; i++)
        {
            var obj = Instantiate(subaddressRef, subaddressRef.transform.position, subaddressRef.transform.rotation, subaddressRef.transform.parent);
            subaddressList.Add(obj);
            var txt = obj.GetComponent<Text>();
            txt.text = linkaddress[i].name + " ";

            RectTransform rect = txt.rectTransform;

            Vector2 pos = rect.anchoredPosition;

            if (i > 0)
            {
                RectTransform prevRect = subaddressList[i - 1].GetComponent<Text>().rectTransform;

               

                if (isHorizontal)
                {
                    pos.x = prevRect.anchoredPosition.x;
                    // Each crumb starts where the previous one ends, using its width times its
                    // scale, or its height when stacking downward.
                    pos.x += prevRect.sizeDelta.x * prevRect.localScale.x;
                }
                else
                {
                    pos.y = prevRect.anchoredPosition.y;
                    pos.y -= prevRect.sizeDelta.y * prevRect.localScale.y;
                }
                rect.anchoredPosition = pos;
            }

            obj.SetActive(true);
        }

        // The template stays hidden so only clones show. FixLinkaddress redoes the same placement
        // 0.05 seconds later, using the sizes the texts have by then.
        subaddressRef.SetActive(false);

        this.Invoke("FixLinkaddress", 0.05f);
    }

    public void LinkaddressClicked(GameObject buttonRef)
    {
        // subaddressList and linkaddress are filled in the same order, so a crumb's index is its
        // link's index.
        for (int i = 0; i < subaddressList.Count; i++)
        {
            if (subaddressList[i] == buttonRef) {
                var saleLink = linkaddress[i];
                NewShopSystem.instance.ShowSaleLinkBrowse(saleLink);
            }
                
        }
    }

    public void FixLinkaddress()
    {
        for (int i = 0; i < subaddressList.Count; i++)
        {
            RectTransform rect = subaddressList[i].GetComponent<Text>().rectTransform;

            Vector2 pos = rect.anchoredPosition;

            if (i > 0)
            {
                RectTransform prevRect = subaddressList[i - 1].GetComponent<Text>().rectTransform;



                if (isHorizontal)
                {
                    pos.x = prevRect.anchoredPosition.x;
                    pos.x += prevRect.sizeDelta.x * prevRect.localScale.x;
                }
                else
                {
                    pos.y = prevRect.anchoredPosition.y;
                    pos.y -= prevRect.sizeDelta.y * prevRect.localScale.y;
                }
                rect.anchoredPosition = pos;
            }

        }
    }
}
