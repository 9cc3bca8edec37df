/*
 * Turns one local player's input into first-person actions: smoothed movement, looking, single and
 * double jumps, firing, dropping, kicking, picking up items, using interactables, choosing weapons
 * and crouching. UpdateController drives all of it. It reads input from the static playerData,
 * which is taken lazily from PlayerSystem's default slot, and sends commands to the attached
 * actor, the IK helper and the walker. Pickup and interact prompts pass from UpdatePickupRoutine
 * through CheckPickupTransform to the HUD, and fields keep the hold timers between frames. Start
 * must run before UpdateController, because it caches the actor, IK helper and sound box used
 * there.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Controller_Player : Controller

{
	/// <summary>
	/// Reach for pickups, interactables and firearm elements, used both as the ray length and as
	/// the distance limit.
	/// </summary>
	public float pickRange = 3f;
	public float pickupThrownStrength = 1f;
	public Camera camera;
	public float mouseSensivity = 5f;

	public Text instructionsText;
	public float jumpSpeed = 5f;

	public float kickDamage = 12f;
	public float dashCooldownTime = 1.25f;

	public AudioClip[] kickSounds;
	public AudioClip[] kickHitSounds;

	/// <summary>
	/// Set in Start; the static IsInteractPressing treats a null instance as no press.
	/// </summary>
	public static Controller_Player instance;

	private float dashCooldown = 1f;

	/// <summary>
	/// Scales the push given to actors hit by a kick; at 1 the push is 7.5 along the look direction
	/// plus 0.5 up.
	/// </summary>
	[HideInInspector]
	public float kickPushRatio = 1f;

	/// <summary>
	/// Copy of the inspector kickDamage taken in Start, so ResetKickDamage can undo later changes.
	/// </summary>
	private float kickDamageBase;
	private ActorHandy handyActor;
	private IK_BipedHelper ik;

	/// <summary>
	/// Number keys 1 to 9 and then 0 map to equip indices 0 to 9 in UpdateWeaponSelect.
	/// </summary>
	private KeyCode[] selectKeys = new KeyCode[]
	{
		KeyCode.Alpha1,
		KeyCode.Alpha2,
		KeyCode.Alpha3,
		KeyCode.Alpha4,
		KeyCode.Alpha5,
		KeyCode.Alpha6,
		KeyCode.Alpha7,
		KeyCode.Alpha8,
		KeyCode.Alpha9,
		KeyCode.Alpha0,
	};

	/// <summary>
	/// Spinner frames added to the prompt while interact is held, advancing every 0.1 s of unscaled
	/// time.
	/// </summary>
	private char[] swapChars = new char[] { '|', '/', '-', '\\' };

	private SoundBox soundBox;
	private bool onAir;

	/// <summary>
	/// Shared by every instance; filled from PlayerSystem's slot 0 whenever it is found null.
	/// </summary>
	public static PlayerData playerData;

	private void Start()
	{
		instance = this;
		if (playerData == null)
		{
			playerData = PlayerSystem.GetDefaultPlayer();
		}

		this.handyActor = actor as ActorHandy;
		this.ik = base.GetComponentInChildren<IK_BipedHelper>();
		this.soundBox = GetComponent<SoundBox>();
		// Passes the actor and this controller to the IK helper before any update uses it.
		this.ik.GetActor(this.handyActor, this);
		this.kickDamageBase = this.kickDamage;
	}

	public void ResetKickDamage() {
		this.kickDamage = this.kickDamageBase;
	}

	internal PlayerData GetPlayerData()
	{
		return playerData;
	}

	/// <summary>
	/// Also clears the smoothed input, so the next update starts from rest instead of ramping down
	/// from the old speed.
	/// </summary>
	public override void ResetMovement()
	{
		base.ResetMovement();
		this.xInput = 0f;
		this.yInput = 0f;
	}

	bool initiatedInside;

	/// <summary>
	/// Returns false while no player data exists, which makes UpdateController skip the call; once
	/// it succeeds, the flag short-circuits every later call.
	/// </summary>
	private bool InitPlayerControl()
	{
		if (this.initiatedInside)
			return true;
		if (playerData == null)
		{
			playerData = PlayerSystem.GetDefaultPlayer();
		}
		if (playerData == null)
		{
			return false;
		}

		initiatedInside = true;
		return true;
	}

	Vector2 currentMove;

	/// <summary>
	/// Refilled on the ground while hiMobilityEnabled and spent by one mid-air jump, which gives a
	/// single double jump per time in the air.
	/// </summary>
	bool doubleJumpCharge;
	private Actor_Walker walker;

	internal override void SetTrappedByJellyfish(bool v)
	{
		base.SetTrappedByJellyfish(v);
	}

	public Transform meshFatherObject;
	public CapsuleCollider[] cc;

	/// <summary>
	/// Original collider heights and centres, recorded once on the first crouch update.
	/// </summary>
	float[] capsuleHeights;
	Vector3[] capsuleCenters;

	bool capsuleSizesStored;
	private bool isCrouching;

	float prevScroll;

	private bool pkInRange;

	public override void UpdateController()
	{
		if (!this.InitPlayerControl())
			return;
		// Refreshed on every call, because UpdateWeaponSelect and UpdateCrouchOrStanding read this
		// field.
		walker = this.actor as Actor_Walker;
		// Pause is checked before the time-scale test, so the button can still unpause while time
		// is stopped.
		if (playerData.PauseWasPressed())
			MainCore.SwapPause();
		if (Time.timeScale == 0f)
			return;

		Vector2 movements;
		if (playerData != null)
			movements = playerData.GetMovement();
		else
			movements = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));

		// In debug builds, holding K forces full rightward movement.
		if (Debug.isDebugBuild)
		{
			if (Input.GetKey(KeyCode.K))
			{
				movements = new Vector2(1f, 0f);
			}
		}


		// Diagonal input is capped at length 1, so it is no faster than straight input; for
		// example (1,1) becomes about (0.71,0.71).
		if (movements.magnitude > 1f)
		{
			movements.Normalize();
		}

		if (playerData.HeroWasPressed())
		{
			InitTransformationSequence();
		}

		// While trapped, movement, jumping, pickups, kicks and crouching are skipped; looking,
		// firing, dropping and weapon selection still work.
		if (isTrappedByJellyfish)
		{


			float trappedMouseRatio = MainCore.instance.GetMouseRatio();
			Vector2 lookDir = playerData.GetLook();
			if (Debug.isDebugBuild)
			{
				if (Input.GetKey(KeyCode.K))
				{
					lookDir = new Vector2(-0.25f, 0f);
				}
			}
			if (MainCore.instance.invertMouseY)
			{
				lookDir.y *= -1f;
			}
			this.actor.SetActorLook(lookDir.x * this.mouseSensivity * trappedMouseRatio, lookDir.y * this.mouseSensivity * trappedMouseRatio);

			base.UpdateController();
			this.actor.GetCommandFire(0, playerData.GetFireTrigger());
			this.actor.GetCommandFire(1, playerData.GetFireAltTrigger());

			if (playerData.DropWasPressed())
				this.actor.DropCommand(this.camera.transform.forward * 0.25f);

			UpdateWeaponSelect();
			return;
		}

		// xInput and yInput ramp toward the stick value at 12 per second and decay to zero at 9
		// per second; at 50 fps a full push reaches 1 after five frames of 0.24, and a release
		// returns to 0 after six frames of 0.18.
		float slowDownRate = 9f;
		float speedUpRate = 12f;

		if (movements.x == 0f)
		{
			if (this.xInput > 0f)
			{
				this.xInput -= Time.deltaTime * slowDownRate;
				if (xInput < 0)
				{
					xInput = 0;
				}
			}
			else if (this.xInput < 0f)
			{
				this.xInput += Time.deltaTime * slowDownRate;
				if (xInput > 0)
				{
					xInput = 0;
				}
			}
		}
		else if (movements.x > 0f)
		{
			this.xInput += Time.deltaTime * speedUpRate;
			// Clamping to the stick value drops xInput at once to a smaller push when the stick
			// eases off. A reversal from a negative value snaps to zero before ramping up.
			this.xInput = Mathf.Clamp(this.xInput, 0f, movements.x);
		}
		else
		{
			this.xInput -= Time.deltaTime * speedUpRate;
			this.xInput = Mathf.Clamp(this.xInput, movements.x, 0f);
		}
		if (movements.y == 0f)
		{
			if (this.yInput > 0f)
			{
				this.yInput -= Time.deltaTime * slowDownRate;
				if (yInput < 0)
				{
					yInput = 0;
				}
			}
			else if (this.yInput < 0f)
			{
				this.yInput += Time.deltaTime * slowDownRate;
				if (yInput > 0)
				{
					yInput = 0;
				}
			}
		}
		else if (movements.y > 0f)
		{
			this.yInput += Time.deltaTime * speedUpRate;
			this.yInput = Mathf.Clamp(this.yInput, this.yInput, movements.y);
		}
		else
		{
			this.yInput -= Time.deltaTime * speedUpRate;
			this.yInput = Mathf.Clamp(this.yInput, movements.y, this.yInput);
		}
		// Ray from the actor's centre to a point just in front of the camera. Each hit that is not
		// the player's own body or held pickup moves the player's transform by the horizontal
		// offset, with y zeroed, from that camera point to the hit point.
		Vector3 center = actor.GetCenterPos();
		Vector3 toCamera = camera.transform.position + camera.transform.forward * 0.2f -center;

		RaycastHit[] hits = Physics.RaycastAll(center, toCamera, toCamera.magnitude, LayerData.LayersToIgnoreGeneral());
		for (int i = 0; i < hits.Length; i++)
		{
			if (hits[i].rigidbody)
				if (hits[i].rigidbody == actor.rigid)
					continue;

			if (handyActor.equippedPickup)
				if (hits[i].rigidbody)
					if (hits[i].rigidbody == handyActor.equippedPickup.rigid)
						continue;
			Vector3 strt = camera.transform.position + camera.transform.forward * 0.2f;
			Vector3 end = hits[i].point;
			strt.y = 0;
			end.y = 0;
			Vector3 offset = end - strt;
			this.transform.position = this.transform.position + offset;
		}



		// IsGrounded also updates the IK air state, so it is called once here and the result is
		// reused.
		onAir = !IsGrounded();
		if (hiMobilityEnabled)
		{
			dashCooldown -= Time.deltaTime;
			if (!onAir)
			{
				doubleJumpCharge = true;
			}
		}

		if (playerData.JumpWasPressed())
		{
			if (!onAir)
			{
				// A ground jump needs no charge; a mid-air jump needs hiMobilityEnabled and an
				// unspent doubleJumpCharge.
				this.actor.SetJump(this.jumpSpeed);
				this.ik.FlagJumpStart();
			}
			else
			{
				if (hiMobilityEnabled)
				{
					if (doubleJumpCharge)
					{
						doubleJumpCharge = false;
						this.actor.SetJump(this.jumpSpeed);
						ik.FlagJumpStart();
					}
				}
			}
		}
		// Look input is scaled by sensitivity and by the global mouse ratio, and Y is flipped when
		// the invert option is on.
		float mouseRatio = MainCore.instance.GetMouseRatio();

		Vector2 look = playerData.GetLook();
		if (Debug.isDebugBuild)
		{
			if (Input.GetKey(KeyCode.K))
			{
				look = new Vector2(-0.25f, 0f);
			}
		}
		if (MainCore.instance.invertMouseY)
		{
			look.y *= -1f;
		}

		this.actor.SetActorLook(look.x * this.mouseSensivity * mouseRatio, look.y * this.mouseSensivity * mouseRatio);

		base.UpdateController();
		// Fire index 0 takes the main trigger and index 1 the alternate one.
		this.actor.GetCommandFire(0, playerData.GetFireTrigger());
		this.actor.GetCommandFire(1, playerData.GetFireAltTrigger());
		if (playerData.DropWasPressed())
			this.actor.DropCommand(this.camera.transform.forward * 0.25f);
		this.UpdatePickupRoutine();
		// The hold timer also restarts when the targeted pickup changes; here it is cleared when
		// nothing is targeted, so a hold must start over.
		if (!pkInRange)
		{
			equipHoldRatio = 0;
		}
		if (playerData.KickWasPressed())
		{
			// A new kick starts only after the IK kick state has run down to zero; setting it to
			// 1.5 starts the animation and blocks repeat kicks until it runs out.
			if (ik.GetKickState() <= 0)
			{
				int id = zl.Utils.Random(0, this.kickSounds.Length);
				SoundManager.PlaySoundAt(this.kickSounds[id], this.transform.position, 1);
				base.GetComponentInChildren<IK_BipedHelper>().SetKickState(1.5f);
				Vector3 ldir = camera.transform.forward;
				Vector3 lpos = camera.transform.position;
				// Kick reach is a fixed 3 units along the camera's forward, separate from
				// pickRange, and every hit along the ray is handled, not only the first.
				RaycastHit[] kickHits = Physics.RaycastAll(new Ray(lpos, ldir), 3, LayerData.LayersToIgnoreGeneral());
				bool wasHit = false;
				bool wasKillHit = false;
				for (int i = 0; i < kickHits.Length; i++)
				{
					if (kickHits[i].rigidbody)
					{
						if (kickHits[i].rigidbody == actor.rigid)
						{
							continue;
						}
						if (handyActor.equippedPickup)
							if (kickHits[i].rigidbody == handyActor.equippedPickup.rigid)
								continue;

						// Screen shake fires once for each hit that is not skipped, so a kick
						// through several bodies shakes several times.
						GameCamera.instance.TempShootShake2();
						Actor hitActor = kickHits[i].rigidbody.gameObject.GetComponent<Actor>();
						if (hitActor && hitActor.gameObject != this.gameObject)
						{
							hitActor.ApplyFixedDamage(this.kickDamage, ik.GetKickFootPos(), actor);

							Vector3 forceV = Vector3.zero;
							Vector3 tgt = ldir;
							// Only health below zero, not exactly zero, counts as a kill, and
							// killing a pickup-category character does not set wasKillHit.
							if (hitActor.health < 0)
							{
								// Killed by player kick
								if (hitActor.controller != null)
								{
									if (hitActor.controller.characterCategory != CharacterSetup.CharacterCategory.Pickup)
									{
										wasKillHit = true;
									}
								}
							}
							// With kickPushRatio 1 and the player facing +Z, a level kick pushes
							// by (0, 0.5, 7.5).
							forceV += ((tgt.normalized * 7.5f) + (Vector3.up) * 0.5f) * kickPushRatio;
							hitActor.AddDirectionForce(forceV);
							wasHit = true;
						}
						else
						{
							// Loose physics bodies get their current velocity plus 8 along the
							// look and 0.5 up, times 6, as an instant velocity change; a resting
							// body kicked while facing +Z gains (0, 3, 48).
							Vector3 forceV = kickHits[i].rigidbody.velocity;
							Vector3 tgt = ldir;
							forceV += ((tgt.normalized * (8f))) + (Vector3.up) * 0.5f;
							kickHits[i].rigidbody.AddForce(forceV * 6, ForceMode.VelocityChange);
							wasHit = true;
						}
					}
					else
					{
						// A collider without a rigidbody takes damage only if its own object has
						// an Actor, and it gets no push.
						GameCamera.instance.TempShootShake2();
						Actor hitActor = kickHits[i].transform.gameObject.GetComponent<Actor>();
						if (hitActor)
							if (hitActor.gameObject != this.gameObject)
							{
								hitActor.ApplyFixedDamage(this.kickDamage, ik.GetKickFootPos(), actor);
								if (hitActor.health < 0)
								{
									// Killed by player kick
									if (hitActor.controller != null)
									{
										if (hitActor.controller.characterCategory != CharacterSetup.CharacterCategory.Pickup)
										{
											wasKillHit = true;
										}
									}
								}
								wasHit = true;
							}
					}
				}
				// The hit sound, the melee-hit count and the possible alert happen once per kick,
				// however many things were struck.
				if (wasHit)
				{
					int id2 = zl.Utils.Random(0, this.kickHitSounds.Length);
					SoundManager.PlaySoundAt(this.kickHitSounds[id2], this.transform.position, 1);
					MainCore.RegisterPlayerMeleeHit();
					float rn = zl.Utils.Random(0f, 1f);
					if (wasKillHit)
					{
						soundBox.PlayAlert();
					}
				}
			}
		}

		UpdateWeaponSelect();

		UpdateCrouchOrStanding(walker);
	}

	/// <summary>
	/// Number keys and scroll or next/previous are read separately, so both can act in the same
	/// frame; scrolling down selects the next item and scrolling up the previous one.
	/// </summary>
	private void UpdateWeaponSelect()
	{
		for (int i = 0; i < this.selectKeys.Length; i++)
		{
			if (Input.GetKeyDown(this.selectKeys[i]))
			{
				walker.EquipPickupByIndex(i);
			}
		}
		if (Input.GetAxis("Mouse ScrollWheel") < 0f || (playerData.SelectNextWasPressed()))
		{
			walker.EquipNext(true);
		}
		else if (Input.GetAxis("Mouse ScrollWheel") > 0f || (playerData.SelectPreviousWasPressed()))
		{
			walker.EquipNext(false);
		}
	}

	/// <summary>
	/// If the actor is already in SLiza mode, this equips index 10. Otherwise, if the
	/// transformation is available, it starts the transformation and frees the player from a
	/// jellyfish trap.
	/// </summary>
	private void InitTransformationSequence()
	{
		ActorPlayerStub aps = this.actor as ActorPlayerStub;
		if (IsAlive() && aps.OnSLizaMode())
		{
			aps.EquipPickupByIndex(10);
		}
		else if (IsAlive() && aps.IsSLizaTransformationAvailable())
		{
			GetComponent<SLizaSystem>().TransformIntoSLiza();
			if (isTrappedByJellyfish)
			{
				ForceJellyfishExit();
			}
		}
	}

	internal override void ForceJellyfishExit()
	{
		this.isTrappedByJellyfish = false;
		this.actor.ForceJellyfishExit();
	}

	public void EndTransformationSequence()
	{
		GetComponent<SLizaSystem>().ExitSlizaTransform();
		LockControl(false);
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Locking disables this component and the player camera object together;
	/// EndTransformationSequence unlocks both.
	/// </summary>
	internal void LockControl(bool v)
	{
		this.enabled = !v;
		this.camera.gameObject.SetActive(!v);
	}

	/// <summary>
	/// Crouching stays on while the button is held, or while anything other than the player's body
	/// or held pickup lies within 1 unit above the centre, so releasing the button under a low
	/// ceiling keeps the player crouched.
	/// </summary>
	private void UpdateCrouchOrStanding(Actor_Walker walker)
	{


		// The first call records each collider's standing height and centre, so cc must be
		// assigned by then.
		if (!capsuleSizesStored)
		{
			capsuleHeights = new float[cc.Length];
			capsuleCenters = new Vector3[cc.Length];
			for (int i = 0; i < cc.Length; i++)
			{
				capsuleHeights[i] = cc[i].height;
				capsuleCenters[i] = cc[i].center;
			}
			capsuleSizesStored = true;
		}


		bool blockedAbove = false;

		if (this.isCrouching)
		{
			Vector3 capsuleDebug = actor.GetCenterPos();
			Debug.DrawLine(capsuleDebug, capsuleDebug + Vector3.up * 1f, Color.blue);
			RaycastHit[] rcs = Physics.RaycastAll(capsuleDebug, Vector3.up, 1f, LayerData.LayersToIgnoreGeneral());
			for (int i = 0; i < rcs.Length; i++)
			{
				if (rcs[i].rigidbody)
					if (rcs[i].rigidbody == actor.rigid)
						continue;

				if (handyActor.equippedPickup)
					if (rcs[i].rigidbody)
						if (rcs[i].rigidbody == handyActor.equippedPickup.rigid)
							continue;

				blockedAbove = true;
			}
		}


		this.isCrouching = playerData.GetCrouchButton() || blockedAbove;
		walker.SetAnimatorBool("isCrouching", this.isCrouching);
		this.actor.SetCrouching(this.isCrouching);
	}

	private bool IsGrounded()
	{
		bool grounded = this.actor.IsGrounded();
		this.ik.UpdateAirState(grounded);
		return grounded;
	}

	public static bool IsInteractPressing()
	{
		if (instance)
		{
			return playerData.isInteractPressing();
		}
		else { return false; }

	}

	/// <summary>
	/// Seconds of holding interact on the same pickup before it is collected as a swap.
	/// </summary>
	static float equipHoldMax = 0.75f;
	PickupBase pkInSight;
	private int swapindex;
	private float chartime;
	private PickupBase lastPkInSight;
	private float equipHoldRatio;

	/// <summary>
	/// Handles a transform under the crosshair. Tapping interact (a release) collects and equips
	/// the pickup; holding it for equipHoldMax seconds of unscaled time collects it with the extra
	/// true flag, which the prompt calls a swap. After a hold completes, pickupButtonReleased
	/// blocks everything until interact is neither pressed nor released, so the same press cannot
	/// also count as a tap.
	/// </summary>
	private void CheckPickupTransform(Transform transform)
	{

		pkInSight = transform.GetComponent<PickupBase>();
		if (pickupButtonReleased == false)
		{
			if (!playerData.isInteractPressing())
			{
				if (playerData.isInteractReleased() == false)
				{
					pickupButtonReleased = true;
				}
			}
			return;
		}
		// Only unowned pickups show a prompt, and looking at a different pickup restarts the hold
		// timer.
		if (pkInSight && pkInSight.owner == null)
		{

			if (pkInSight != lastPkInSight)
			{
				equipHoldRatio = 0f;
			}
			lastPkInSight = pkInSight;
			this.pkInRange = true;
			string interactText = this.GetInteractButton() + "pick up " + StringMap.getText(pkInSight.name);
			// Objects tagged instruction show their raw name instead of the translated pick-up
			// text.
			if (pkInSight.tag == "instruction")
				interactText = pkInSight.name;
			interactText += "\nHOLD: SWAP ";

			if (playerData.isInteractReleased())
			{
				PickupBase presspkb = pkInSight;
				if (presspkb)
				{
					Actor_Walker walker = this.actor as Actor_Walker;
					// In hub mode, the chosen item's name is saved under LAST_EQUIPPED_ITEM before
					// equipping.
					if (ActorPlayerStub.isOnHubMode)
					{
						CurrentSaveData.AddString("LAST_EQUIPPED_ITEM",presspkb.name);
					}
					walker.CollectAndEquipAtOnce(presspkb);
				}
			}
			else
			{
				if (playerData.isInteractPressing())
				{
					// The spinner uses unscaled time and carries any overshoot past 0.1 s into the
					// next frame.
					chartime += Time.unscaledDeltaTime;
					interactText += swapChars[swapindex];
					if (chartime > 0.1f)
					{
						swapindex++;
						if (swapindex >= swapChars.Length)
						{
							swapindex = 0;
						}
						chartime -= 0.1f;
					}
					equipHoldRatio += Time.unscaledDeltaTime;
					if (equipHoldRatio >= equipHoldMax)
					{
						PickupBase presspkb = pkInSight;
						if (presspkb)
						{
							Actor_Walker walker = this.actor as Actor_Walker;
							if (ActorPlayerStub.isOnHubMode)
							{
								CurrentSaveData.AddString("LAST_EQUIPPED_ITEM", presspkb.name);
							}
							walker.CollectAndEquipAtOnce(presspkb, true);
						}
						equipHoldRatio = 0f;
						pickupButtonReleased = false;
					}

				}
			}


			interactText = interactText.ToUpper();
			PlayerHUD.instance.ShowInteractText(interactText);
		}
	}

	/// <summary>
	/// False from a completed hold until interact is fully let go.
	/// </summary>
	private bool pickupButtonReleased = true;

	float[] screenDistances = new float[32];

	ElementPart[] elementsOnScreen = new ElementPart[32];

	/// <summary>
	/// Three checks in order, each run only if the one before found nothing. First a ray on the
	/// default layer looks for a pickup. Then a ray on the interactable and default layers looks
	/// for an interactable, so walls block it. Last comes a search for firearm elements near the
	/// crosshair.
	/// </summary>
	private void UpdatePickupRoutine()
	{
		// Rays start at the camera's viewport centre at zero depth.
		Vector3 vPpoint = this.camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0f));
		this.pkInRange = false;
		RaycastHit rcinfo;
		if (Physics.Raycast(vPpoint, this.camera.transform.forward, out rcinfo, this.pickRange, 1 << LayerData.DEFAULT))
		{
			CheckPickupTransform(rcinfo.transform);
		}


		if (!this.pkInRange)
		{
			int interactable = 1 << LayerData.INTERACTABLE;
			int defaultwall = 1 << LayerData.DEFAULT;
			int mask = interactable | defaultwall;
			if (Physics.Raycast(vPpoint, this.camera.transform.forward, out rcinfo, this.pickRange, mask))
			{

				if (rcinfo.collider.gameObject.layer == LayerData.INTERACTABLE)
				{
					this.pkInRange = true;
					string interactString = this.GetInteractButton() + StringMap.getText(rcinfo.collider.gameObject.name);
					if (rcinfo.collider.gameObject.tag == "instruction")
						interactString = rcinfo.collider.gameObject.name;
					PlayerHUD.instance.ShowInteractText(interactString);
					if (playerData.isInteractReleased())
					{
						// Interactables respond through a PressIt message, as
						// InteractableSystemTrigger does.
						rcinfo.collider.gameObject.SendMessage("PressIt");
					}
				}
			}
		}



		if (!this.pkInRange)
		{
			LookForFirearmElementsOnScreen();
		}
	}

	/// <summary>
	/// Falls back to E when no player data exists.
	/// </summary>
	private string GetInteractButton()
	{
		if (playerData != null)
		{
			return playerData.GetInteractButtonString() + ": ";
		}
		else
		{
			return "E: ";
		}
	}

	/// <summary>
	/// Looks among firearm elements that are alive, within pickRange, inside the view cone, have an
	/// actor and have a clear line from the screen centre to their rigidbody. It picks the one
	/// whose GetScreenPos value is lowest and below 0.35, then treats it like a pickup under the
	/// crosshair.
	/// </summary>
	private void LookForFirearmElementsOnScreen()
	{
		CharacterSetup.ElementCategory category = CharacterSetup.ElementCategory.Firearm;
		int lastScreenIndex = 0;
		float closestScreenDistance = 0.35f;

		ElementPart selectedEP = null;
		for (int i = 0; i < (CharacterSetup.instance.elementList[category].elements.Count); i++)
		{
			ElementPart ep = CharacterSetup.instance.elementList[category].elements[i];





			if (ep == null)
				continue;
			if (ep.initialized)
			{
				if (ep.IsAlive())
				{
					// The lazy distance check rejects far elements before the 2D distance and
					// view-cone tests run.
					if (zl.Utils.LazyDistanceCheck(this.transform.position, ep.transform.position, pickRange) == false)
					{
						continue;
					}
					if (zl.Utils.Dis2d(this.transform.position, ep.transform.position) < pickRange)
					{
						if (CharacterSetup.instance.ViewConeTest(this, ep.transform, pickRange))
						{
							if (ep.GetActor() == null)
							{
								continue;
							}
							Vector3 vPpoint = this.camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0f));
							RaycastHit rcinfo;
							Vector3 epVector = ep.GetActor().GetCenterPos() - this.camera.transform.position;
							if (Physics.Raycast(vPpoint, epVector, out rcinfo, this.pickRange, 1 << LayerData.DEFAULT))
							{
								if (rcinfo.rigidbody)
								{
									if (rcinfo.rigidbody.transform == ep.transform)
									{
										float screenDistance = GameCamera.instance.GetScreenPos(ep.transform.position);
										if (screenDistance < closestScreenDistance)
										{

											selectedEP = ep;
											// Counts only improvements; any value above zero means
											// selectedEP has been set.
											lastScreenIndex++;
											closestScreenDistance = screenDistance;
										}


									}
								}
							}
						}
					}
				}
			}
		}
		if (lastScreenIndex > 0)
		{
			this.CheckPickupTransform(selectedEP.transform);
			this.pkInRange = true;

		}
	}

}
