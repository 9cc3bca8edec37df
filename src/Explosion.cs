/*
 * A one-shot blast that runs in Start. It may play break sounds and spawn elemental pieces, then
 * damages Actors within radius whose line from the center is not blocked. It also pushes
 * rigidbodies, reports the blast to GameCamera and destroys itself four seconds later. Damage
 * falls off linearly with distance, down to a floor of 5% of maxDamage. Update dims the light, and
 * both phases are virtual so subclasses can replace them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Explosion : MonoBehaviour
{
    public bool isFire;
    [HideInInspector]
    public Actor owner;
    public Light light;
    /// <summary>
    /// Captured from the light at the end of InitExplosion, so the fade rate scales with the
    /// light's own brightness.
    /// </summary>
    private float startIntensity = 1;
    public float radius = 4;
    public float maxDamage = 100;
    public Actor.DamageType damageType = Actor.DamageType.Explosion;
    public ElementalData[] elementalParts;
    public bool skipMainPlayer;
    [HideInInspector]
    public bool touchedByPlayer;

    void Start()
    {
        InitExplosion();
    }

    public virtual void InitExplosion()
    {
        if(elementalParts.Length>0)
        {
            PoolManager.PlayBreakSoundAt(transform.position, elementalParts);
            for (int i = 0; i < elementalParts.Length; i++)
            {
                // Spawns ratio pieces of each element type; for example, a ratio of 3 spawns three
                // pieces.
                for (int e = 0; e < elementalParts[i].ratio; e++)
                {
                    PoolManager.CreateElementalAt(transform.position,
                        elementalParts[i].elementType, false);
                }
            }
        }
        Vector3 p = transform.position;
        Collider[] col = Physics.OverlapSphere(p, radius,
            LayerData.LayersToIgnoreGeneral());
        // An Actor with several colliders shows up once per collider, so this list ensures each
        // Actor is processed only once.
        List<Actor> reached = new List<Actor>();
        for (int i = 0; i < col.Length; i++)
        {
            Actor t = null;
            Rigidbody r = null;
            if (col[i].attachedRigidbody)
            {
                t = col[i].attachedRigidbody.GetComponent<Actor>();
                r = col[i].attachedRigidbody;
            }   
            else
                t = col[i].gameObject.GetComponent<Actor>();
            if (t)
            {
                if (reached.Contains(t))
                    continue;
                // Added before the skip and occlusion checks, so an Actor rejected once is not
                // retested through another of its colliders.
                reached.Add(t);
                if (skipMainPlayer && t.isMainPlayer)
                    continue;
                RaycastHit blockingHit;
                Vector3 distanceToTarget = t.GetCenterPos() - transform.position;

                // Occlusion test. A hit closer than the Actor's center, minus a 0.1 tolerance,
                // blocks the damage unless it struck the Actor's own rigidbody, or its own object
                // when it has no rigidbody.
                if (Physics.Linecast(transform.position, t.GetCenterPos(), out blockingHit,
                    LayerData.DefaultHitableLayers()))
                {
                    if(blockingHit.distance <= distanceToTarget.magnitude-0.1f)
                    {
                        if(r)
                        {
                            if (blockingHit.collider.attachedRigidbody != r)
                            {
                                Debug.DrawLine(transform.position, t.GetCenterPos(), Color.blue, 3);
                                Debug.DrawLine(transform.position + Vector3.up * 0.125f, blockingHit.point, Color.yellow, 3);
                                continue;
                            }
                        }
                        else
                        {
                            if (blockingHit.collider.gameObject != t.gameObject)
                            {
                                Debug.DrawLine(transform.position, t.GetCenterPos(), Color.blue, 3);
                                Debug.DrawLine(transform.position + Vector3.up * 0.125f, blockingHit.point, Color.green, 3);
                                continue;
                            }
                        }
                    }
                }
                Debug.DrawLine(transform.position, t.GetCenterPos(), Color.red, 3);
                // Falloff is measured to the Actor's transform position, not its center. For
                // example, radius 4 and distance 1 give (4-1)/4 = 0.75, so 75 damage from
                // maxDamage 100. Beyond the radius, the clamp holds it at 5%.
                float diminish = Vector3.Distance(p, t.transform.position);
                diminish = (radius - diminish) / radius;
                diminish = Mathf.Clamp(diminish, 0.05f, 1f);
                float damage = maxDamage * diminish;
                if (touchedByPlayer)
                    t.FlagTouchedByPlayer();
                t.ApplyDamage(damage,transform.position,owner,damageType , 1, false);
                
                // Survivors get a push from a point three units below the center, plus a direction
                // scaled by the damage dealt. Killed Actors with a rigidbody get a push based on
                // five times maxDamage.
                if (t.IsAlive())
                {
                    float force = maxDamage;
                    if (r)
                    {
                        t.rigid.AddExplosionForce(force, p + Vector3.down * 3, radius * 4);
                    }
                    t.AddExplosionDirection((t.transform.position - p).normalized * damage * 0.2f);
                }
                else
                {
                    if (r)
                        t.rigid.AddExplosionForce(maxDamage*5, p + Vector3.down * 3, radius * 5);
                }
            }
            else
            {
                //push things that don't have actors
                if (col[i].attachedRigidbody)
                    col[i].attachedRigidbody.AddExplosionForce(maxDamage*15, transform.position, radius*3);
            }
        }

        // GameCamera receives the blast position and maxDamage as its strength.
        GameCamera.ExplosionHappenedAt(transform.position, maxDamage);

        // The object is destroyed four seconds later; until then, Update keeps dimming the light.
        Destroy(gameObject, 4);
        if (light)
        {
            startIntensity = light.intensity;
        }

    }

    internal void SetAsTouchedByPlayer()
    {
        touchedByPlayer = true;
    }

    void Update()
    {
        UpdateExplosion();
    }


    public virtual void UpdateExplosion()
    {
        if(light)
        {
            // Drops by 1.5 times the start intensity per second, so it reaches zero about two
            // thirds of a second in.
            light.intensity -= Time.deltaTime*startIntensity*1.5f;
        }
    }
}
