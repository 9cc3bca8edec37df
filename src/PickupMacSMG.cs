/*
 * An SMG pickup with two firing modes. Trigger 0 fires normal bullets through the base rifle.
 * Trigger 1 fires the alternate bullet prefab with wide spread while the gun model swings between
 * two reference poses. UpdateWeapon handles cadence and picks the pose, and both bullet methods
 * branch on trigger1IsOn to choose the mode.
 */
using UnityEngine;

public class PickupMacSMG : PickupRifle
{

    public Transform refStay;
    public Transform[] refSway;
    public Transform mainTransform;

    private float swayPos;
    private float swaySpeed = 2.5f;
    private bool swayIn;

    public GameObject maxChargeBullet;
    private int chargeLevel = -1;
    public int maxChargeLevel = 6;

    public override void UpdateWeapon() {
        currentCadence -= Time.deltaTime;
        if(currentCadence <= 0) {
            // Either trigger fires; when both are held, trigger1IsOn makes the bullet methods use
            // the normal mode.
            if(trigger1IsOn || trigger2IsOn) {
                if (isAutomatic || dogIsReady) {
                    dogIsReady = false;
                    FireNow();
                }
            }
        }
        // Holding trigger 1 sways the gun; otherwise it eases back to refStay.
        if (trigger2IsOn) {
            UpdateWeaponSway();
            return;
        }

        UpdateWeaponStay();
    }

    private void UpdateWeaponStay() {
        zl.Utils.Lerp(mainTransform, refStay, Time.deltaTime * 10f);
    }

    private void UpdateWeaponSway() {

        if (!aw) {
            aw = owner as Actor_Walker;
        }
        // The sweep only advances while the holder has ammo, so an empty gun freezes at its
        // current pose. At swaySpeed 2.5, one sweep takes 0.4 seconds before reversing.
        if(aw.HasAmmo(ammoType) > 0) {
            if (swayIn) {
                swayPos += Time.deltaTime * swaySpeed;
                if(swayPos > 1) {
                    swayPos = 1;
                    swayIn = !swayIn;
                }
                
            }
            else {
                swayPos -= Time.deltaTime * swaySpeed;
                if( swayPos < 0) {
                    swayPos = 0;
                    swayIn = !swayIn;
                }
                
            }
        }
        zl.Utils.Lerp(mainTransform, refSway[0], refSway[1], swayPos);
    }


    internal override void CreateBulletAsMainPlayer(Vector3 bulletSpawnPos, Vector3 euler, Vector3 trueSpawnPos, Vector3 trueDir) {
        if (trigger1IsOn) {
            base.CreateBulletAsMainPlayer(bulletSpawnPos, euler, trueSpawnPos, trueDir);
        }
        else {
            // In the alternate mode, the true travel direction is the swaying model's forward
            // rather than the aimed direction.
            CreateBulletAt(bulletSpawnPos, euler).SetTruePhysics(trueSpawnPos, mainTransform.forward);
        }
    }
    
    public override Bullet CreateBulletAt(Vector3 bulletSpawnPos, Vector3 euler) {
        GameObject b;

        if (trigger1IsOn) {
            b = Instantiate(bullet, bulletSpawnPos, Quaternion.Euler(euler));
        }
        else {
            // The alternate mode ignores the passed rotation and starts from the first muzzle's
            // angles. Spread is precisionDefcit plus up to 35 degrees as aimRatio falls. Example:
            // aimRatio 0.5 and precisionDefcit 2 offset each axis by a random value within ±19.5.
            euler = muzzleTransform[0].transform.eulerAngles;
            float p = precisionDefcit;
            p += (1 - aimRatio) * 35;
            euler += new Vector3(RandomRange(-p, p), RandomRange(-p, p), RandomRange(-p, p));
            b = Instantiate(maxChargeBullet, bulletSpawnPos, Quaternion.Euler(euler));
        }

        if (fireLight) {
            fireLight.gameObject.SetActive(true);
            fireLightTime = 0.035f;
        }

        Bullet ib = b.GetComponent<Bullet>();

        ib.IgnoreCollisionsFrom(cols, this);
        ib.SetOwner(owner);
        ib.SetExtraArmorPiercing(hasArmorPiercing);
        // Bullets from anyone but the main player get the enemy deficits.
        if (!owner || !owner.isMainPlayer) {
            ib.SetEnemyDeficities();
        }
        ib.SetDamage(bulletDamage);
        b.SetActive(true);


        return ib;
    }
}
