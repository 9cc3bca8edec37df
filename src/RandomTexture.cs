/*
 * On Awake, sets its renderer's material to a random entry from the list.
 */
using UnityEngine;
using zl;

public class RandomTexture : MonoBehaviour
{
    public Material[] list;
    void Awake()
    {
        if (list.Length > 0)
        {
            GetComponent<Renderer>().material = list[Utils.Random(0, list.Length)];
        }
    }

}
