using UnityEngine;

public class PickupGatling : PickupRifle
{
    public Transform gatlingPipes;
    private float currentRot;
    private float speedr;
    private float rotToFire = 5.5f;
    private float shootCouter;
    public Animator clothesAnimator;
    public bool old;
    public override void GotEquipped(ActorHandy owner)
    {
		
		base.GotEquipped (owner);
       
        speedr = 0f;

	}
    public override void UpdateWeapon()
    {
        foreach (var c in firearmComponent)
        {
            c.UpdateWeapon();
        }

        if (trigger1IsOn)
        {
            speedr += Time.deltaTime * 0.25f;
        }
        else
        {
            speedr -= Time.deltaTime * 0.25f;
        }
        speedr = Mathf.Clamp(speedr, 0f, 1f);
        shootCouter += speedr * Time.deltaTime * 125f;

        if (old)
        {
            gatlingPipes.Rotate(0f, speedr * Time.deltaTime * 750f, 0f, Space.Self);
        }
        else
        {
            gatlingPipes.Rotate(0f, 0f, speedr * Time.deltaTime * 750f, Space.Self);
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
            clothesAnimator.SetBool("isShooting", assfuck > 0f);
        }
        assfuck -= Time.deltaTime;
    }

    public override Bullet CreateBulletAt(Vector3 bulletSpawnPos, Vector3 euler)
    {
        assfuck = 0.8f;
        return base.CreateBulletAt(bulletSpawnPos, euler);
    }
    private float assfuck;
}
