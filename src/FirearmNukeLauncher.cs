/*
 * Nuke launcher that fires in steps tracked by state: 0 idle, 1 arming, 2 armed. Firing while idle
 * spends ammoNeededToFire and starts the arm animation. FlagMissileArmed lets the next fire start
 * the launch animation. FlagMissileLaunched spawns the missile through the base FireNow, which
 * runs its own ammo handling unless skipAmmoOverride is set, and returns to idle.
 */
using UnityEngine;

public class FirearmNukeLauncher : FirearmComponent
{
    public Animator animator;
    int state = 0;
    public int ammoNeededToFire = 6;
    public override void GotEquipped(ActorHandy owner, Collider[] cols)
    {
        base.GotEquipped(owner, cols);
        // Re-equipping mid-arming restarts the arm animation.
        if (state == 1)
        {
            GetComponent<Animator>().SetTrigger("SetArm");
        }

    }

    public override void UpdateWeapon()
    {
        base.UpdateWeapon();

    }

    public override void FireNow()
    {
        if (state == 0)
        {
            FireZero();
        }
        else
        if (state == 2)
        {
            SetLaunch();
        }
    }

    void SetLaunch()
    {
        GetComponent<Animator>().SetTrigger("SetFire");

    }

    void FireZero()
    {
        if (owner)
        {
            if (owner.usesAmmo)
            {
                aw = owner as Actor_Walker;
                if (aw.UseAmmo(ammoType, ammoNeededToFire))
                {
                    EnterArmMode();
                }
            }

        }
    }

    void EnterArmMode()
    {
        state = 1;
        GetComponent<Animator>().SetTrigger("SetArm");
    }

    public void FlagMissileArmed()
    {
        state = 2;
    }

    public void FlagMissileLaunched()
    {
        base.FireNow();
        state = 0;
    }

    public void FlagCoverClosed()
    {
    }
}
