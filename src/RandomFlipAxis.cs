/*
 * Mirrors the sprite horizontally at start whenever zl.Utils.headOrTails returns true.
 */
using UnityEngine;

public class RandomFlipAxis : MonoBehaviour
{
    public SpriteRenderer sr;

    // Start is called before the first frame update
    void Start()
    {
        if(zl.Utils.headOrTails())
        {
            sr.flipX = true;
        }
    }
}
