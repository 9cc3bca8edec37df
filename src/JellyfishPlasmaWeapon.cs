/*
 * Fires one bullet from this transform toward a given point: it registers a sound there, then sets
 * the bullet's owner, ignored colliders and damage, and applies enemy settings unless the main
 * player owns it.
 */
using UnityEngine;
using zl;

public class JellyfishPlasmaWeapon : MonoBehaviour
{
    public float weaponCadence = 0.5f;
    internal float currentCadence;
    public GameObject bullet;
    public Actor owner;
    public float bulletDamage = 20;

    public void FireNOW(Vector3 targetPos)
    {
        SoundSpaceSim.RegisterSound(transform.position, 22);

        Vector3 spawnPos = transform.position;
        Quaternion spawnRot = Quaternion.LookRotation(targetPos - spawnPos);
        GameObject bullObj = Instantiate(bullet, spawnPos, spawnRot);
        // The bullet is kept inactive while it is set up, so none of its enabled callbacks run
        // before it has an owner and damage.
        bullObj.SetActive(false);
        Bullet blRef = bullObj.GetComponent<Bullet>();
        blRef.SetOwner(owner);
        Collider[] ownerColliders = owner ? owner.GetColliders() : null;
        blRef.IgnoreCollisionsFrom(ownerColliders, null);

        blRef.SetDamage(bulletDamage);

        if (owner == null || !owner.isMainPlayer)
            blRef.SetEnemyDeficities();


        bullObj.SetActive(true);
    }
}
