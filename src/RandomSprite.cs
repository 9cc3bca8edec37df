/*
 * On Start, sets its SpriteRenderer to a random sprite from the list.
 */
using UnityEngine;

public class RandomSprite : MonoBehaviour
{
    public Sprite[] list;
    void Start()
    {
        if (list.Length > 0)
        {
            GetComponent<SpriteRenderer>().sprite = list[zl.Utils.Random(0, list.Length)];
        }  
    }
}
