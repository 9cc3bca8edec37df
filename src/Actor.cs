/*
 * Base for moving, damageable creatures. Each frame UpdateZL runs, in this order, the jellyfish
 * release check, a city fall check, burning, stagger and movement. FixedUpdate writes Rigidbody
 * velocity from input plus a decaying push vector. Input from SetActorByControl lands in
 * directionDesired, while hits and explosions add to directionForce, and both feed the same
 * velocity formula. Damage enters through the positional ApplyDamage (resistances, push, kill
 * bookkeeping), which calls the health overload (armor, difficulty, health, death, stagger).
 */
using System;
using System.Linq;
using UnityEngine;
using zl;


public class Actor : ObjectZL {
	public float moveSpeed = 200f;
	internal Rigidbody rigid;
	internal Controller controller;
	internal Vector3 directionDesired;
	/// <summary>
	/// Push vector added on top of input velocity. It decays every movement step and is snapped to
	/// zero once below inputTolerance.
	/// </summary>
	private Vector3 directionForce;
	public float armor = 0;
	public bool isAlive = true;
	public bool isDisposable = true;
	public bool dontDrawBloodOrMetalOnHit = true;
	public int moneyToDrop = 0;
	public bool isMeat;

	public bool isJellyfishGrabbable;
	internal bool movementLock;

	/// <summary>
	/// Overwritten in AwakeZL with the inspector value of health.
	/// </summary>
	internal float startingHealth = 100;
	public float health = 100;
	public float value = 1;
	public Transform cameraReferenceForRegistry;
	internal bool elementFlag;
	public bool usesAmmo;
	public bool isMainPlayer;

	internal Actor lastAttacker;
	/// <summary>
	/// Threshold on combined input and push magnitude: below it velocity is left alone and
	/// directionForce is zeroed.
	/// </summary>
	internal float inputTolerance = 0.1f;
	public bool fixedUpdateMovement = true;
	internal Vector3 desiredDirectionFinal = Vector3.zero;
	/// <summary>
	/// Damage pooled by TestStagger and compared against a random roll; reset to zero whenever a
	/// stagger starts.
	/// </summary>
	private float staggerChance;
	public bool staggerAbble;
	public bool pushable = true;
    public float damagePushRatio = 1;
    public float staggerRatio = 1;
    private ActorJellyfish jellyfishGrabbingMe;
	private bool isGrabbedByJellyfish;

    public Transform viewTransformRef;
    private float inputMagnitude;
    internal Vector2 storedInput;
    /// <summary>
    /// Stays false until the first SetActorByControl, so FixedUpdate does not touch the Rigidbody
    /// before any input arrives.
    /// </summary>
    private bool inputSet;
    /// <summary>
    /// Percent reductions per DamageType: 25 keeps 75% of a hit, 100 removes it, and a negative
    /// value increases it.
    /// </summary>
    public float damageResistanceStandard;
    public float damageResistanceFire;
    public float damageResistanceExplosion;
    public float damageResistanceEnergy;

    public Action OnKilledEvent { get; internal set; }
    public Action OnDamage { get; internal set; }
    public Action OnDeath { get; internal set; }

    internal bool isOnFire;
    /// <summary>
    /// Burning state, filled by ReceiveFireDamage and consumed by UpdateFireDamage.
    /// </summary>
    private float fireTimeLeft;
    private float fireDamage;
    private float fireDmgInterval;
    private float fireEffectInterval;
    private Actor fireDamageOwner;
    private bool collidersCollected;
    private Collider[] collidersToBulletsToIgnore;
    public Action KilledByPlayer;


    [HideInInspector]
    public bool touchedByPlayer;
    private SoundBox soundBox;
    private bool soundBoxLookedUp;
    public bool onStaggerState;
    public float staggerTime;
    public MeshColorHelper meshColorHelper;

    public override void AwakeZL() {
        base.AwakeZL();
		// Either component may be missing. Movement and damage paths test for them before use, but
		// ResetMomentum and GetSpeed expect a Rigidbody.
		rigid = GetComponent<Rigidbody>();
		controller = GetComponent<Controller>();
		startingHealth = health;
	}

    public override void StartZL() {
        SetCharLayer();
    }

    internal virtual void SetPosition(Vector3 p) {
		this.transform.position = p;
	}

	public virtual void GetCommandFire(int trigger, bool pressed) {
	}

	public Vector3 GetDirectionForce() {
		return directionForce;
	}

	public void SetDirectionForce(Vector3 dir) {
		directionForce = dir;
	}

	internal Collider GetMainCollider() {
		return GetComponent<Collider>();
	}


	private void SetCharLayer() {
	}

	internal void FlagTouchedByPlayer() {
		touchedByPlayer = true;
	}


    public virtual void SetTrigger(string trigger) {
    }

    public virtual void SetSpecialCommand1() {
    }

    #region Update Calls

    public override void UpdateZL() {
        if (isGrabbedByJellyfish)
        {
            // Unity's null check also catches a destroyed jellyfish, so the victim frees itself
            // when the grabber is gone or dead.
            if (!jellyfishGrabbingMe || !jellyfishGrabbingMe.IsAlive()) {
                ForceJellyfishExit();
            }
        }

        // Test city falling
        if (StageMotherSystem.CityMode && isAlive){
            // In city mode, below y -52 a hit of 32 goes through the health overload every frame
            // until death. That path skips resistances and push but not armor. On the killing
            // frame the player also gets the fell-out message.
            if (transform.position.y < -52f && health>=0)
            {
                ApplyDamage(32, false);
                if (isMainPlayer) {
                    if (!isAlive || (health <= 0)) {
                        this.GetComponent<ActorPlayerStub>().ShowKilledByFallingOut();
                    }
                }
            }
        }

        UpdateFireDamage();
        UpdateActor();
        UpdateMovement();
    }

    public virtual void UpdateActor() {
		if (onStaggerState) {
			UpdateStagger();
		}
	}

	public bool IsJellyfishGrabbable() {
		return isJellyfishGrabbable;
	}

    public virtual void FixedUpdateCall() {
    }

    private void FixedUpdate() {
        FixedUpdateCall();
        if (fixedUpdateMovement && inputSet) {
            // Velocity is only overwritten when input plus push exceed inputTolerance; otherwise
            // physics keeps its own velocity. Vertical speed is copied from the Rigidbody so
            // gravity and jumps carry through.
            inputMagnitude = directionDesired.magnitude + directionForce.magnitude;
            if (inputMagnitude > inputTolerance && rigid) {
                Vector3 v = directionDesired * moveSpeed;
                v.y = rigid.velocity.y;
                v += directionForce;
                if (isMainPlayer) {
                    // Push decays per physics step and is zeroed below 0.1. A push of 4 takes 13
                    // steps at 0.75 for the main player and 35 steps at 0.9 for others.
                    directionForce *= 0.75f;
                } else {
                    directionForce *= 0.9f;
                }
                if (directionForce.magnitude < inputTolerance) directionForce = Vector3.zero;
                rigid.velocity = v;
            }
        }
    }

    #endregion

    public bool IsGrabbedByJellyfish() {
		return isGrabbedByJellyfish;
	}

	internal virtual void SetGrabbedByJellyfish(ActorJellyfish actorJellyfish) {
		movementLock = actorJellyfish != null;
        isGrabbedByJellyfish = movementLock;
		jellyfishGrabbingMe = actorJellyfish;
	}

	public void CheckForJellyfishExit() {
		if (isGrabbedByJellyfish) {
			ForceJellyfishExit();
		}
	}

	internal virtual void ForceJellyfishExit() {
        isGrabbedByJellyfish = false;
        movementLock = false;
        Debug.Log(name+"force exit "+jellyfishGrabbingMe);
        if (jellyfishGrabbingMe) {
            jellyfishGrabbingMe.ForceUngrabByVictim();
        }
		jellyfishGrabbingMe = null;
	}

	internal virtual void SetPositionAndRotationByRef(Transform refTransform) {
	}

	public virtual void UpdateMovement() {
        // Runs only when fixedUpdateMovement is off. It uses the same formula but translates the
        // transform by deltaTime, and the push decays once per rendered frame instead of per
        // physics step.
        if (fixedUpdateMovement) return;
		inputMagnitude = directionDesired.magnitude + directionForce.magnitude;
		if (inputMagnitude > inputTolerance && rigid) {
			Vector3 v = directionDesired * moveSpeed;
			v.y = rigid.velocity.y;
			v += directionForce;
			if (isMainPlayer) {
				directionForce *= 0.75f;
			} else {
				directionForce *= 0.9f;
			}
			if (directionForce.magnitude < inputTolerance) directionForce = Vector3.zero;
			base.transform.Translate(v * Time.deltaTime, Space.World);
        }
	}

	public virtual Vector3 GetMoveVector() {
		return desiredDirectionFinal;
	}

	internal Transform HasView() {
		return viewTransformRef;
	}

	internal virtual Vector3 GetSpeed() {
		return rigid.velocity;
	}

	public virtual void SetActorByControl(float xInput, float yInput) {
        storedInput.x = xInput;
        storedInput.y = yInput;
        // Inputs map onto the actor's own forward and right axes without normalizing, so (1, 1)
        // gives a magnitude of about 1.41 and faster diagonal movement.
        directionDesired = transform.forward * yInput + transform.right * xInput;
        inputSet = true;
    }

	internal virtual void SetJump(float jumpSpeed) {
	}

	public virtual void SetActorLook(float xDelta, float yDelta) {
	}

	public virtual void SetActorDegreeRotation(float x, float y, float z) {
		transform.localRotation = Quaternion.Euler(x, y, z);
	}

	public virtual void AimToPosition(Vector3 position) {
    }

	public virtual void SetActorLookToTarget(Vector3 targetPos) {
        // Flattening the target height keeps the rotation to yaw only.
        targetPos.y = transform.position.y;
        transform.LookAt(targetPos);
    }

    public virtual void DropCommand(Vector3 dir) {
	}

	public virtual void OnCollisionEnter(Collision collision) {
        var otherBody = collision.rigidbody;
        if (otherBody)
        {
            // Impact damage is the closing speed along the contact normal times the other body's
            // mass divided by 800, minus 10. For example, speed 20 and mass 500 give 12.5 - 10 =
            // 2.5, which the health step rounds up to 3 without armor.
            float smashness = Vector3.Dot(collision.contacts[0].normal, collision.relativeVelocity) * collision.rigidbody.mass*0.00125f;
            smashness = smashness - 10f;
            if (smashness <= 0) {
                return;
            }


            this.ApplyDamage(smashness, collision.GetContact(0).point, null);
        }
    }

	public virtual Vector3 GetCenterPos() {
		return transform.position;
	}

	public virtual bool IsActiveAttacking() {
        return false;
	}

	public virtual float ApplyFixedDamage(float damage, Vector3 contactPoint, Actor attacker, DamageType damageType = DamageType.Standard, bool isArmorPiercing = false) {
		// Pushes away from the contact by an eighth of the damage through SetDamageDirectionForce,
		// which honors pushable. It then hands off to ApplyDamage for resistances, armor and kill
		// handling and returns what that applied.
		var pushForce = (this.transform.position - contactPoint).normalized * (damage*0.125f); // 0.125 -> 1/8
        lastAttacker = attacker;
		SetDamageDirectionForce(pushForce);
		float dmg = ApplyDamage(damage,contactPoint, attacker, damageType,1,isArmorPiercing);
		if (controller) {
			controller.RegisterDamage(damage, contactPoint, attacker);
		}
		return dmg;
	}


	public virtual void SetDamageDirectionForce(Vector3 pushVec) {
		// Lift is scaled by 1/8 here and by 1/4 again in AddDirectionForce, leaving 1/32 of the
		// original.
		pushVec.y *= (0.125f);
		AddDirectionForce(pushVec);
	}

	public virtual void UpdateFireDamage() {
        // Runs only while burning and alive: flames spawn every 0.125 s and a Fire-type fixed hit
        // lands every 0.5 s until fireTimeLeft goes negative. A fresh burn hits on its first frame
        // because fireDmgInterval starts at zero.
        if (isOnFire && isAlive) {
            fireTimeLeft -= Time.deltaTime;
            if (fireTimeLeft < 0) {
                isOnFire = false;
            } else {
                fireDmgInterval -= Time.deltaTime;
                fireEffectInterval -= Time.deltaTime;
                if (fireEffectInterval < 0) {
                    fireEffectInterval = 0.125f;
                    ShowFlameBurningThisBody();
                }
                if (fireDmgInterval < 0) {
                    fireDmgInterval = 0.5f;
                    ApplyFixedDamage(fireDamage, transform.position, fireDamageOwner, DamageType.Fire);
                }
            }
        }
    }

    internal virtual void ShowFlameBurningThisBody() {
        PoolManager.CreateElementalAt(GetCenterPos() + Utils.RandomVec3(0.25f), PoolManager.ElementType.flame);
    }

    internal void ReceiveFireDamage(float fixedDamage, Vector3 position, Actor owner) {
        fireDamageOwner = owner;
        // Half the hit, rounded up, becomes per-tick damage, and half the hit becomes seconds of
        // burning: 9 gives 5 every 0.5 s for 4.5 s. A new ignition replaces the previous values
        // instead of adding to them.
        fireDamage = Mathf.Ceil(fixedDamage * 0.5f);
        fireDamage = Mathf.Clamp(fireDamage,1,fireDamage);
        fireTimeLeft = fixedDamage * 0.5f;
        isOnFire = true;
    }

	public enum DamageType { Standard, Fire, Explosion, Energy};

    internal virtual void GetBulletFiredJustBecause(Bullet btest) {
        // Assumes a Controller component is present.
        controller.GetBulletFiredJustBecause(btest);
    }

	public virtual void AddDirectionForce(Vector3 valueToAdd) {
		// Unpushable actors ignore this. The vertical part is quartered so pushes stay mostly
		// horizontal.
		if (!pushable) return;
        valueToAdd.y *= (0.25f);
        directionForce += valueToAdd;
	}

    public void AddExplosionDirection(Vector3 valueToAdd) {
        // When staggerAbble, an explosion staggers the actor for 1.125 s. Force is added even to
        // unpushable actors, keeping 7.5% of the lift.
        if (staggerAbble) {
            onStaggerState = true;
            staggerTime = 1.125f;
            staggerChance = 0;
        }
        valueToAdd.y *= (0.075f);
        directionForce += valueToAdd;
    }

    internal Collider[] GetColliders() {
		// Collider lookup runs once and is cached, so colliders added later are not included.
		if (!collidersCollected) {
			collidersToBulletsToIgnore = GetComponents<Collider>();
			collidersCollected = true;
		}
		return collidersToBulletsToIgnore;
	}

	internal string GetID() {
		// Strips the clone suffix and keeps the first word: "Crate Big (Clone)" becomes "Crate". A
		// marker at index 0 is not stripped, because the tests require a position above zero.
		string cName = this.name;
		if (cName.IndexOf(" (Clone)") > 0) {
			cName = this.name.Substring(0, cName.IndexOf(" (Clone)"));
		} else if (cName.IndexOf("(Clone)") > 0) {
			cName = this.name.Substring(0, cName.IndexOf("(Clone)"));
		}
		int sperator = cName.IndexOf(" ");
		if (sperator > 0) {
			cName = cName.Substring(0, sperator);
		}
		return cName;
	}

	public virtual float ApplyDamage(float damage, Vector3 contactPoint, Actor attacker, DamageType damageType = DamageType.Standard, float pushforceratio = 1, bool isArmorPiercing = false) {
		// Dead actors get the raw damage back with none of the side effects.
		if (!isAlive) return damage;
		// Any hit by the main player marks the actor, which later decides the money drop and kill
		// credit.
		if (attacker!=null && attacker.isMainPlayer) {
			touchedByPlayer = true;
		}
        if (damageType == DamageType.Standard) {
            if (damageResistanceStandard != 0) {
                var remain = 1 - (damageResistanceStandard / 100f);
                damage *= remain;
            }
        } else if (damageType == DamageType.Fire) {
            if (damageResistanceFire != 0) {
                var remain = 1 - (damageResistanceFire / 100f);
                damage *= remain;
            }
        } else if (damageType == DamageType.Explosion) {
            if (damageResistanceExplosion != 0) {
                var remain = 1 - (damageResistanceExplosion / 100f);
                damage *= remain;
            }
        } else if (damageType == DamageType.Energy) {
            if (damageResistanceEnergy != 0) {
                var remain = 1 - (damageResistanceEnergy / 100f);
                damage *= remain;
            }
        }
        // Push scales with post-resistance damage/8, damagePushRatio and the caller's ratio, with
        // lift cut to 1/8. It is added directly, so pushable is not consulted here.
        var pushForce = (this.transform.position - contactPoint).normalized * (damage * 0.125f)* damagePushRatio * pushforceratio * 1;// 0.125 -> 1/8
        pushForce.y *= (0.125f);
        directionForce += pushForce;
		lastAttacker = attacker;
		// The health overload handles armor, rounding and death. Its return is the damage actually
		// taken, and that value is displayed and returned.
		float appliedValue = ApplyDamage(damage,isArmorPiercing);
        MainCore.DisplayDamageNumber(appliedValue, contactPoint);
        // Reached once per death, since the early return blocks hits on dead actors. The save
        // counter KILLED_<id> goes up by one, and money and kill credit go out only if the player
        // had touched this actor.
        if (!isAlive) {
            string labelKey = "KILLED_" + this.GetID();
            if (touchedByPlayer) {
                touchedByPlayer = true;
                FiDaPuti.DropMoney(moneyToDrop, GetCenterPos());
                MainPlayer.instance.ResponsibleForEnemyDeath(this);
                if (KilledByPlayer != null) {
                    KilledByPlayer();
                }
            }
            int slaynum = CurrentSaveData.GetInt(labelKey);
            CurrentSaveData.AddInt(labelKey, slaynum + 1);
        }
        if (isMainPlayer) {
			RegisterDamageOnPlayer(appliedValue,contactPoint,attacker);
		}
		if (controller) {
			controller.RegisterDamage(damage, contactPoint, attacker);
		}
		return appliedValue;
	}

	internal virtual void SetPrecisionRatioBasedOnTargetDistance(float targetDistance) {
	}

	internal virtual void RegisterDamageOnPlayer(float dmg, Vector3 contactPoint, Actor attacker) {
	}

	public virtual void ResetMomentum() {
		// Clears input, push and physics velocity together so no motion carries over.
		directionDesired = new Vector3();
		directionForce = Vector3.zero;
		rigid.velocity = Vector3.zero;
		storedInput = Vector3.zero;
		if (controller) {
			controller.ResetMovement();
		}
	}

	public virtual float ApplyDamage(float damage, bool isArmorPiercing = false) {
        // Hits under 1 are discarded and report 0.
        if (damage < 1) return 0;
        float calculatedArmor = armor;
        // For the main player, armor is multiplied by 1.75 and then by the saved Difficulty: 1.5
        // at 0, unchanged at 1, 0.75 at 2 and 10 at 3.
        if (isMainPlayer) {
            calculatedArmor = armor * 1.75f;
            int difficulty = CurrentSaveData.GetInt("Difficulty");
            if (difficulty == 0) {
                calculatedArmor *= 1.5f;
            } else if (difficulty == 1) {
                calculatedArmor = calculatedArmor;
            } else if (difficulty == 2) {
                calculatedArmor *= 0.75f;
            } else if (difficulty == 3) {
                calculatedArmor *= 10;
            }

        }
        // Armor piercing leaves 7.5% of the armor.
        if (isArmorPiercing) {
			calculatedArmor *= 0.075f;
        }
		if (calculatedArmor > 0) {
			// With armor, the kept share is (damage*0.15/armor)^0.365, capped at 0.99, then
			// rounded up. Damage 20 against armor 10 gives 0.3^0.365 ≈ 0.64, so 13 is taken;
			// damage 100 hits the cap and takes 99.
			var redandancy = Mathf.Pow(damage * 0.15f / calculatedArmor, 0.365f); // weird, but it works
			damage = Mathf.Ceil(Math.Min(0.99f, redandancy) * damage);
        }
        else {
			damage = Mathf.Ceil(damage);
        }

		if (damage > 0) {
			// Feedback shows only while health is still positive, and health may go below zero.
			// Death plays the die sound; survival rolls for stagger and plays the hurt sound.
			if (health > 0) {
				ShowDamage(damage);
            }
            health -= damage;
			if (health <= 0) {
				Die();
                SoundBox sbx =GetSoundBox();
                if (sbx) {
                    sbx.PlayDie();
                }
			}
			else {
				TestStagger(damage);
                SoundBox sbx = GetSoundBox();
				if (sbx) {
					sbx.PlayHurt();
				}
			}
		}
        return damage;
	}

	internal virtual void SetCrouching(bool isCrouching) {
	}

    internal virtual bool IsMelee() {
		return false;
	}


	public SoundBox GetSoundBox() {
		// The lookup runs once, first on this object and then on its children. A missing SoundBox
		// is cached as null as well.
		if (!soundBoxLookedUp) {
			soundBox = this.GetComponent<SoundBox>();
			soundBoxLookedUp = true;
            if (!soundBox) {
                soundBox = this.GetComponentInChildren<SoundBox>();
            }
		}
		return soundBox;
	}

	internal virtual bool IsGrounded() {
        // Casts 0.44 down from 0.15 above the pivot, so ground up to 0.29 below the pivot counts
        // as grounded.
        float distance = 0.44f;
        Vector3 dir = new Vector3(0f, -1f);
        RaycastHit hit;
        bool hitSomething = Physics.Raycast(this.transform.position + Vector3.up * 0.15f, dir, out hit, distance, LayerData.LayersToIgnoreGeneral());
        return hitSomething;
	}

	public virtual void UpdateStagger(){
		// Counts down staggerTime and leaves the stagger state once it drops below zero.
		if (onStaggerState) {
			staggerTime -= Time.deltaTime;
			if (staggerTime < 0) {
				onStaggerState = false;
                return;
			}
		}
        else
        {
            staggerChance -= Time.deltaTime;
        }
    }

	private void TestStagger(float damage) {
		if (!staggerAbble) {
			return;
        }
		// Damage pools until it exceeds a roll of 0 to 49 scaled by staggerRatio; a success
		// staggers for 0.125 s and clears the pool. With ratio 1 and an empty pool, a 30-damage
		// hit staggers when the roll is 29 or less.
		staggerChance += damage;
		float chance = UnityEngine.Random.Range(0, 50);
        if (staggerChance > chance * staggerRatio) {
			onStaggerState = true;
			staggerTime = 0.125f;
			staggerChance = 0;

		}
	}

    public void AddExtraStagger(float extraStagger) {
        if (!staggerAbble) {
            return;
        }
        // Forces a stagger of 0.125 s plus the extra, with no roll.
        onStaggerState = true;
        staggerTime = 0.125f + extraStagger;
        staggerChance = 0;
    }

    internal bool OnStaggerState() {
		return onStaggerState;
	}

	public virtual void SetAim(bool aimState) {}

	public bool IsAlive() {
		return isAlive;
	}

	public virtual void ShowDamage(float damage) {
        // OnDamage fires regardless, but the red flash shows only on living actors.
        if (OnDamage!=null) OnDamage();
        if (meshColorHelper && isAlive) {
            meshColorHelper.SetColor(Color.red, 1);
        }
	}

	public virtual void Die() {
		// Guarded so it runs once. isAlive is cleared last, so OnKilledEvent and OnDeath handlers
		// still see a living actor; disposable actors are destroyed after 10 s.
		if (!isAlive) return;
        SetCollidersAsDeadbody();
		if (OnKilledEvent != null) {
            OnKilledEvent();
        }
        if (OnDeath != null) {
            OnDeath();
        }
        onStaggerState = false;
        if (isDisposable) {
            Destroy(this.gameObject, 10);
        }
        isAlive = false;
	}

    public virtual void SetCollidersAsDeadbody()
    {
        this.gameObject.layer = LayerData.instance.deadbodyLayer;
    }
}
