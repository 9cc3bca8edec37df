/*
 * A chargeable weapon. For the main player, holding trigger 0 spends one ammo to start a charge,
 * then spends more at each chargeSpendInterval to raise it up to maxChargeLevel. Releasing fires
 * one bullet whose prefab and damage depend on the level reached. Other holders fire uncharged
 * shots like a normal rifle. chargeLevel is -1 when idle, and CreateBulletAt and UnableToBeUsed
 * both read it.
 */
using UnityEngine;

public class PickupPitchfork : PickupRifle
{
    private int chargeLevel = -1;
    public GameObject maxChargeBullet;
    public int maxChargeLevel = 6;

    public bool usesBulletDamage = true;

    public float chargeSpendInterval = 0.3f;

    public float screenshakeRatio = 1;

    private bool charge1;
    private bool charge2;
    private float chargeInterval;

    public AudioClip charge1Sound;
    public AudioClip charge2Sound;
    public AudioClip chargeLoop;
    public AudioClip fire1Sound;
    public AudioClip fireFullDischargeSound;

    public override void UpdateWeapon() {
        currentCadence -= Time.deltaTime;
        if (currentCadence <= 0) {
            if (owner != null && owner.isMainPlayer) {
                if (trigger1IsOn) {
                    if(chargeLevel < 0) {
                        if(aw == null) {
                            aw = owner as Actor_Walker;
                        }
                        // A charge starts only if one ammo can be spent; without ammo, nothing
                        // happens.
                        if (aw.UseAmmo(ammoType, 1)) {
                            InitCharge();
                        }
                    }
                    else {
                        ChargeWeapon();
                    }
                }
                else if(chargeLevel >= 0) {
                    ReleaseCharge();
                }
            }
            else {
                if (trigger1IsOn) {
                    if (isAutomatic || dogIsReady) {
                        dogIsReady = false;
                        FireNow(false);
                    }
                }
            }
        }
    }

    private void ReleaseCharge() {
        FireNow(false);
        // The reset comes after FireNow, so any bullet created while firing still reads the
        // charged level.
        chargeLevel = -1;
        animator.SetTrigger("setIddle");
    }

    public override Bullet CreateBulletAt(Vector3 bulletSpawnPos, Vector3 euler) {
        GameObject b;

        // Only a full charge uses maxChargeBullet and the full-discharge sound. Any lower level,
        // including -1 for uncharged shots, uses the normal bullet.
        if(chargeLevel < maxChargeLevel) {
            b = Instantiate(bullet, bulletSpawnPos, Quaternion.Euler(euler));

            audioSource.clip = fire1Sound;
        }
        else {
            b = Instantiate(maxChargeBullet, bulletSpawnPos, Quaternion.Euler(euler));

            audioSource.clip = fireFullDischargeSound;
        }
        
        if (fireLight) {
            fireLight.gameObject.SetActive(true);
            fireLightTime = 0.07f;
        }
        
        Bullet ib = b.GetComponent<Bullet>();
        
        ib.IgnoreCollisionsFrom(cols, this);
        ib.SetOwner(owner);
        ib.SetExtraArmorPiercing(hasArmorPiercing);
        if (!owner || !owner.isMainPlayer) {
            ib.SetEnemyDeficities();
        }
        if (usesBulletDamage) {
            // Damage grows by 25% of fixedDamage per level. Example: level 6 gives 2.5×
            // fixedDamage, and an uncharged shot at -1 gives 0.75×.
            ib.SetDamage(ib.fixedDamage + ib.fixedDamage * (0 + chargeLevel) * 0.25f);
        }
        else {
            // This path starts at 30% of bulletDamage and adds 50% per level, so level 6 deals
            // 3.3× bulletDamage; screen shake scales with the level too.
            ib.SetDamage(bulletDamage * 0.3f + (bulletDamage * Mathf.Max(0, chargeLevel) * 0.5f));
            GameCamera.instance.InitScreenShake(0.5f * Mathf.Max(0, chargeLevel));
        }

        b.SetActive(true);

        return ib;
    }

    public override bool UnableToBeUsed(ActorHandy aw) {
        // A held charge keeps the weapon usable after the last ammo is spent, so the charge can
        // still be released.
        return aw.HasAmmo(ammoType) <= 0 && chargeLevel < 0;
    }

    void InitCharge() {
        // The caller has already spent the first ammo, so the charge starts at level 1.
        chargeLevel = 1;
        charge1 = false;
        charge2 = false;
        aw = owner as Actor_Walker;
        chargeInterval = chargeSpendInterval;


    }

    void ChargeWeapon() {
        chargeInterval -= Time.deltaTime;
        if (chargeInterval < 0) {
            // Adding the interval back keeps the spacing steady. With defaults, five more ammo
            // over about 1.5 seconds raise the level from 1 to 6.
            chargeInterval += chargeSpendInterval;
            if (!aw.isMainPlayer) {
                ReleaseCharge();
                return;
            }

            if (chargeLevel < maxChargeLevel) {
                // Without ammo the level stays the same, but the cue checks below still run.
                if (aw.UseAmmo(ammoType, 1)) {
                    chargeLevel++;
                }
                // The first interval tick always plays the stage-1 cue, since the level is already
                // 1. The stage-2 cue follows once the level reaches maxChargeLevel.
                if (!charge1 && chargeLevel >= 1) {
                    charge1 = true;
                    animator.SetTrigger("setCharge1");
                    audioSource.PlayOneShot(charge1Sound);
                    GameCamera.instance.InitScreenShake(0.5f);
                }
                else if (!charge2 && chargeLevel >= maxChargeLevel) {
                    charge2 = true;
                    animator.SetTrigger("setCharge2");
                    GameCamera.instance.InitScreenShake(0.75f);
                    audioSource.PlayOneShot(charge2Sound);
                }
            }

        }
        // A full charge shakes the camera on every update until it is released.
        if(chargeLevel >= maxChargeLevel) {
            float len = 0.125f * screenshakeRatio;
            GameCamera.instance.InitScreenShake(len);
        }
    }
}
