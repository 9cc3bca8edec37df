/*
 * Drives a two-handed melee weapon as a two-state cycle. GetCommandFire on channel 0 raises
 * trigger1IsOn, and UpdateZL clears it after each weapon step, so the owner must resend it every
 * frame the trigger is held. In state 0, once the cadence timer has run out, a held trigger starts
 * a charge animation. In state 1, charge time builds while the trigger is held, and letting go
 * plays the matching attack, starts the melee and restarts the cadence. Trails and particles start
 * in InitMelee and stop in EndMelee.
 */
using UnityEngine;

public class PK_Melee2Hands : PickupBase
{
    public float weaponCadence=0.5f;
    bool trigger1IsOn;
    /// <summary>
    /// When usesAttack2 is set this flips on each charge, alternating between the
    /// setAttack2/setAttack1 pair and the setExtra1/setExtra2 pair.
    /// </summary>
    bool onAttack1 = true;

    public AudioClip soundSwing;
    public AudioClip soundHit;

    public TrailRenderer[] trailRenderers;
    public ParticleSystem[] particleSystems;
    float currentCadence;
    int attackState;
    public bool usesAttack2;
    bool enemyAttackState;
    public override void UpdateZL()
    {
        base.UpdateZL();
         if (owner && owner.IsAlive())
        {
            UpdateWeapon();
        }
        trigger1IsOn = false;
    }

    public override void GotEquipped(ActorHandy owner)
    {
        // Returns to idle, so a newly equipped weapon starts waiting for the trigger.
        attackState = 0;
        base.GotEquipped(owner);
    }

    void UpdateWeapon()
    { currentCadence -= Time.deltaTime;
        if(attackState==0)
        {


            if (currentCadence <= 0 && trigger1IsOn)
            {
                InitCharge();
            }
        }else
            if(attackState==1)
        {

            //this means we are charging..
            if ((trigger1IsOn) || owner && (!owner.isMainPlayer) && chargeTime<0.3f)
            {
                // Reached when the trigger is held or, because && binds tighter than ||, when a
                // non-player owner has charged for less than 0.3 s. AI charges therefore last
                // about 0.3 s and release on their own.
                chargeTime += Time.deltaTime;
            }  else
            {
                ReleaseCharge();
            }
        }

    }

    /// <summary>
    /// The charge animation setAttack2 resolves to setAttack1, and setExtra1 resolves to setExtra2.
    /// The cadence then restarts, so the next charge waits weaponCadence seconds (0.5 by default).
    /// </summary>
    void ReleaseCharge()
    {
        //setAttack1
        if (onAttack1)
            owner.SetTrigger("setAttack1");
        else
            owner.SetTrigger("setExtra2");

        InitMelee();
        currentCadence = weaponCadence;
        attackState = 0;
    }

    void InitCharge()
    {
        if (usesAttack2)
        {
            onAttack1 = !onAttack1;
        }

        if (onAttack1)
            owner.SetTrigger("setAttack2");
        else
            owner.SetTrigger("setExtra1");

        attackState = 1;
        chargeTime = 0;
    }

    internal override bool IsMelee()
    {
        return true;
    }

    public override bool IsActiveAttacking()
    {
        return trigger1IsOn ||
            base.IsActiveAttacking();
    }

    public virtual void SignMeleeSwing()
    {
        ShowMeleeStuff();
    }

    void ShowMeleeStuff()
    {
        foreach(TrailRenderer r in trailRenderers)
        {
            r.enabled = true;
        }

        foreach(ParticleSystem p in particleSystems)
        {
            p.Play();
        }
    }

    public override void EndMelee()
    {
        base.EndMelee();
        foreach(TrailRenderer r in trailRenderers)
        {
            r.enabled = false;
        }

        foreach(ParticleSystem p in particleSystems)
        {
            p.Stop();
        }
    }


    /// <summary>
    /// For a non-player owner this only sets enemyAttackState and returns. For the player it
    /// alternates the attack and swings at once, with no charge phase.
    /// </summary>
    void FireNow()
    {


        if (!owner.isMainPlayer)
        {
            enemyAttackState = true;
            return;
        }

        currentCadence = weaponCadence;

        if (usesAttack2)
        {
            onAttack1 = !onAttack1;
        }

        if(onAttack1)
            owner.SetTrigger("setAttack1");
        else
            owner.SetTrigger("setExtra2");

        ShowMeleeStuff();
        InitMelee();
    }

    /// <summary>
    /// Plays the swing sound, then runs the base melee start, then shows the swing effects.
    /// </summary>
    public override void InitMelee()
    {
        SoundManager.PlaySoundAt(soundSwing, transform.position);
        base.InitMelee();
        SignMeleeSwing();
    }

    public override void MeleeHitHappened()
    {
        base.MeleeHitHappened();
        SoundManager.PlaySoundAt(soundHit, transform.position);
    }

    /// <summary>
    /// Only channel 0 drives this weapon; other channels are ignored.
    /// </summary>
    public override void GetCommandFire(int trigger, bool pressed)
    {
        if (trigger == 0)
        {
            trigger1IsOn = pressed;
        }
    }


}
