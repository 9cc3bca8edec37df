/*
 * Nuke blast in phases: recorded targets are pushed out, then pulled in, then thrown out by one
 * damaging blast. InitExplosion gathers, once, the non-kinematic rigidbodies and ActorCCB
 * components within radius. Each UpdateExplosion call advances a small state machine and pushes
 * every target along its direction from the centre, scaled by str.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExplosionNuke : Explosion
{
    float str = 2;
    float accel = 2;
    int state = 0;
    List<Rigidbody> rigidbodies = new List<Rigidbody>();
    List<ActorCCB> actors = new List<ActorCCB>();
    public GameObject finalExplosionSprite;

    public ParticleSystem part2ps;

    public float finalBlastDamage = 200;

    public override void InitExplosion()
    {
        Collider[] cols = Physics.OverlapSphere(transform.position, radius, LayerData.LayersToIgnoreGeneral());
        for (int i = 0; i < cols.Length; i++)
        {
            ActorCCB a = null;
            Rigidbody r = null;
            if (cols[i].attachedRigidbody)
            {
                r = cols[i].attachedRigidbody;
                if (!r.isKinematic && !rigidbodies.Contains(r))
                {
                    rigidbodies.Add(r);
                }
            }
            else
            {
                // Colliders without a rigidbody may yield a null ActorCCB; both update loops skip
                // nulls.
                a = cols[i].gameObject.GetComponent<ActorCCB>();
                if (!actors.Contains(a))
                    actors.Add(a);
            }
        }
    }

    public override void UpdateExplosion()
    {
        var plusYForce = Vector3.zero;

        if (state == 0)
        {
            // accel falls by 10 per second and str integrates it: from 2 and 2, str peaks near 2.2
            // at 0.2 s, turns negative near 0.86 s and is about -17.8 when accel passes -20 at 2.2
            // s.
            accel -= Time.deltaTime * 10f;
            str += accel * Time.deltaTime;
            if (accel < 1f)
            {
                part2ps.gameObject.SetActive(true);
            }

            if (accel < -20f)
            {
                state = 1;

            }
        }
        else
        if (state == 1)
        {
            accel -= Time.deltaTime * 10f;

            str += accel * Time.deltaTime;
            // accel is already below -20 on entering state 1, so this fires on the next frame: str
            // jumps to 190 with an upward bias, and the loops below run the blast in that same
            // pass.
            if (accel < -2f)
            {
                state = 2;
                accel = 50;
               
                str = 190;
                plusYForce = Vector3.up * 1.25f;
                state = 2;
                part2ps.Stop();
            }  

        }
        else if(state == 2)
        {
            //wait
        }



        foreach (Rigidbody r in rigidbodies)
        {
            if (r == null)
                continue;

            Vector3 _distance = r.transform.position - transform.position;
            // Bodies heavier than 250 get a 4x factor instead of 15x.
            if (r.mass > 250)
            {
                r.velocity += (_distance.normalized + plusYForce) * str * Time.deltaTime * 4f;
            }
            else
            {
                r.velocity += (_distance.normalized + plusYForce) * str * Time.deltaTime * 15f;
            }
        }

        foreach (var a in actors)
        {
            if (a == null)
                continue;

            Vector3 _distance = a.transform.position - transform.position;
            float dist = _distance.magnitude;
            if (state == 2)
            {
                var damageToApply = finalBlastDamage;

                if(dist > radius)
                {
                    dist = radius;
                }

                // Blast damage falls off linearly to zero at radius and is quartered for the main
                // player: 200 damage at half radius gives 100, or 25 to the player.
                float shootRatio = 1f - dist / radius;
                damageToApply = damageToApply * shootRatio;

                if(a.isMainPlayer)
                {
                    damageToApply = damageToApply * 0.25f;
                }   


                // Each actor is raised one unit, then damaged from a point three units below the
                // centre.
                a.SetPosition(a.transform.position + Vector3.up * 1);
                a.ApplyDamage(damageToApply,  transform.position - Vector3.up * 3f , owner, Actor.DamageType.Explosion, 5, false);
            }
            a.SetDirectionForce(
                (_distance.normalized + plusYForce) *
                str *
                Time.deltaTime * 164f
            );
        }

        // Runs only on the blast frame: state 3 and enabled = false end updates, while the
        // detached flash lives one second longer than this object.
        if(state == 2)
        {
            state = 3;
            finalExplosionSprite.SetActive(true);

            finalExplosionSprite.transform.parent = null;
            GameCamera.ExplosionHappenedAt(transform.position, finalBlastDamage);

            Destroy(finalExplosionSprite, 4);
            Destroy(gameObject, 3);
            enabled = false;
        }
    }


}
