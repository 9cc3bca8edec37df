/*
 * A pistol that fires until heat builds up, then locks out during a cooldown.
 */
using UnityEngine;

public class PickupRifle_BurstPistol : PickupRifle {
    /// <summary>
    /// The gun can fire while heat is below 0, and -1 is fully cool. Each shot adds heatPerShot,
    /// and rising above 0 forces a cooldown at 1.
    /// </summary>
    private float heatLevel;//-1 -> 0 -> 1
    public float heatPerShot = 0.25f;
    public ParticleSystem cooldownParticle;
    public override void UpdateWeapon() {
        // Heat falls by 1.5 per second. When a cooldown reaches 0 it snaps to -1, so a lockout
        // from 1 lasts about 0.67 seconds.
        if (heatLevel > -1) {
            bool wasHeating = heatLevel >= 0;
            heatLevel -= Time.deltaTime * 1.5f;
            if(wasHeating && heatLevel <= 0) {
                heatLevel = -1f;
            }
        }
        foreach (FirearmComponent component in firearmComponent) {
            component.UpdateWeapon();
        }

        currentCadence -= Time.deltaTime;
        if (currentCadence <= 0 && trigger1IsOn) {
            if (isAutomatic || dogIsReady) {
                // Firing is blocked while heatLevel is 0 or more.
                if(heatLevel < 0) {
                    dogIsReady = false;
                    FireNow();
                }
            }
        }
    }

    public override Bullet CreateBulletAt(Vector3 bulletSpawnPos, Vector3 euler) {
        heatLevel += heatPerShot;
        if (heatLevel > 0) {
            EnterCooldown();
        }
        return base.CreateBulletAt(bulletSpawnPos, euler);
    }

    private void EnterCooldown() {
        heatLevel = 1;
        cooldownParticle.Play();
    }
}
