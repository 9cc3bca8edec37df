/*
 * A breakable car that shows damage smoke as its health falls. It starts the first
 * destructionSigns effect below half health and the second below a quarter. Each effect starts
 * once, tracked by isPlaying. On death it spawns an explosion and makes its kickable object
 * kickable.
 */
using UnityEngine;

public class CarDestroyable : JustBreakable
{
    public GameObject explosion;
    public Transform explosionSpawnPoint;
    public KickableObject kickableObj;
    public ParticleSystem[] destructionSigns;
    bool[] isPlaying;

    public override void AwakeZL()
    {
        base.AwakeZL();

        this.isPlaying = new bool[this.destructionSigns.Length];

        for (int i=0;i<this.isPlaying.Length;i++)
        {
            this.isPlaying[i] = false;
        }
    }

    bool destroyied = false;

    public override float ApplyDamage(float damage, bool isArmorPiercing = false)
    {
        // Progress is measured before base.ApplyDamage subtracts this hit. So the effects start on
        // the hit after the threshold is crossed. For example, at 100 of 200 health (0.5), nothing
        // starts until the next hit.
        float progress = health / startingHealth;

        if (progress < 0.5f)
        {
            if (this.destructionSigns.Length != 0)
            {
                if (this.isPlaying[0]==false)
                {
                    this.isPlaying[0] = true;
                    this.destructionSigns[0].Play();
                }
            }
        }

        if(progress < 0.25f)
        {
            if (this.destructionSigns.Length > 1)
            {
                if (this.isPlaying[1]==false)
                {
                    this.isPlaying[1] = true;
                    this.destructionSigns[1].Play();
                }
            }
        }

        return base.ApplyDamage(damage, isArmorPiercing);
    }

    public override void Die()
    {
        if(!destroyied)
        {
            if (kickableObj)
                kickableObj.enabledByKick = true;

            destroyied = true;
            // The destroyied guard makes sure repeated Die calls spawn only one explosion, which
            // is removed after 5 seconds. base.Die still runs on every call.
            Destroy(Instantiate(explosion, explosionSpawnPoint.position, explosionSpawnPoint.rotation, null),5);
        }

        base.Die();
    }
}
