/*
 * Keeps the last enabled instance in a static field, which any instance clears when it is
 * disabled.
 */
using UnityEngine;

public class BakenekoCurrent : MonoBehaviour
{
    public static BakenekoCurrent currentBakeneko;
    private void OnEnable()
    {
        currentBakeneko = this;
    }
    private void OnDisable()
    {
        currentBakeneko = null;
    }

}
