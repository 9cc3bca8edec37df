/*
 * A projectile that splits into a fan of copies. IgnoreCollisionsFrom runs first: it attaches the
 * shot to the weapon and replaces the bullet template with a configured, inactive child clone.
 * StartZL then spawns copies of that clone at spread yaw angles and destroys itself along with the
 * child.
 */
using UnityEngine;

public class ThreewayFireballs : Bullet
{
    public GameObject bullet;
    public int pellets = 9;
    public float wideR = 0.5f;
    public float eulerRange = 60;
    public Vector3 wideRanges = new Vector3(1, 0, 0);
    private Bullet fireballTemplate;
    public bool initialized;

    public override void StartZL()
    {
        base.StartZL();
        fireballTemplate.SetOwner(owner);
        // Pellets sit eulerRange/pellets apart, starting at -eulerRange/2. With 60 and 9 the step
        // is about 6.67, giving offsets from -30 to about +23.3.
        float eulerRepeatEach = eulerRange / pellets;
        float halfRange = eulerRange / 2;
        for (int i = 0; i < pellets; i++)
        {
            Vector3 ca = new Vector3() + ((transform.forward * zl.Utils.Random(-wideRanges.z, wideRanges.z)
                + transform.up * zl.Utils.Random(-wideRanges.y, wideRanges.y)
                + transform.right * zl.Utils.Random(-wideRanges.x, wideRanges.x)));

            GameObject fireball1 = GameObject.Instantiate(bullet.gameObject, transform.position, transform.rotation);
            var euler = transform.rotation.eulerAngles;
            euler.y += -halfRange + (eulerRepeatEach * i);
            fireball1.transform.rotation = Quaternion.Euler(euler);
            // Copies of the hidden template start inactive and have no parent, so they must be
            // switched on here, and they outlive the destroyed object.
            fireball1.SetActive(true);
        }
        Destroy(this.gameObject);
    }

    public override void IgnoreCollisionsFrom(Collider[] cols, PickupRifle weapon)
    {
        if (weapon)
            transform.SetParent(weapon.transform);
        // Hiding the template first makes the clone start inactive, so it waits under this object
        // until StartZL copies it.
        bullet.SetActive(false);
        GameObject fireball1 = GameObject.Instantiate(bullet.gameObject, this.transform.position, this.transform.rotation, this.transform);
        this.colsToIgnore = cols;
        fireballTemplate = fireball1.GetComponent<Bullet>();
        if (this.speedDefcit)
        {
            fireballTemplate.SetEnemyDeficities();
        }
        fireballTemplate.IgnoreCollisionsFrom(cols, weapon);
        this.bullet = fireball1;
        this.initialized = true;
        name += " live";
        km++;
    }

    public override void DebugTest()
    {
        Debug.Log("b dbg: " + (km + " bull obj: " + fireballTemplate + ". Activated: " + initialized));
    }

    public override void SetDamage(float newDamageValue)
    {
        base.SetDamage(newDamageValue);
    }
}
