/*
 * Breakable object that logs a message on each hit, then takes damage as its base does.
 */
using UnityEngine;

public class Fucker : JustBreakable
{

    public override float ApplyDamage(float damage, bool isArmorPiercing = false)
    {
        Debug.Log("FUCKER WAS HIT!!!!!");
        return base.ApplyDamage(damage, isArmorPiercing);
    }
}
