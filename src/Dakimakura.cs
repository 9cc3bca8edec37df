/*
 * A breakable object that shrinks slightly on each hit and eases back to size. Before each hit is
 * applied, its health is reset to 666666, so any single hit below that leaves it standing.
 * UpdateZL lerps the scale back from 97.5% toward the scale recorded in StartZL.
 */
using UnityEngine;

public class Dakimakura : JustBreakable
{
    Vector3 startingScale;

    public override void StartZL()
    {
        base.StartZL();
        startingScale = transform.localScale;
    }

    public override float ApplyDamage(float damage, bool isArmorPiercing = false)
    {
        health = 666666;
        transform.localScale = startingScale * 0.975f;

        return base.ApplyDamage(damage, isArmorPiercing);
    }

    public override void UpdateZL()
    {
        transform.localScale = Vector3.Lerp(transform.localScale, startingScale, Time.deltaTime * 15);
        base.UpdateZL();
    }
}
