/*
 * Spin-up firearm. Holding trigger 1 raises spinRatio by 0.25 per second, so it takes 4 seconds to
 * reach full spin; releasing lowers it at the same rate. The barrels turn and a shot counter
 * advances in proportion to spin. Each time the counter passes rotToFire, a shot fires if the
 * trigger is still held. CreateBulletAt starts a 0.8 second timer that drives the clothes
 * animator's isShooting flag.
 */
using UnityEngine;

public class PickupGatling : PickupRifle
{
    public Transform gatlingPipes;
    private float currentRot;
    private float spinRatio;
    private float rotToFire = 5.5f;
    private float shootCouter;
    public Animator clothesAnimator;
    public bool old;
    public override void GotEquipped(ActorHandy owner)
    {
		
		base.GotEquipped (owner);
       
        spinRatio = 0f;

	}
    /// <summary>
    /// Replaces the rifle's cadence-based firing. At full spin the counter gains 125 per second;
    /// with rotToFire at 5.5 that is about 22.7 shots per second, with at most one shot per frame.
    /// </summary>
    public override void UpdateWeapon()
    {
        foreach (var c in firearmComponent)
        {
            c.UpdateWeapon();
        }

        if (trigger1IsOn)
        {
            spinRatio += Time.deltaTime * 0.25f;
        }
        else
        {
            spinRatio -= Time.deltaTime * 0.25f;
        }
        spinRatio = Mathf.Clamp(spinRatio, 0f, 1f);
        shootCouter += spinRatio * Time.deltaTime * 125f;

        // old picks the local Y axis for the barrel spin instead of Z.
        if (old)
        {
            gatlingPipes.Rotate(0f, spinRatio * Time.deltaTime * 750f, 0f, Space.Self);
        }
        else
        {
            gatlingPipes.Rotate(0f, 0f, spinRatio * Time.deltaTime * 750f, Space.Self);
        }
        if (shootCouter > rotToFire)
        {
            shootCouter -= rotToFire;
            if (trigger1IsOn)
            {
                FireNow();
            }
        } 
        if (clothesAnimator)
        {
            clothesAnimator.SetBool("isShooting", shootingAnimTimer > 0f);
        }
        shootingAnimTimer -= Time.deltaTime;
    }

    public override Bullet CreateBulletAt(Vector3 bulletSpawnPos, Vector3 euler)
    {
        shootingAnimTimer = 0.8f;
        return base.CreateBulletAt(bulletSpawnPos, euler);
    }
    private float shootingAnimTimer;
}
