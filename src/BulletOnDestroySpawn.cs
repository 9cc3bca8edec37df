/*
 * Spawns follow-up effects when a bullet or breakable goes away: Awake hooks OnDestroyer to the
 * bullet's OnBulletHit or, with no bullet, to the breakable's OnDestroyEvent. OnDestroyer spawns
 * the optional prefab 0.25 units behind the object, credits any Explosion on it to the bullet's
 * lastOwner, removes it after 5 seconds, and creates one pooled elemental per elementalParts
 * entry.
 */
using UnityEngine;

public class BulletOnDestroySpawn : MonoBehaviour
{
    //one of these is required.
    public Bullet bulletRef;
    public JustBreakable breakableRef;

    bool isBullet;

    public GameObject objectToSpawnOnDestroy;

    public ElementalData[] elementalParts;


    void Awake()
    {
        if (bulletRef)
        {
            bulletRef.OnBulletHit += OnDestroyer;
            isBullet = true;
        }
        else
        {
            breakableRef.OnDestroyEvent += OnDestroyer;
        }

    }

    private void OnDestroyer()
    {


        Vector3 effectSpawn = transform.position - transform.forward * 0.25f;
        if (objectToSpawnOnDestroy)
        {
            GameObject expl = Instantiate(objectToSpawnOnDestroy, effectSpawn, transform.rotation);
            Explosion e = expl.GetComponent<Explosion>();
            if (e && bulletRef)
            {
                e.owner = bulletRef.lastOwner;

            }
            Destroy(expl, 5);
            
        }

        for (int i = 0; i < elementalParts.Length; i++)
        {
            PoolManager.CreateElementalAt(transform.position, elementalParts[i].elementType);
        }
    }
}
