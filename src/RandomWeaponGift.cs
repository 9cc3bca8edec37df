/*
 * Spawns a random weapon prefab. It does so either on request, returning its PickupBase, or at
 * Start, where it takes its own place and drops ammo.
 */
using UnityEngine;

public class RandomWeaponGift : MonoBehaviour
{
    public GameObject[] weaponsToSort;
    public bool sortAtStart;

    internal PickupBase GetRandomWeapon()
    {
        int index = zl.Utils.Random(0, weaponsToSort.Length);
        var objInstanced = Instantiate(weaponsToSort[index]);
        // Instantiate appends "(Clone)" to names, so the prefab's name is copied back.
        objInstanced.name = weaponsToSort[index].name;
        return objInstanced.GetComponent<PickupBase>();
    }

    void Start()
    {
        if (sortAtStart == true)
        {
            int index = zl.Utils.Random(0, weaponsToSort.Length);
            var objInstanced = Instantiate(weaponsToSort[index]);
            objInstanced.name = weaponsToSort[index].name;
            objInstanced.transform.position = transform.position;
            objInstanced.transform.rotation = transform.rotation;
            objInstanced.transform.parent = transform.parent;

            // The chosen prefab must carry a PickupRifle component.
            objInstanced.GetComponent<PickupRifle>().DropAmmo(2, 4, transform.position + Vector3.up);
            Destroy(gameObject);
        }
    }
}
