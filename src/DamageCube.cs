/*
 * A trigger volume that deals fixedDamage to Actors touching it. It looks up the Actor on the
 * collider's attached Rigidbody first and only then on the collider itself. Entry damage hits each
 * Actor once per enable, and optional stay damage repeats on a one-second countdown.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageCube : MonoBehaviour
{
    public float fixedDamage = 20;
    public Actor.DamageType damageType;
    public Actor ignore;
    public bool damageOnStay;
    /// <summary>
    /// Actors already hit by entry damage since the last OnEnable. An Actor with several colliders
    /// is therefore damaged once, not once per collider.
    /// </summary>
    List<Actor> attackedList = new List<Actor>();
    /// <summary>
    /// A single countdown shared by every collider inside the trigger, so the one-second tick is
    /// not tracked per Actor.
    /// </summary>
    float interv;

    private void OnEnable()
    {
        attackedList.Clear();
    }

    void OnTriggerEnter(Collider other)
    {
        Rigidbody r = other.attachedRigidbody;
        Actor t;
        if (r)
            t = r.GetComponent<Actor>();
        else
            t = other.GetComponent<Actor>();

        if (t && t!=ignore && !attackedList.Contains(t))
        {
            t.ApplyDamage(fixedDamage, transform.position, ignore,
                damageType, 0, false);
            attackedList.Add(t);
        }
    }

    void OnTriggerStay(Collider other)
    {
        if(damageOnStay)
        {
            interv -= Time.deltaTime;

            if(interv<0)
            {
                interv = 1;
                Rigidbody r = other.attachedRigidbody;
                Actor t;
                if (r)
                    t = r.GetComponent<Actor>();
                else
                    t = other.GetComponent<Actor>();

                // Stay damage does not consult attackedList, so Actors hit on entry are hit again
                // by each tick.
                if (t && t != ignore)
                {
                    t.ApplyDamage(fixedDamage, transform.position, ignore,
                        damageType, 0, false);
                }
            }
        }
    }
}
