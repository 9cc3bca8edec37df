/*
 * Holds a scene-wide table that maps Element values to prefabs and spawns the prefab for a given
 * element. Awake must have set instance before GetItemAt is called.
 */
using UnityEngine;

public class ItemReference : MonoBehaviour {

    public static ItemReference instance;

    public ItemRefItem[] itemsList;


    void Awake()
    {
        instance = this;
    }

    public static GameObject GetItemAt(Element e, Vector3 pos)
    {
        GameObject tar;
        int itemIndex;
        int len = instance.itemsList.Length;
        for (itemIndex = 0; itemIndex < len; itemIndex++)
        {
            if (instance.itemsList[itemIndex].type == e)
            {
                tar = instance.itemsList[itemIndex].item;
                return Instantiate(tar, pos, tar.transform.rotation);
            }
        }
        // With no matching entry it falls back to the first one, and an empty list throws here.
        return Instantiate(instance.itemsList[0].item, pos, instance.itemsList[0].item.transform.rotation);
    }


}

[System.Serializable]
public class ItemRefItem
{
    public Element type;
    public GameObject item;
}
