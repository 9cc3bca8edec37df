/*
 * Drives a humanoid actor on top of ActorHandy. It records each hit so that death can throw the
 * ragdoll the right way. It turns look input into body yaw and aim-handle pitch. It swaps animator
 * clip sets to match the equipped weapon. Most physical and IK work is handed to IK_BipedHelper,
 * so ikBipedHelper must be assigned before AwakeZL runs. Hit data builds up over a frame and is
 * cleared in LateUpdateZL, so Die only sees damage dealt since the previous late update.
 */
using System.Collections.Generic;
using UnityEngine;
using RootMotion.FinalIK;
using UnityEngine.UI;
using UnityEngine.AI;

public class Actor_Walker : ActorHandy {
	public Animator animator;
	public Transform aimTransform;
	public Transform aimTarget;
	public IK_BipedHelper ikBipedHelper;
	public WalkType walkType = WalkType.Standard;
	/// <summary>
	/// Hit data kept for Die: the horizontal direction from the contact point to the body centre,
	/// the last contact point, damage summed since the last LateUpdateZL, and the last damage type.
	/// </summary>
	private Vector3 lastHitDir;
	private Vector3 lastHitPoint;
	private float lastHitStrength;
	private Actor.DamageType lastDamageType;
	public GameObject weaponToDrop;
	/// <summary>
	/// Accumulated look angles in degrees: x is yaw applied to the whole body, and y is pitch
	/// applied to aimHandle and kept within -80..80.
	/// </summary>
	private Vector2 mouseLook;
	public Transform aimHandle;
	public enum WalkType {
		Standard,
		Zombie,
		Sassy,
		Bossy,
		Alien
	}

	public override void ClearAllEquipment() {
		base.ClearAllEquipment();
		ammo.Clear();
		UpdateAnimatorOverride(null);
	}
    public override float ApplyDamage(float damage, Vector3 contactPoint, Actor attacker, DamageType damageType = DamageType.Standard, float pushforceratio = 1, bool isArmorPiercing = false) {
		// The direction is flattened to the ground plane and not normalised, so its length is the
		// horizontal distance from contact to centre, and that length scales the death impulse.
		lastHitDir = GetCenterPos() - contactPoint;
		lastHitDir.y = 0;
		lastHitPoint = contactPoint;
		// Summed rather than replaced: two 20-damage hits in one frame leave lastHitStrength at 40
		// until LateUpdateZL clears it.
		lastHitStrength += damage;
		lastDamageType = damageType;
		if (!isMainPlayer) {
			// Head hits on actors other than the main player take 1.5x damage before the base
			// class applies it, e.g. 20 becomes 30.
			if (ikBipedHelper.IsHeadHit(contactPoint)) {
				damage *= 1.5f;
			}
		}
		return base.ApplyDamage(damage, contactPoint, attacker, damageType, pushforceratio, isArmorPiercing);
    }
	public override float ApplyDamage(float damage, bool isArmorPiercing = false) {
		// This overload has no contact point, so it records no hit data and only plays a flesh
		// sound at the actor's position.
		PoolManager.PlayFleshContactSoundAt(transform.position);
		return base.ApplyDamage(damage, isArmorPiercing);
	}
	internal override void GetAmmo(Element ammoType, int bonusAmmo, bool skipWarning = false) {
		// Adds to an existing count, or creates the entry on the first grant of that ammo type.
		if (ammo.ContainsKey(ammoType)) {
			ammo[ammoType] += bonusAmmo;
		} else {
			ammo.Add(ammoType, bonusAmmo);
		}
	}

	#region initialisation and running

	/// <summary>
	/// Yaw history for RotXSmooth's moving average; it holds at most nine samples.
	/// </summary>
	private List<float> rotArrayX = new List<float>();
	private List<float> rotArrayY = new List<float>();
	private float rotAverageX = 0.0f;
	private float rotAverageY = 0.0f;

	public float minimumX = -360F;
	public float maximumX = 360F;
	
	/// <summary>
	/// Local rotation captured in StartZL; RotXSmooth applies its yaw on top of it.
	/// </summary>
	private Quaternion originalRotation;

    public override void AwakeZL() {
        base.AwakeZL();

		ikBipedHelper.InitValues(aimTarget);
    }

    public override void StartZL () {
        base.StartZL();

		// A pickup assigned before start goes through EquipPickup so its clip pack and hand
		// placement apply; otherwise the standard clip pack is installed.
		if (equippedPickup != null) {
			EquipPickup(equippedPickup);
		} else {
			UpdateAnimatorOverride(null);
		}
		StartRotXSmooth();
	}

	public override void UpdateZL () {

		base.UpdateZL ();


		if (!IsAlive()) {
			return;
		}

		if (staggerAbble) {
			ikBipedHelper.UpdateStagger(OnStaggerState());
		}
	}

	#endregion

	#region override

	private AnimationClipOverrides clipOverrides;
	public AniPacker aniPackStandard;
	public AniPacker aniPackMeleeSledgehammer;
	public AniPacker aniPackMeleeMachete;
	public AniPacker aniPackMeleeSpear;
	public AniPacker aniPackRifle;
	public AniPacker aniPackPistol;
	public AniPacker aniPackManpad;
	public AniPacker aniPackMinigun;

	/// <summary>
	/// Pack chosen by UpdateAnimatorOverride; aniMovementPack, when set, supplies the idle pose and
	/// walk clips on top of it.
	/// </summary>
	public AniPacker aniCurrentPack;
	// used for walking at the moment
	public AniPacker aniMovementPack;
	private AnimatorOverrideController animatorOverrideController;

    internal override void EquipArmor(ArmorPiece armorPiece) {
		ikBipedHelper.EquipArmor(armorPiece);
    }

    internal override void ShowFlameBurningThisBody() {
		ikBipedHelper.ShowFlameBurningThisBody();
    }

    #endregion

    #region movement or attack

    public override void AddDirectionForce(Vector3 valueToAdd) {
		base.AddDirectionForce(valueToAdd);

		// Passes the resulting move vector to the ragdoll so a body that is knocked down keeps the
		// push.
		ikBipedHelper.AddRagdollSpeed(GetMoveVector());
    }

    public override void Die() {
		// Guard so a second call on a dead actor does not drop the weapon again or re-launch the
		// ragdoll.
		if (!isAlive) {
			return;
		}

		base.Die();

		if (equippedPickup != null) {

			GameObject go;
			
			// With a weaponToDrop prefab, a fresh copy is spawned one unit above the body and the
			// held pickup is destroyed; without one, the held pickup itself is detached and
			// unequipped.
			if (weaponToDrop) {
                go = Instantiate(weaponToDrop);
                go.transform.position = transform.position + Vector3.up;
                go.transform.rotation = transform.rotation;
                go.transform.parent = transform.parent;
                Destroy(equippedPickup.gameObject);
            }
			else {
                ikBipedHelper.UnequipPickup();
                equippedPickup.Unequip();
                equippedPickup = null;
            }
		}

        if (isOnFire) {
            ikBipedHelper.ShowFireDeath();
        }

        // Explosions throw the body up and away with (dir + up) * strength * 0.045, so dir (2,0,0)
        // and 100 damage give (9,4.5,0). Otherwise a coin flip with recorded damage pushes at the
        // hit point with dir * strength * 0.125. Failing both, the body keeps its movement.
        if (lastDamageType == DamageType.Explosion) {
			ikBipedHelper.EnableRagdoll(true, (lastHitDir + Vector3.up) * lastHitStrength * 0.045f);
		} else if (zl.Utils.headOrTails() && lastHitStrength > 0) {
			ikBipedHelper.EnableRagdoll(true, lastHitDir * lastHitStrength * 0.125f, lastHitPoint);
		} else {
			ikBipedHelper.EnableRagdoll(true, GetMoveVector());
		}

		// Done after the ragdoll is enabled, so the actor's own collider stops taking contacts.
		GetComponent<Collider>().enabled = false;
    }

	#endregion

	public override void SetActorByControl (float xInput, float yInput) {
		base.SetActorByControl(xInput, yInput);
		ikBipedHelper.SetMovementDelta(xInput, yInput);
	}

    // Used to lazy fix triangulation of aiming and placement of arm, maybe build a function that ensures they look at each other, better method than this.
    public void ResentMouseLook() {
		// Zeroes both look angles; the next UpdateRotation then faces the body to world yaw 0 and
		// levels the aim handle.
		mouseLook = new Vector2();
	}

    internal override void SetPositionAndRotationByRef(Transform refTransform) {
        base.SetPositionAndRotationByRef(refTransform);
		ResetMomentum();
		Vector3 rotEuler = refTransform.rotation.eulerAngles;
        // Only yaw is copied from the reference; pitch keeps its previous value.
        mouseLook.x = rotEuler.y;
		SetPosition(refTransform.position);
    }

	#region aiming and input

	public override void SetActorLook (float xDelta, float yDelta) {

		// Look input is dropped while a stage is loading so the accumulated angles do not change.
		if (StageMotherSystem.isLoading) {
			return;
		}

		base.SetActorLook(xDelta, yDelta);

		Vector2 mouseDelta = new Vector2(xDelta, yDelta);
		ikBipedHelper.SetAimMovementDelta(xDelta, yDelta);
		// Input is halved before it is accumulated, e.g. a delta of (10,4) turns 5 degrees and
		// pitches 2. Pitch is clamped to ±80 so the aim cannot flip over.
		mouseLook += (mouseDelta * 0.5f); 
		mouseLook.y = Mathf.Clamp(mouseLook.y, -80, 80);
		UpdateRotation();
	}

	public override void LateUpdateZL () {
		base.LateUpdateZL ();

		// Cleared every late update so Die only sees damage dealt since the previous LateUpdateZL.
		lastHitStrength = 0;
	}

	// Used to lazy fix triangulation of aiming and placement of arm, maybe build a function that ensures they look at each other, better method than this.
	public void ApplyCurrentRotation () {
		Vector3 rotEuler = transform.rotation.eulerAngles;
		mouseLook.x = rotEuler.y;
	}

	public void UpdateRotation() {
		// Pitch is negated about the handle's local X axis so a positive mouseLook.y tilts the aim
		// up; yaw replaces the body rotation outright, dropping any tilt.
		aimHandle.transform.localRotation = Quaternion.AngleAxis(-mouseLook.y, Vector3.right);
		transform.rotation = Quaternion.Euler(0, mouseLook.x, 0);
	} 

	private void RotXSmooth() {
		rotAverageX = 0f;
		// Each sample is the accumulated yaw itself, so the result is an average of recent
		// absolute angles.
		float yaw = mouseLook.x;

		rotArrayX.Add(yaw);

		// Adding and then trimming at ten keeps nine samples: the tenth add brings the count to 10
		// and the oldest is dropped.
		if (rotArrayX.Count >= 10) {
			rotArrayX.RemoveAt(0);
		}
		for(int i = 0; i < rotArrayX.Count; i++) {
			rotAverageX += rotArrayX[i];
		}
		rotAverageX /= rotArrayX.Count;

		rotAverageX = ClampAngle(rotAverageX, minimumX, maximumX);

		Quaternion xQuaternion = Quaternion.AngleAxis(rotAverageX, Vector3.up);
		// Applied relative to the rotation captured by StartRotXSmooth, so StartZL must have run
		// first.
		transform.localRotation = originalRotation * xQuaternion;
	}

	private void StartRotXSmooth() {
		originalRotation = transform.localRotation;
	}

	public static float ClampAngle(float angle, float min, float max) {
		// The C# remainder keeps the sign, so the angle ends strictly between -360 and 360 before
		// clamping: 725 gives 5 and -370 gives -10.
		angle = angle % 360;
		if ((angle >= -360F) && (angle <= 360F)) {
			if (angle < -360F) {
				angle += 360F;
			}
			if (angle > 360F) {
				angle -= 360F;
			}
		}
		return Mathf.Clamp(angle, min, max);
	}

	public override void GetCommandFire(int trigger, bool pressed) {

		// While an equip is in progress the fire command is forced to released, so a weapon cannot
		// fire in the middle of a swap.
		if (equipTimer > 0) {
			pressed = false;
		}
		if (equippedPickup != null) {
			equippedPickup.SetAimRatio(aimRatio);
            equippedPickup.GetCommandFire(trigger, pressed);

            // For the main player, pressing the primary fire with a weapon that cannot be used
            // switches weapons automatically.
            if (isMainPlayer && pressed && trigger == 0) {
                // out of ammo and still shoot
                if (equippedPickup != null && equippedPickup.UnableToBeUsed(this)) {
                    WeaponAutoSwitch();
                }
            }
        }
    }
	public override bool IsActiveAttacking() {

        if (equippedPickup != null) {
			return equippedPickup.IsActiveAttacking();
		}

        return false;
	}

	#endregion

	#region Equipment

	public override void EquipPickup(PickupBase pk) {

		base.EquipPickup(pk);
		// Clips are swapped before setEquip fires, so the trigger plays the new pack's Equip clip.
		UpdateAnimatorOverride(pk);

		if (pk != null) {
			if (pk.pickupCategory == PickupBase.PickupCategory.Rifle) {
				ikBipedHelper.EquipItemToRightHand(pk);
			} else {
				ikBipedHelper.EquipItemToRightHand(pk);
			}
            pk.GotEquipped(this);
		}

		SetTrigger("setEquip");

		if (pk != null) {
            // Rifles report their own ammo type; any other pickup records Element.health as the
            // ammo in use.
            PickupRifle rifleCast = pk.GetComponent<PickupRifle>();
            if (!rifleCast) {
                currentAmmoInUse = Element.health;
            } else {
                currentAmmoInUse = rifleCast.ammoType;
            }
        } else {
            // A null pickup means unequip: the hand is cleared, the item dropped and the standard
            // pack restored.
            ikBipedHelper.UnequipPickup();
            DropItem();
			UpdateAnimatorOverride(null);
		}
	}

	public override void AimToPosition (Vector3 position) {
		// Order matters: the helper's centre target is set first, then the base aim, then the IK
		// aim at the same point.
		ikBipedHelper.GetCenterTargetPointForOverride(position);
		base.AimToPosition(position);
		ikBipedHelper.AimToPosition(position);
	}
	public override void ShowDamage(float damage) {
		base.ShowDamage(damage);
	}

	public override void SetTrigger(string trigger) {
		animator.SetTrigger(trigger);
	}

	public void SetAnimatorBool(string parameter, bool value) {
		animator.SetBool(parameter, value);
	}
	#endregion

	public override void SetSpecialCommand1() {
		ikBipedHelper.SetFire();
	}

	#region animator overrides

    private void UpdateAnimatorOverride(PickupBase pk) {
        // Created once and installed on the animator; later calls reuse it and only swap clips.
        if (animatorOverrideController == null) {
			animatorOverrideController = new AnimatorOverrideController(animator.runtimeAnimatorController);
			animator.runtimeAnimatorController = animatorOverrideController;

			if (aniMovementPack != null) {
                // Leaves room for four extra entries when a movement pack adds the idle pose and
                // three walk clips.
                clipOverrides = new AnimationClipOverrides(animatorOverrideController.overridesCount + 4);
            } else {
                clipOverrides = new AnimationClipOverrides(animatorOverrideController.overridesCount);
            }
			animatorOverrideController.GetOverrides(clipOverrides);
		}

		if (pk == null) {
			aniCurrentPack = aniPackStandard;
			ApplyOverride(animatorOverrideController, clipOverrides, aniCurrentPack);
			return;
        }

		// Maps pickup category to clip pack: Scythe uses the sledgehammer pack, and any unlisted
		// category falls back to the standard pack.
		if (pk.pickupCategory == PickupBase.PickupCategory.SwordMachete) {
			aniCurrentPack = aniPackMeleeMachete;
		} else if (pk.pickupCategory == PickupBase.PickupCategory.Scythe) {
			aniCurrentPack = aniPackMeleeSledgehammer;
		} else if (pk.pickupCategory == PickupBase.PickupCategory.Thrust) {
			aniCurrentPack = aniPackMeleeSpear;
		} else if (pk.pickupCategory == PickupBase.PickupCategory.Rifle) {
			aniCurrentPack = aniPackRifle;
		} else if (pk.pickupCategory == PickupBase.PickupCategory.Pistol) {
			aniCurrentPack = aniPackPistol;
		} else if (pk.pickupCategory == PickupBase.PickupCategory.RocketLauncher) {
			aniCurrentPack = aniPackManpad;
		} else if (pk.pickupCategory == PickupBase.PickupCategory.Minigun) {
			aniCurrentPack = aniPackMinigun;
		} else {
			aniCurrentPack = aniPackStandard;
		}
		ApplyOverride(animatorOverrideController, clipOverrides, aniCurrentPack);
	}

    internal void ApplyOverride(AnimatorOverrideController aoc, AnimationClipOverrides acover, AniPacker aniPack) {
		// String keys must match entries filled by GetOverrides.
		acover["Equip"] = aniPack.equip;
		acover["Iddle"] = aniPack.iddle;
		acover["Attack1"] = aniPack.attack1;
		acover["Attack2"] = aniPack.attack2;
		acover["Extra1"] = aniPack.extra1;
		acover["Extra2"] = aniPack.extra2;

		// Walk clips come from the movement pack's extra slots rather than the weapon pack, so
		// they stay the same across weapon changes.
		if (aniMovementPack != null) {
			acover["pose_iddle"] = aniMovementPack.extra1;
			acover["walk_stand_forward"] = aniMovementPack.extra2;
			acover["walk_stand_backwards"] = aniMovementPack.extra3;
			acover["walk_stand_strafe"] = aniMovementPack.extra4;
		}

		aoc.ApplyOverrides(acover);
	}
    #endregion
}

/// <summary>
/// Serializable clip set that can be edited in the inspector; its ApplyOverride writes only the
/// Equip, Iddle and two Attack slots, leaving the extra and fallback clips untouched.
/// </summary>
[System.Serializable]
public class AnimationOverridePackage {
	public AnimationClip equip;

	public AnimationClip iddle;

	public AnimationClip attack1;
	public AnimationClip attack2;

	public AnimationClip extra1;
	public AnimationClip extra2;
	public AnimationClip extra3;
	public AnimationClip extra4;
	public AnimationClip extra5;

	public AnimationClip fallback;

	internal void ApplyOverride(AnimatorOverrideController aoc, AnimationClipOverrides acover) {
		acover["Equip"] = equip;
		acover["Iddle"] = iddle;
		acover["Attack1"] = attack1;
		acover["Attack2"] = attack2;
        aoc.ApplyOverrides(acover);
	}

    private void TestOverrides(AnimationClipOverrides clipOverrides) {
        Debug.Log(clipOverrides["Equip"].name + "---" + clipOverrides["Iddle"].name + "---" + clipOverrides["Attack1"].name);
    }
}
