/*
 * Switches a character between animated and ragdoll physics. Enabling it detaches the body and
 * schedules its removal after ten seconds.
 */
using UnityEngine;
using RootMotion.FinalIK;
using zl;

public class RagdollHelper : MonoBehaviour
{
    bool ragdollEnabled = false;
    RagdollUtility ragdollUtility;
    public bool resetVelocity = false;
    public Collider[] ragdollParts;
    public void EnableRagdoll(bool v, Rigidbody rigid = null, Vector3 vel = new Vector3(), Vector3 explosionPoint = new Vector3(), float explosionStrength = 0)
    {
        // Destroy is deferred to the end of the frame, so detaching right after the call still
        // saves this object from its parent's destruction.
        if(v == true && resetVelocity == true)
        {
            Destroy(transform.parent.gameObject);
            transform.parent = null;
            Destroy(gameObject, 10);
        }
        else if(v == true)
        {
            transform.parent = null;
            Destroy(gameObject, 10);
        }

        ragdollEnabled = v;
        if (ragdollUtility)
        {
            if (v == true)
                ragdollUtility.EnableRagdoll();
            else
                ragdollUtility.DisableRagdoll();
        }

        foreach (Collider c in ragdollParts)
        {
            // Colliders are on and rigidbodies non-kinematic only while ragdolled. Each part needs
            // a Rigidbody.
            c.enabled = v;
            Rigidbody r = c.GetComponent<Rigidbody>();
            r.isKinematic = !v;
            if (resetVelocity == true)
            {
                r.velocity = Vector3.zero;
            }
            else
            {
                r.velocity = vel;

                if (explosionStrength > 0)
                {
                    // The force is the strength times 500 times a random factor, applied around
                    // explosionPoint with radius 32.
                    r.AddExplosionForce(explosionStrength * 500 * zl.Utils.Random(1f, 1.5f), explosionPoint, 32);
                }
            }
        }

        if (v == true)
        {
            // The Animator is only ever turned off here. Disabling the ragdoll does not turn it
            // back on.
            GetComponent<Animator>().enabled = false;
        }
    }
}
