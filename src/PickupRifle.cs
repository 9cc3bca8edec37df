/*
 * Firearm built on PickupBase. GetCommandFire sets trigger flags. UpdateZL counts down the muzzle
 * light and target freshness, then calls UpdateWeapon, which calls FireNow once currentCadence has
 * run out; a semi-automatic weapon also needs dogIsReady, which is set again only after trigger 1
 * is released. FireNow charges ammo, picks an aim direction and spawns numPellets bullets with
 * random spread through CreateBulletAt. It then plays sound and particles, moves to the next
 * muzzle and triggers animations. Equipping grants ammo and informs every FirearmComponent; an
 * owner that does not use ammo drops ammo pickups on unequip.
 */
using UnityEngine;
using UnityEngine.AI;
using zl;

public class PickupRifle : PickupBase {
	public Element ammoType;
	internal Collider[] cols;
	public Transform cartridgeSpawnPos;
	public Light fireLight;
	public FirearmComponent[] firearmComponent;
	public int bonusAmmo = 30;
	public float bulletDamage = 5f;
	public float shakeRatio = 1f;
	public float ikRecoilRatio = 1f;
	/// <summary>
	/// Bullets per shot. bulletDamage is split among them and rounded up, so 5 damage over 3
	/// pellets gives 2 each.
	/// </summary>
	public int numPellets = 1;
	public float wideR = 0.35f;
	private Vector3 lastTargetPos = Vector3.zero;
	public bool trigger1IsOn;
	public bool trigger2IsOn;

	internal bool dogIsReady;
	internal float currentCadence;
	public float weaponCadence = 0.5f;

	public float bulletsPerAmmo = 1f;
	/// <summary>
	/// Free shots left from the last ammo unit when bulletsPerAmmo is above 1. It starts at -1, so
	/// the first shot spends ammo.
	/// </summary>
	private int currentBulletPerAmmo = -1;

	public GameObject bullet;
	public bool isAutomatic;

    public ParticleSystem particleSys;

    public Transform[] muzzleTransform;
	private int muzzleIndex = 0;

	private float lightBaseIntensity = 1f;
	public AudioSource audioSource;
	/// <summary>
	/// x and y are rounded to the minimum and maximum counts passed to DropAmmo on Unequip.
	/// </summary>
	public Vector2 ammoDropChance = new Vector2(1f, 3f);

	/// <summary>
	/// Returns 0 when there is no owner and 99 when the owner does not use ammo. Otherwise it casts
	/// the owner to Actor_Walker, keeps the result in aw, and asks it for the ammo count.
	/// </summary>
	internal int GetCurrentAmmo()
	{
		if (!owner) {
			return 0;
		}
		if (owner.usesAmmo) {
			if (!aw) {
				aw = owner as Actor_Walker;
			}
			return aw.HasAmmo(ammoType);
		} else {
			return 99;
		}
	}
	internal override int GetMoneyToDrop()
	{
		return Mathf.RoundToInt( bulletDamage * 0.1f );
	}
	public override void GotEquipped(ActorHandy owner)
	{
		base.GotEquipped(owner);

        if (animator) {
            animator.SetTrigger("SetIddle");
		}
        Actor_Walker a0 = owner as Actor_Walker;
        if (a0)
        {

            // The owner's IK recoil strength is taken from this weapon.
            a0.ikBipedHelper.weaponShootBackRatio = ikRecoilRatio;
        }

        // In hub mode the main player's ammo is reset and the full bonus is granted. Any other
        // ammo-using owner has bonusAmmo zeroed before GetAmmo, so that call grants nothing, and
        // later equips grant nothing either.
        if ( owner.usesAmmo &&  bonusAmmo > 0) {
			if (owner.isMainPlayer && MainPlayer.IsOnHubMode()) {
				owner.ResetAmmo ();
			}
			else {
				bonusAmmo = 0;
			}
			owner.GetAmmo(ammoType, bonusAmmo);
		}
        if ( firearmComponent.Length != 0)
        {
            foreach (var c in firearmComponent)
            {
                c.GotEquipped(owner, cols);
            }
        }
	}
    public override void AwakeZL()
    {
        base.AwakeZL();
        // Rifles aim at a point by default.
        onPointAimMode = true;
		if ( particleSys) {
			particleSys.Stop();
		}
	}

    /// <summary>
    /// Also keeps the point in lastTargetPos for FireNow's non-player aim, then passes it to each
    /// component.
    /// </summary>
    public override void SetTargetOverride(Vector3 targetPos)
    {
        lastTargetPos = targetPos;
        targetFramesLifetime = 3;
        foreach (var c in firearmComponent)
        {
            c.SetTargetOverride(targetPos);
        }
    }
    public override void UpdateZL()
	{
        
        if (fireLightTime > 0f)
        {
            fireLightTime -= Time.deltaTime;
            if (fireLightTime <= 0f) {
				fireLight.gameObject.SetActive(false);
			}
        }
        // Lowered each frame, so an override from SetTargetOverride expires after three updates.
        targetFramesLifetime--;
		base.UpdateZL();
		IsEquipped();
		UpdateWeapon();

		// A semi-automatic weapon is ready to fire again only once trigger 1 is released.
		if (!isAutomatic) {
			if (!trigger1IsOn) {
				dogIsReady = true;
			}
		}
	}

    /// <summary>
    /// currentCadence keeps falling while idle, so the first shot after a pause fires at once.
    /// FireNow resets it to weaponCadence, which gives one shot per 0.5 seconds by default.
    /// muzzleTransform needs at least one entry.
    /// </summary>
    public virtual void UpdateWeapon()
	{
        foreach (var c in firearmComponent)
        {
            c.UpdateWeapon();
        }
		Debug.DrawLine (muzzleTransform[0].position, muzzleTransform[0].position + muzzleTransform[0].forward * 1f, Color.red);

		currentCadence -= Time.deltaTime;
        if (currentCadence <= 0f)
        {
            if (trigger1IsOn)
            {
                if (isAutomatic)
                {
					dogIsReady = false;
					FireNow();
                }
                else
                {
                    if (dogIsReady)
                    {
						dogIsReady = false;
                        FireNow();
                    }
                }
            }
           
        }
	}

    public float RandomRange(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    public override bool UnableToBeUsed(ActorHandy aw)
    {
		return aw.HasAmmo(ammoType) <= 0;
    }

    public virtual void FireNow()
    {
        FireNow(true);
    }

    /// <summary>
    /// The visible bullet starts at the muzzle, but its real path uses the camera's position and
    /// direction.
    /// </summary>
    internal virtual void CreateBulletAsMainPlayer(Vector3 bulletSpawnPos, Vector3 euler, Vector3 trueSpawnPos, Vector3 trueDir)
    {
        CreateBulletAt(bulletSpawnPos, euler).SetTruePhysics(trueSpawnPos, trueDir);
    }

    public virtual void FireNow(bool useAmmo = true)
    {
        if (owner && owner.usesAmmo && useAmmo)
        {
            
			bool canShoot = true;
			// With bulletsPerAmmo 3, one ammo unit is spent and currentBulletPerAmmo becomes 2, so
			// the next two shots are free.
			if (bulletsPerAmmo > 1f) {
				if (currentBulletPerAmmo > 0) {
					currentBulletPerAmmo--;
				} else {
					aw = owner as Actor_Walker;
					canShoot = aw.UseAmmo(ammoType, 1);
					if (canShoot) currentBulletPerAmmo = Mathf.RoundToInt (bulletsPerAmmo) - 1;
				}
			} else {
				aw = owner as Actor_Walker;
				int rest = 1;
				// A value of exactly 0.5 costs 2 ammo per shot; any other value up to 1 costs 1.
				if (bulletsPerAmmo == 0.5f) {
					rest = 2;
				}
                canShoot = aw.UseAmmo(ammoType, rest);
               
            }
			// Without enough ammo the shot stops before cadence, effects or bullets.
			if (!canShoot) {
				return;
			}
            GameCamera.instance.ShakeByFiringWeapon(bulletDamage, shakeRatio);
        } else if (!useAmmo && owner && owner.isMainPlayer)
        {
            GameCamera.instance.ShakeByFiringWeapon(bulletDamage, shakeRatio);
        }
        if (owner)
        {
            owner.SetTrigger("setAttack1");
            owner.SetSpecialCommand1();
		}
        currentCadence = weaponCadence;
        Vector3 tipEuler = new Vector3();
        Vector3 tipPosition = muzzleTransform[muzzleIndex].transform.position;

        bool differenceCancel = false;
        // The main player aims from the muzzle at the camera's target. Other owners use
        // lastTargetPos only while it is fresh and within 60 degrees of forward (dot above 0.5). A
        // fresh target outside that cone sets differenceCancel, and the shot is re-aimed from the
        // owner's body below. With no fresh target the muzzle's own rotation is used.
        if (owner && owner.isMainPlayer) {
			Vector3 dirTowards = GameCamera.GetTargetPos() - muzzleTransform[muzzleIndex].transform.position;
			rotationOverride = Quaternion.LookRotation(dirTowards);
			tipEuler = rotationOverride.eulerAngles;

		} else {
			if (targetFramesLifetime > 0) {
				Vector3 dirTowardsHelp = lastTargetPos - muzzleTransform[muzzleIndex].transform.position;

                if (Vector3.Dot(dirTowardsHelp.normalized, transform.forward) > 0.5f) {
					rotationOverride = Quaternion.LookRotation(dirTowardsHelp);
					tipEuler = rotationOverride.eulerAngles;
				} else {
					differenceCancel = true;
				}
			} else {
				tipEuler = muzzleTransform[muzzleIndex].transform.eulerAngles;
			}
		}

        bool exactShotGiven = false;
        Vector3 aimEuler = tipEuler;
        for (int i = 0; i < numPellets; i++)
        {
			// Spread widens as aim steadiness drops: precisionDefcit 2.5 with aimRatio 0.5 gives
			// 2.5 + 17.5 = 20.
			float prec = precisionDefcit;
			prec += (1f - aimRatio) * 35f;
			Vector3 v = new Vector3(RandomRange(-prec, prec), RandomRange(-prec, prec), RandomRange(-prec, prec));
            // These rolls change prec after v is drawn, so they affect only the extra spread in
            // the differenceCancel branch. A roll below 0.05 zeroes it, at most once per shot;
            // other rolls below 0.2 reset it to precisionDefcit.
            if (!owner || !owner.isMainPlayer)
            {
                float roll = Utils.Random(0f, 1f);
                if (!exactShotGiven && roll < 0.05f)
                {
                    prec = 0f;
                    exactShotGiven = true;
                }
                else if (roll < 0.2f)
                {
                    prec = precisionDefcit;
                }
            }
            if (owner && owner.isMainPlayer)
            {
                // The main player's offset is a point inside a sphere of radius prec, not three
                // separate axis ranges.
                v = UnityEngine.Random.insideUnitSphere * prec;
            }
            tipEuler = aimEuler + v;
			if (owner && owner.isMainPlayer) {
				Vector3 truePos = GameCamera.instance.transform.position;
				Vector3 trueDir = GameCamera.instance.transform.forward;

				// The same offset bends the camera ray at 1.5% strength: an offset of length 20
				// shifts the direction by 0.3 before it is normalized.
				trueDir += v * 0.015f;

				CreateBulletAsMainPlayer(tipPosition, tipEuler, truePos, trueDir.normalized);
			} else {
                bool muzzleBlocked = false;
                Vector3 muzzleOffset = Vector3.zero;
                // A ray from the owner's centre to the muzzle looks for anything other than the
                // owner's own rigidbody. If something is found, the bullet leaves from the owner
                // rather than past the obstacle.
                if (owner)
                {
                    Vector3 ownerCenter = owner.GetCenterPos();
                    muzzleOffset = muzzleTransform[muzzleIndex].transform.position - ownerCenter;
                    RaycastHit[] rays = Physics.RaycastAll(ownerCenter, muzzleOffset, muzzleOffset.magnitude, LayerData.LayersToIgnoreGeneral());
                    for (int j = 0; j < rays.Length; j++)
                    {

                        if (!muzzleBlocked)
                        {
                            if (rays[j].rigidbody && rays[j].rigidbody == owner.rigid)
                            {
                            }
                            else
                            {
                                muzzleBlocked = true;
                                Debug.Log("inside case with " + rays[j].transform.gameObject.name);
                                differenceCancel = true;
                            }
                        }
                    }
                }

				// A re-aimed shot starts at the owner's position, at the weapon's height, and
				// points at lastTargetPos plus spread.
				if (differenceCancel) {
					tipPosition = owner.transform.position;
                    tipPosition.y = transform.position.y;
					Vector3 difference = lastTargetPos - tipPosition;

					rotationOverride = Quaternion.LookRotation(difference);

					tipEuler = rotationOverride.eulerAngles;
					tipEuler += new Vector3(RandomRange(-prec, prec), RandomRange(-prec, prec), RandomRange(-prec, prec));
					
				} 

				CreateBulletAt(tipPosition, tipEuler);
			}
        }
        if (audioSource)
        {
            audioSource.Play();
        }
        // Each shot is registered with SoundSpaceSim at the weapon's position.
        SoundSpaceSim.RegisterSound(transform.position, 22f);

        if (!owner)
        {
            Debug.Log("why there's no owner on weapon " + name + "?");
        }

		particleSys.gameObject.transform.position = muzzleTransform[muzzleIndex].transform.position;
		particleSys.Play();
        // Muzzles are used in turn; with two muzzles shots go 0, 1, 0.
        muzzleIndex++;
        if (muzzleIndex >= muzzleTransform.Length)
        {
            muzzleIndex = 0;
        }
        
        // When synced, the helper at the new muzzle index is triggered, so aniHelperOnFire needs
        // as many entries as muzzleTransform.
        if (syncAniHelperWithMuzzles)
        {
            aniHelperOnFire[muzzleIndex].TriggerAnimation();
        }
        else
        {
            foreach (var c in aniHelperOnFire)
            {
                c.TriggerAnimation();
            }
        }
		// When an animator is present and ammo remains, the fire animation runs; otherwise a
		// cartridge is spawned directly.
		if (animator && aw && aw.HasAmmo(ammoType) > 0) {
			animator.SetTrigger ("SetFire");
		} else {
			if ( cartridgeSpawnPos) {
				CreateCartridge ();
			}
		}
	}

	/// <summary>
	/// Flashes the muzzle light for 0.07 seconds, shortened to 0.0575 when weaponCadence is below
	/// 0.06. The light's base intensity is read once and then scaled by weaponEffectsRatio on every
	/// shot.
	/// </summary>
	public virtual Bullet CreateBulletAt(Vector3 bulletSpawnPos, Vector3 euler)
    {
		if ( fireLight ) {
			if (!lightInitiated) {
				lightInitiated = true;
				lightBaseIntensity = fireLight.intensity;
			}
            fireLight.intensity = lightBaseIntensity * MainCore.instance.weaponEffectsRatio;
            fireLight.gameObject.SetActive (true);
			fireLightTime = 0.07f;
			if (fireLightTime - 0.01f > weaponCadence) {
				fireLightTime -= 0.0125f;
			}
		}
        // The bullet stays inactive until its owner, damage and ignored colliders are set.
        GameObject inst = Instantiate(bullet, bulletSpawnPos, Quaternion.Euler(euler));
        inst.SetActive(false);
        Bullet b = inst.GetComponent<Bullet>();
        b.SetExtraArmorPiercing(hasArmorPiercing);
        b.SetOwner(owner);
        // cols is refreshed from the owner so the bullet ignores the shooter; without an owner,
        // the last stored cols is used.
        if (owner) cols = owner.GetColliders();
        b.IgnoreCollisionsFrom(cols, this);
        b.SetDamage(Mathf.Ceil(bulletDamage / numPellets));
        // Bullets from enemies or loose weapons get enemy deficits.
        if (owner == null || !owner.isMainPlayer)
        {
            b.SetEnemyDeficities();
        }
        if (owner)
        {
            inst.transform.parent = owner.transform.parent;
        }

        inst.SetActive(true);
        return b;
    }

    /// <summary>
    /// The main player's weapon sound plays in 2D (spatialBlend 0). Any other owner, and every
    /// unequip, makes it fully 3D.
    /// </summary>
    public override void SetupAudio(ActorHandy owner, bool isEquipping = true)
    {
        if (isEquipping) {
			if (audioSource) {
				if (owner != null && owner.isMainPlayer) {
					audioSource.spatialBlend = 0f;
				} else {
					audioSource.spatialBlend = 1f;
				}
			}
		} else {
			if (audioSource) {
				audioSource.spatialBlend = 1f;
			}
        }
    }
    /// <summary>
    /// Chooses a shell kind from the ammo type; other ammo types spawn nothing. The shell takes the
    /// spawn point's rotation and is pushed forward at 3 with a small random jitter.
    /// </summary>
    public void CreateCartridge()
    {
        GameObject item = null;
        if (ammoType == Element.ammoLittle)
        {
            item = PoolManager.CreateElementalAt(cartridgeSpawnPos.position, PoolManager.ElementType.shell9mm, false);
        }
        else if (ammoType == Element.ammoShells)
        {
            item = PoolManager.CreateElementalAt(cartridgeSpawnPos.position, PoolManager.ElementType.shell12, false);
        }
        else if (ammoType == Element.ammoBig)
        {
            item = PoolManager.CreateElementalAt(cartridgeSpawnPos.position, PoolManager.ElementType.shellHeavy, false);
        }
        else if (ammoType == Element.ammoMedium)
        {
            item = PoolManager.CreateElementalAt(cartridgeSpawnPos.position, PoolManager.ElementType.shellEnergy, false);
        }
        if (item != null)
        {
            item.transform.rotation = cartridgeSpawnPos.rotation;
            DisableAfterTime d = item.GetComponent<DisableAfterTime>();
            Vector3 thrust = cartridgeSpawnPos.forward * 3f + Utils.RandomVec3(0.2f, 0.2f, 0.2f);
            Vector3 rot = new Vector3(0f, 0f, 0f);
            d.GetNewCartridgeProperties(thrust, rot, owner && owner.isMainPlayer);
        }
    }
    public void PlayAudio(AudioClip audioClip)
	{
        SoundManager.PlaySoundAt(audioClip, transform.position);
    }
	
	/// <summary>
	/// Trigger 0 drives this weapon's own firing. Any other index is stored as trigger 2 and passed
	/// to the components, which never receive trigger 0.
	/// </summary>
	public override void GetCommandFire(int trigger, bool pressed)
	{
		if (trigger == 0) {
			trigger1IsOn = pressed;
		} else {
			trigger2IsOn = pressed;
           
            foreach (var f in firearmComponent)
            {
                f.GetCommandFire(trigger, pressed);
            }
		}
	}

	

	/// <summary>
	/// An owner that does not use ammo drops ammo pickups when letting go, and its bonusAmmo is
	/// zeroed. Trigger 1 is cleared after the base unequip so the weapon stops firing, and a
	/// semi-automatic weapon is ready again.
	/// </summary>
	public override void Unequip()
    {
        if (owner && !owner.usesAmmo) {
			bonusAmmo = 0;
			DropAmmo(Mathf.RoundToInt(ammoDropChance.x), Mathf.RoundToInt(ammoDropChance.y), transform.position);
		}
		base.Unequip();
        trigger1IsOn = false;
		dogIsReady = true;

        if (firearmComponent.Length != 0)
        {
            foreach (var c in firearmComponent)
            {
                c.Unequip();
            }
        }
    }
    /// <summary>
    /// Items appear one unit above the weapon and are parented to the owner's parent, or to the
    /// weapon's parent when nobody holds it.
    /// </summary>
    public void DropAmmo(int min, int max, Vector3 spawnPos)
    {
		int total = Utils.Random (min, max); 
		for (int i = 0; i < total; i++) {
			GameObject inst = ItemReference.GetItemAt (ammoType, transform.position);
			if (inst) {
				if ( owner) {
					inst.transform.SetParent (owner.transform.parent);
				} else {
					inst.transform.SetParent (transform.parent);
				}
				inst.transform.position = transform.position + Vector3.up;
			}
		}
    }

	public AniHelper[] aniHelperOnFire;

	internal Actor_Walker aw;
	internal float fireLightTime;
    public bool syncAniHelperWithMuzzles;

	private bool lightInitiated = false;
	public Animator animator;

}
