/*
 * On Awake, picks one entry at random. It either activates only that child, or spawns that prefab
 * at its own pose under the same parent and removes itself.
 */
using UnityEngine;
using zl;

public class RandomGameObject : MonoBehaviour
{
    public bool justEnableIt = false;
    public GameObject[] list;
    void Awake()
    {
        int b = Utils.Random(0, list.Length);
        if (justEnableIt == true)
        {
            for (int i =0; i < list.Length; i++)
            {
                list[i].SetActive(b == i);
            }
        }
        else
        {
            if(list.Length > 0)
            {
                // A null entry spawns nothing, but the placeholder is still destroyed.
                if(list[b] != null)
                {
                    Instantiate(list[b], transform.position, transform.rotation, transform.parent);
                }
            }
            Destroy(gameObject);
        }
    }
}
