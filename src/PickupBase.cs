/*
 * Equippable item base built on Actor. It tracks whether an owner holds the item and switches its
 * rigidbody and colliders between held and loose states. GotEquipped records the owner, adds one
 * to a per-ID equip count in save data, makes the body kinematic and hides the colliders; Unequip
 * reverses each of these. InitMelee opens a short attack window. During that window UpdateActor
 * casts a ray from the owner each frame and passes any hit to ProcessCollision, which damages each
 * actor at most once per swing. Thrown and destroyed notifications are exposed as delegates.
 */
using System.Collections.Generic;
using UnityEngine;
using zl;

public class PickupBase : Actor
{
	public Sprite icon;
    public PickupCategory pickupCategory;
    public StackCategory stackCategory;
    public enum PickupCategory
    {
        Swing,
        Scythe,
        Thrust,
        Rifle,
        Custom,
        Pistol,
        RocketLauncher,
        Minigun,
        SwordMachete,
    }
    public enum StackCategory
    {
        None,
        Grenades,
        Meat,
        Dynamite
    }
    public float meleeDamage = 15f;
    /// <summary>
    /// Base spread that PickupRifle uses as the range of the random euler offset for each pellet;
    /// the rifle adds 35 more for each full unit that aimRatio falls below 1.
    /// </summary>
    public float precisionDefcit = 2.5f;
    public bool mailAble = true;
    public int chapterLevel = 1;
    private bool equipped;
    public Collider[] colliders;
    public Collider[] meleeColliders;

	/// <summary>
	/// Actors already struck during the current swing. InitMelee clears it, so each actor can be
	/// damaged once per swing.
	/// </summary>
	List<Actor> hittenList = new List<Actor> ();
	/// <summary>
	/// Multiplier on the melee ray length computed in UpdateActor.
	/// </summary>
	private float meleeDistanceRatio = 1f;
    public delegate void GeneralMethod();

    public GeneralMethod OnDestroyEvent;
    public GeneralMethod OnThrown;

    internal bool onPointAimMode;
    /// <summary>
    /// 1 means fully steady aim. PickupRifle adds (1 - aimRatio) * 35 to its spread, so 0.5 adds
    /// 17.5.
    /// </summary>
    internal float aimRatio = 1f;

    public Transform leftHandRoot;
    public Transform rightHandRoot;
    internal bool IsMailAble()
	{
		return mailAble;
	}

    /// <summary>
    /// Frames left during which an aim override still counts as fresh. SetTargetOverride sets it to
    /// 3 and PickupRifle.UpdateZL lowers it each frame.
    /// </summary>
    internal int targetFramesLifetime;
    internal Quaternion rotationOverride;
    /// <summary>
    /// Collision mode saved on the first equip only, guarded by collisionDecSet. Later equips would
    /// otherwise save Discrete. Unequip restores this value.
    /// </summary>
    CollisionDetectionMode originalCollisionMode;
    private bool collisionDecSet;
    public bool hasArmorPiercing;
    /// <summary>
    /// Takes no damage while a melee swing is active and returns 0. Otherwise it plays a contact
    /// sound for the elemental parts and passes the damage to Actor.
    /// </summary>
    public override float ApplyDamage(float damage, bool isArmorPiercing = false)
    {
        if (onMeleeAttack)
            return 0;
        PoolManager.PlayContactSoundAt(transform.position, elementalParts);
        return base.ApplyDamage(damage, isArmorPiercing);
    }
    private void OnDisable()
    {
        // A disabled item is never reported as held.
        equipped = false;
    }

    public bool IsEquipped()
    {
        return equipped;
    }
    internal virtual int GetMoneyToDrop()
    {
        // A tenth of melee damage, rounded: the default 15 gives RoundToInt(1.5) = 2.
        return Mathf.RoundToInt(meleeDamage * 0.1f);
    }
    /// <summary>
    /// Stores a look rotation from the item toward targetPos and keeps it fresh for three frames.
    /// </summary>
    public virtual void SetTargetOverride(Vector3 targetPos)
    {
        
        Vector3 dir = targetPos - transform.position;
        targetFramesLifetime = 3;
        rotationOverride = Quaternion.LookRotation(dir);
    }

    public override void AwakeZL()
    {
        base.AwakeZL();
        // Only an item that is not held turns its colliders on at awake.
        if (!equipped)
            EnableColliders(true);
    }

    public static string GetEquippedKeyData(string itemName)
    {
       return "EQUIPPED_" + itemName;
    }
    /// <summary>
    /// Reads the equip count saved under the key built by GetEquippedKeyData.
    /// </summary>
    public static int GetEquippedTimesData(string itemName)
    {
       return CurrentSaveData.GetInt(GetEquippedKeyData(itemName));
    }
    public virtual void GotEquipped(ActorHandy owner)
    {
        // The equip count for this item's ID goes up by one before any state changes.
        int c = GetEquippedTimesData(GetID());
        CurrentSaveData.AddInt(GetEquippedKeyData(GetID()), c + 1);
        aimRatio = 1f;
        equipped = true;
        // collisionDecSet makes only the first equip save the mode; later equips would find
        // Discrete already set.
        if (rigid && !collisionDecSet) {
			originalCollisionMode = rigid.collisionDetectionMode;
			collisionDecSet = true;
		}
		// While held, physics is off: the body is kinematic and uses Discrete detection.
		if (rigid) {
			rigid.collisionDetectionMode = CollisionDetectionMode.Discrete;
			rigid.isKinematic = true;
		}
        this.owner = owner;
        lastOwner = owner;

		// Shadows are turned off on the main player's held item, and Unequip turns them back on.
		if (owner.isMainPlayer && meshColorHelper) {
			meshColorHelper.EnableShadows (false);
		}

        ownerLayer = gameObject.layer;
        EnableColliders(false);
        SetupAudio(owner);
    }

    internal void AddArmorPiercing()
    {
        hasArmorPiercing = true;
    }

    public virtual void SetupAudio(ActorHandy owner, bool isEquipping = true)
    {
    }

    [HideInInspector]
    public Actor lastOwner;
    internal Actor owner;
    /// <summary>
    /// Moves the item to the owner's parent so it stays in the scene but stops moving with the
    /// owner. It then restores colliders, physics, the saved collision mode and the default layer.
    /// </summary>
    public virtual void Unequip()
    {
        SetupAudio(null, false);
        equipped = false;
        if (owner)
        {
            transform.parent = owner.transform.parent;

            if (owner.isMainPlayer && meshColorHelper) {
				meshColorHelper.EnableShadows (true);
			}
        }
       
        // owner is cleared but lastOwner is kept.
        owner = null;
        EnableColliders(true);
        if (rigid)
        {
            rigid.isKinematic = false;
            rigid.collisionDetectionMode = originalCollisionMode;
        }
		SetNewLayer (LayerData.DEFAULT);
    }


    /// <summary>
    /// Switches both the collider component and its GameObject for each entry in colliders.
    /// meleeColliders are not changed.
    /// </summary>
    private void EnableColliders(bool v)
    {
        foreach (var c in colliders)
        {
            
            c.enabled = v;
            c.gameObject.SetActive(v);
        }
    }
    private int ownerLayer;
	private bool onMeleeAttack;
    private bool onActiveUseByActor;
    
    /// <summary>
    /// Opens a 0.27 second swing. UpdateActor counts disableMeleeTimer down and calls EndMelee when
    /// it reaches zero. The hit list is cleared so this swing can strike actors hit by earlier
    /// swings.
    /// </summary>
    public virtual void InitMelee()
    {
        hittenList.Clear();
        onMeleeAttack = true;
        disableMeleeTimer = 0.27f;
        onActiveUseByActor = true;
	}
	public virtual void EndMelee()
	{
		onMeleeAttack = false;
		onActiveUseByActor = false;
	}
	public override bool IsActiveAttacking()
    {
        return onActiveUseByActor;
    }
    public virtual void MeleeHitHappened()
    {

    }
    private float disableMeleeTimer;

    internal float chargeTime;
    public DamageType meleeDamageType;
    public ElementalData[] elementalParts;

    public override void UpdateActor()
    {
        base.UpdateActor();

        // Ends the swing automatically once the timer runs out, even if no caller ends it earlier.
        if (disableMeleeTimer > 0f)
        {
            disableMeleeTimer -= Time.deltaTime;
            if (disableMeleeTimer <= 0f)
            {
                EndMelee();
            }
        }

        if (onMeleeAttack && owner)
        {
            RaycastHit hit;
            Vector3 origin = transform.position;
            // The ray starts at the owner's view height but at the owner's centre on x and z, so
            // it leaves from the body axis rather than from the item.
            if (owner && owner.HasView() != null)
            {
                origin = owner.HasView().position;
                origin.x = owner.GetCenterPos().x;
                origin.z = owner.GetCenterPos().z;

            }


            // The ray points at the first melee collider and reaches three times that distance. A
            // collider 0.5 units away gives a 1.5 unit ray, and the main player doubles it to 3.
            // meleeColliders needs at least one entry while swinging.
            Vector3 dir = meleeColliders[0].transform.position - origin;
            float meleeDistance = dir.magnitude * 3f;
            meleeDistance *= meleeDistanceRatio;
            if (owner != null)
            {
                if (owner.isMainPlayer)
                {
                    meleeDistance *= 2f;
                }
            }
            Debug.DrawLine(origin, origin + dir * meleeDistance, Color.cyan, 5f);
            // Only the first hit along the ray is processed each frame.
            var raycasting = Physics.Raycast(origin, dir, out hit, meleeDistance, LayerData.LayersToIgnoreGeneral());
            if (raycasting)
            {
                ProcessCollision(hit.collider);
            }

        }
    }
    /// <summary>
    /// Finds the Actor on the hit collider's rigidbody when there is one, otherwise on the
    /// collider's own GameObject. It damages that actor if it is not the owner and not already in
    /// hittenList.
    /// </summary>
    private void ProcessCollision(Collider other)
    {
        bool registerHit = false;
        Rigidbody r = other.attachedRigidbody;
        Vector3 theoricalPos = transform.position;
        if (owner && owner.HasView() != null)
        {
            theoricalPos = owner.HasView().position;
            theoricalPos.x = owner.GetCenterPos().x;
            theoricalPos.z = owner.GetCenterPos().z;

        }
		Vector3 other_colliderPosition = other.ClosestPointOnBounds(theoricalPos);
		Vector3 dir = (other_colliderPosition - theoricalPos).normalized;
        Vector3 otherPos =other_colliderPosition + dir * 0.25f;
        if (r)
        {
            Actor a = r.gameObject.GetComponent<Actor>();
            if (a)
            {
                if (!hittenList.Contains(a) && a != owner)
                {
                    hittenList.Add(a);
                    ApplyMeleeAttackDamage(a);
                    registerHit = true;
                }

            }
        }
        else
        {
            Actor a = other.gameObject.GetComponent<Actor>();
            if (a && !hittenList.Contains(a) && a != owner)
            {
                hittenList.Add(a);
                ApplyMeleeAttackDamage(a);
                registerHit = true;
            }
        }
        // MeleeHitHappened is the hook for subclasses. Hits by the main player are also reported
        // to MainCore.
        if (registerHit)
        {
            MeleeHitHappened();
        }
        if (registerHit)
        {
            if (owner)
            {
                if (owner.isMainPlayer)
                {
                    MainCore.RegisterPlayerMeleeHit();
                }
            }
        }
    }
    public virtual bool UnableToBeUsed(ActorHandy aw)
    {
        return false;
    }

    internal void SetAimRatio(float aimRatio)
    {
        this.aimRatio = aimRatio;
    }

    /// <summary>
    /// Charge raises damage by up to 30%. With meleeDamage 15 and chargeTime 0.5 the hit deals 15 +
    /// 15 * 0.5 * 0.3 = 17.25. chargeTime is clamped to 0..1 in place.
    /// </summary>
    private void ApplyMeleeAttackDamage(Actor a)
    {
        if (owner)
        {
            if (owner.usesAmmo)
            {
                GameCamera.instance.TempShootShake2();
            }
        }

		float damage = meleeDamage;
        chargeTime = Mathf.Clamp01(chargeTime);
        damage += damage * chargeTime * 0.3f;
        a.ApplyDamage(damage, transform.position, owner, meleeDamageType);
        // Blood uses a larger figure when the hit killed the target: 15 * 2.5 = 37.5 gives max =
        // 4, so the count is 1 plus Utils.Random(0, 4).
        if (a.isMeat) {
            if (!a.IsAlive())
            {
                damage = meleeDamage * 2.5f;
            }
            int max = Mathf.RoundToInt(damage * 0.1f);
            int bloodCount = 1 + Utils.Random(0, max);
            Vector3 myOriginPos = meleeColliders[0].transform.position;
            if (owner)
            {
                // Owner centre plus (target centre - owner centre) equals the target's centre, so
                // blood appears on the target.
                myOriginPos = owner.GetCenterPos();
                Vector3 dist = a.GetCenterPos() - myOriginPos;
                myOriginPos += dist;
            }
            float range = 0.25f;
            for (int i = 0; i < bloodCount; i++)
            {
                var elemental = PoolManager.CreateElementalAt(new Vector3(Utils.Random(-range, range), Utils.Random(-range, range), Utils.Random(-range, range)) + myOriginPos, PoolManager.ElementType.Blood, false);
                // Blood from a killed target gets an upward push of 0.25 to 2.
                if (!a.IsAlive())
                {
                    elemental.GetComponent<Rigidbody>().velocity += Vector3.up * Utils.Random(0.25f, 2f);
                }
            }
			
        }
	}

    private void OnDestroy()
    {
	}
	/// <summary>
	/// Sets the layer on the root and on every object in colliders; meleeColliders keep their own
	/// layer.
	/// </summary>
	private void SetNewLayer(int v)
    {
        gameObject.layer = v;
        foreach (var c in colliders)
        {
            c.gameObject.layer = gameObject.layer;
        }
    }
    /// <summary>
    /// Unequips first so physics is live before velocity is set. A unit-length dir gives 200 units
    /// per second. OnThrown fires last.
    /// </summary>
    internal void SetThrow(Vector3 pos, Vector3 dir)
    {
        Unequip();
        transform.position = pos;
        if (rigid) {
			rigid.velocity = dir * 200f;
		}
        if (OnThrown != null)
        {
            OnThrown();
        }
    }

	/// <summary>
	/// OnDestroyEvent runs before Actor.Die. Then each elemental part spawns pieces of its type at
	/// the item's position. The GameObject is destroyed here only when it has elemental parts.
	/// </summary>
	public override void Die()
    {
        if (OnDestroyEvent != null)
        {
            OnDestroyEvent();
        }
        base.Die();
        for (int i = 0; i < elementalParts.Length; i++)
        {
            for (int n = 0; n < elementalParts[i].ratio; n++)
            {
                PoolManager.CreateElementalAt(transform.position, elementalParts[i].elementType, false);
            }
        }
        if (elementalParts.Length != 0)
        {
            Destroy(gameObject);
        }
       
    }
   

    /// <summary>
    /// Uses the first collider's position when there is one, otherwise the root position.
    /// </summary>
    public override Vector3 GetCenterPos()
    {
        if (colliders.Length != 0)
        {
            return colliders[0].transform.position;
        }
        return transform.position;
    }

    /// <summary>
    /// Boxed items are a hook for subclasses: here equipping boxed does nothing and IsBoxed reports
    /// false.
    /// </summary>
    internal virtual void EquipBoxed(List<PickupBase> list, Actor owner)
    {
        
    }

    internal virtual bool IsBoxed()
    {
        return false;
    }
}
