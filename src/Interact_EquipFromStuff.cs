/*
 * Offers a random item from itemToEquip, labelled "GET" plus its localized name. A press hands a
 * fresh copy to the player, then rolls the next offer.
 */
using UnityEngine;
using zl;

public class Interact_EquipFromStuff : MonoBehaviour
{
    public GameObject[] itemToEquip;

    int next = 0;

    void Start()
    {
        SetNextDvd();
    }

    void SetNextDvd()
    {
        next = Utils.Random(0, itemToEquip.Length);
        name = "GET "+StringMap.getText(itemToEquip[next].name);
    }

    public void PressIt()
    {
        var theGameObject = Instantiate<GameObject>(itemToEquip[next]);
        // Keeps the prefab's name instead of the "(Clone)" suffix Instantiate adds.
        theGameObject.name = itemToEquip[next].name;
        var pickup = theGameObject.GetComponent<PickupBase>();
        ActorPlayerStub.GetMainPlayer().CollectAndEquipAtOnce(pickup, false);

        SetNextDvd();
    }
}
