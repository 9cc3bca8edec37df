/*
 * Flare that sticks into the first actor its bullet hits and keeps burning it. A hit halts the
 * bullet, parents the flare to the actor and deals five times fireDamage as fire damage. Update
 * then adds fireDamage once per second while the actor lives.
 */
using UnityEngine;

public class FlareBullet : MonoBehaviour
{
    public Bullet bulletRef;
    bool isBullet;
    public GameObject objectToSpawnOnDestroy;
    public ElementalData[] elementalParts;
    public ParticleSystem[] unparentAfterDead;

    Actor hitActor;
    public float fireDamage = 10f;
    float damageTimer;

    // Use this for initialization
    void Awake()
    {
        if (bulletRef)
        {
            bulletRef.OnBulletHit += OnDestroyer;
            bulletRef.OnBulletHitElement += HitOnActor;
            isBullet = true;
        }
    }

    void OnDestroyer()
    {
        foreach (var p in unparentAfterDead)
        {
            // Particles are detached and stopped, then removed after five seconds.
            p.transform.parent = transform.parent;
            p.Stop();
            Destroy(p.gameObject, 5);
        }
    }

    void HitOnActor(Actor a)
    {
        if (!a)
            return;

        bulletRef.HaltMovement();
        transform.parent = a.transform;
        hitActor = a;
        hitActor.ReceiveFireDamage(fireDamage*5f, transform.position, null);
    }

    // Update is called once per frame
    void Update()
    {
        if (hitActor && hitActor.IsAlive())
        {
            damageTimer -= Time.deltaTime;
            // damageTimer starts at 0, so the first tick lands on the first frame after the hit.
            if(damageTimer < 0f)
            {
                hitActor.ApplyFixedDamage(fireDamage, transform.position, null, Actor.DamageType.Fire, false);
                damageTimer++;
            }
        }
    }
}
