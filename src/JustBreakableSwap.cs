/*
 * On death, activates the broken replacement and moves it under this object's parent before the
 * base death runs.
 */
using UnityEngine;

public class JustBreakableSwap : JustBreakable
{
    public GameObject destroyiedRef;

    public override void Die()
    {
        destroyiedRef.SetActive(true);

        destroyiedRef.transform.parent = transform.parent;
        base.Die();
    }
}
