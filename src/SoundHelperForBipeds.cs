/*
 * Plays a footstep for each foot when a step call finds ground below it, picking the sound by the
 * ground's tag and rate-limiting each foot on its own timer. HitTest returns false until GetActor
 * supplies the actor, so steps stay silent before then; each sounded step also notifies the actor.
 */
using UnityEngine;

public class SoundHelperForBipeds : MonoBehaviour
{
	/// <summary>
	/// Minimum seconds between two sounds from the same foot; the timers count down in Update.
	/// </summary>
	private float stepCooldown = 0.125f;

	public AudioClip footstepStandard;

	public AudioClip footstepCarpet;

	public Transform leftFootTransform;

	public Transform rightFootTransform;

	private float stepVolume = 1f;

	private float timerLeft;

	private float timerRight;

	private bool initialized;

	private Transform lastCollision;

	private ActorHandy actor;

	private void Update()
	{
		timerLeft -= Time.deltaTime;
		timerRight -= Time.deltaTime;
	}

	public void StepLeft()
	{
		if (timerLeft < 0f && HitTest(leftFootTransform))
		{
			FootstepBank.PlayFootstep(leftFootTransform.position, lastCollision.tag, stepVolume);
			timerLeft = stepCooldown;
			actor.StepWasMade();
		}
	}

	public void StepRight()
	{
		if (timerRight < 0f && HitTest(rightFootTransform))
		{
			FootstepBank.PlayFootstep(rightFootTransform.position, lastCollision.tag, stepVolume);
			timerRight = stepCooldown;
			actor.StepWasMade();
		}
	}

	private bool HitTest(Transform transform)
	{
		if (!initialized)
		{
			return false;
		}
		// Casts 0.75 units down from the foot; RaycastAll returns hits in no guaranteed order.
		RaycastHit[] hits = Physics.RaycastAll(new Ray(transform.position, Vector3.down), 0.75f, LayerData.LayersToIgnoreGeneral());
		for (int i = 0; i < hits.Length; i++)
		{
			lastCollision = hits[i].transform;
			if (hits[i].rigidbody)
			{
				// Skips the actor's own body and its held pickup so they never count as ground.
				if (hits[i].rigidbody != actor.rigid && (!actor.equippedPickup || !(hits[i].rigidbody == actor.equippedPickup.rigid)))
				{
					return true;
				}
			}
			else
			{
				return true;
			}
		}
		return false;
	}

	internal void GetActor(ActorHandy ah, Controller_Player controller_Player)
	{
		actor = ah;
		initialized = true;
	}

	internal void SetFootstepVolume(float stepSoundRatio)
	{
		stepVolume = stepSoundRatio;
	}
}
