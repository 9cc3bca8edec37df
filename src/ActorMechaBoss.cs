/*
 * A flying boss version of the rocket mecha. It has the same two launcher groups, trigger mapping,
 * aiming, shield and death spawns, but it hovers flyHeight units above the floor instead of
 * falling under gravity. Its energy shield pool is sized at start to 35% of health, rounded up. A
 * shield must be assigned, because the first update reads its colour without a check. Its death
 * sequence spawns debris, ragdolls the driver and leaves an explosion.
 */
using RootMotion.FinalIK;
using UnityEngine;
using zl;

public class ActorMechaBoss : ActorHandy
{
    /// <summary>
    /// Serves as both the hover height above the floor and the length of the floor probe.
    /// </summary>
    private float flyHeight = 9f;
    public float biteDamage = 15f;
    public Animator animator;
    private float lastY;
    private float lastYCheckInterval;
    private bool onAttackState;
    private float attackInterval = 1f;
    private bool attackCharge;
    public PickupRifle[] mainRockets;
    public PickupRifle[] handRockets;
    private CapsuleCollider cc;
    public GameObject destroyiedParts;
    public GameObject driverBody;
    public GameObject explosionRef;
    public GameObject[] spawnWhenKilled;
    public MeshColorHelper shield;
    private bool boot;
    private bool usingShield = true;
    private float shieldHealth = 60f;
    private float shieldOff;
    private Color defaultShieldColor;

    public override void AwakeZL()
    {
        base.AwakeZL();
        lastY = transform.position.y;
        // With gravity off, height is held only by the velY steering in UpdateActor.
        underGravity = false;
    }

    public override void StartZL()
    {
        base.StartZL();
        foreach (PickupRifle pr in mainRockets)
        {
            pr.GotEquipped(this);
        }
        foreach (PickupRifle pr in handRockets)
        {
            pr.GotEquipped(this);
        }
        // Replaces the initial 60: health 250 gives ceil(87.5) = 88.
        shieldHealth = Mathf.Ceil(health * 0.35f);
    }

    public override void UpdateZL()
    {
        base.UpdateZL();
        UpdateShield();
    }

    public override Vector3 GetCenterPos()
    {
        return base.GetCenterPos();
    }

    public override void SetActorByControl(float xInput, float yInput)
    {
        if (!IsAlive())
            return;
        Vector3 vector = transform.position;
        float xx = Mathf.Abs(xInput);
        float yy = Mathf.Abs(yInput);
        // Only absolute input is passed on; this override sets no animator value.
        base.SetActorByControl(xx, yy);
        vector.x += xInput;
        vector.z += yInput;
    }

    public override void UpdateActor()
    {
        base.UpdateActor();
        if (!IsAlive())
            return;
        lastYCheckInterval -= Time.deltaTime;
        if (lastYCheckInterval < 0f)
        {
            Vector3 gcp = GetDumbCenterPos();
            // The probe is as long as the hover height. A floor at y=0 within reach gives lastY=9.
            // With no floor within 9 units, lastY is set 9 below the center, so the boss descends
            // until the probe finds floor again.
            if (Physics.Raycast(gcp, Vector3.down, out RaycastHit hitInfo, flyHeight, LayerData.LayersToIgnoreGeneral()))
            {
                lastY = hitInfo.point.y + flyHeight;
                Debug.DrawLine(gcp, hitInfo.point, Color.yellow, 15f);
            }
            else
            {
                lastY = gcp.y - flyHeight;
                Debug.DrawLine(gcp, hitInfo.point, Color.red, flyHeight);
            }
            lastYCheckInterval = 0.5f;
        }
        // A 0.1 dead band around lastY, with vertical speed set to 500 times frame time, about 8.3
        // at 60 fps.
        if (transform.position.y < lastY-0.1f)
        {
            velY = Time.deltaTime * 500f;
        }
        else if (transform.position.y > lastY + 0.1f)
        {
            velY = Time.deltaTime * -500;
        }
    }

    public override void GetCommandFire(int trigger, bool pressed)
    {
        if (!IsAlive())
            return;
        // Zeroes movement through the base, skipping this class's override.
        base.SetActorByControl(0f, 0f);
        attackCharge = true;
        onAttackState = true;
        attackInterval = 2f;
        // The main group is held only by a press on trigger 0, and the hand group only by a press
        // on trigger 1.
        for (int j = 0; j < mainRockets.Length; j++)
        {
            if (mainRockets[j] != null)
                mainRockets[j].GetCommandFire(0, (pressed && trigger == 0));
        }
        for (int j = 0; j < handRockets.Length; j++)
        {
            if (handRockets[j] != null)
                handRockets[j].GetCommandFire(0, (pressed && trigger == 1));
        }
    }

    public override void UpdateStagger()
    {
        base.UpdateStagger();
        // While staggered, every launcher is sent a release.
        if (OnStaggerState())
        {
            for (int j = 0; j < handRockets.Length; j++)
            {
                if (handRockets[j] != null)
                    handRockets[j].GetCommandFire(0, false);
            }
            for (int j = 0; j < mainRockets.Length; j++)
            {
                if (mainRockets[j] != null)
                    mainRockets[j].GetCommandFire(0, false);
            }
        }
    }

    public override void AimToPosition(Vector3 targetPos)
    {
        for (int j = 0; j < mainRockets.Length; j++)
        {
            if (mainRockets[j] != null)
                mainRockets[j].SetTargetOverride(targetPos);
        }
        for (int j = 0; j < handRockets.Length; j++)
        {
            if (handRockets[j] != null)
                handRockets[j].SetTargetOverride(targetPos);
        }
    }

    public override void SetSpecialCommand1()
    {
    }

    internal void EnableFollowerMode(bool enableIt)
    {
        if (!cc)
            cc = GetComponent<CapsuleCollider>();
        cc.enabled = !enableIt;
    }

    private void UpdateShield()
    {
        // Runs once on the first update and needs shield to be assigned.
        if (!boot)
        {
            defaultShieldColor = shield.GetCurrentColor(0);
            shield.SetDefaultColor(defaultShieldColor);
            boot = true;
        }
    }

    public override float ApplyDamage(float damage, Vector3 contactPoint, Actor attacker, DamageType damageType = DamageType.Standard, float pushforceratio = 1, bool isArmorPiercing = false)
    {
        // Only energy damage drains the pool; the full damage still goes on to base.ApplyDamage.
        if (usingShield && damageType == DamageType.Energy)
        {
            shieldHealth -= damage;
            if (shieldHealth <= 0f)
            {
                DestroyShield();
            }
            else
            {
                shield.SetColor(Color.white, 1f);
            }
        }
        return base.ApplyDamage(damage, contactPoint, attacker, damageType, pushforceratio, isArmorPiercing);
    }

    private void DestroyShield()
    {
        // Losing the shield also drops standard damage resistance to zero.
        damageResistanceStandard = 0f;
        usingShield = false;
        shield.gameObject.SetActive(false);
    }

    public override void Die()
    {
        // Each prefab spawns at the first hand rocket if there is one, otherwise at the boss, and
        // keeps the prefab's name.
        foreach (GameObject spawned in spawnWhenKilled)
        {
            Transform spawnPoint = transform;
            if (handRockets.Length > 0 && handRockets[0] != null)
            {
                spawnPoint = handRockets[0].transform;
            }
            GameObject parts = Instantiate(spawned, spawnPoint.position, spawnPoint.rotation);
            parts.name = spawned.name;
        }
        base.Die();
        if (destroyiedParts)
        {
            destroyiedParts.transform.parent = null;
            destroyiedParts.SetActive(true);
            Destroy(destroyiedParts, 5f);
        }
        // The driver is unparented so it outlives the boss, switched to ragdoll, and removed after
        // 5 s.
        driverBody.transform.parent = null;
        Destroy(driverBody, 5f);
        FullBodyBipedIK ffbi = driverBody.GetComponent<FullBodyBipedIK>();
        if (ffbi)
            ffbi.enabled = false;
        driverBody.GetComponent<IK_BipedHelper>().EnableRagdoll(true, default);
        Instantiate(explosionRef, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
