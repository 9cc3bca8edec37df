/*
 * While enabled and while the ignore actor is alive, sphere-casts forward by radius each frame. It
 * applies fixedDamage of damageType to every other Actor the cast touches, with ignore given as
 * the source. Each actor is hit only once per enable, because attackedList is cleared only in
 * OnEnable. If ignore is null or dead, the component disables itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class DamageSpherecast : MonoBehaviour
{
	public float fixedDamage = 20;
	public float radius = 0.5f;
	public Actor.DamageType damageType;
	public Actor ignore;

	private List<Actor> attackedList = new List<Actor>();
	public bool damageOnStay = false;

	private void OnEnable()
	{
		this.attackedList.Clear();
	}

	private void Update()
	{
		if (this.ignore == null || !this.ignore.IsAlive())
		{
			this.enabled = false;
		}
		else
		{
			// The cast covers about twice the radius ahead of the position. Only colliders on
			// DefaultHitableLayers are tested.
			foreach (RaycastHit raycastHit in Physics.SphereCastAll(base.transform.position, this.radius, base.transform.forward, this.radius, LayerData.DefaultHitableLayers()))
			{
				Collider collider = raycastHit.collider;
				Rigidbody attachedRigidbody = collider.attachedRigidbody;
				Actor actor;
				// The Actor is looked up on the attached rigidbody first. That way a collider on a
				// child part still finds the actor on the rigidbody's object.
				if (attachedRigidbody)
				{
					actor = attachedRigidbody.GetComponent<Actor>();
				}
				else
				{
					actor = collider.GetComponent<Actor>();
				}

				if (actor && actor != this.ignore && !this.attackedList.Contains(actor))
				{
					actor.ApplyDamage(this.fixedDamage, base.transform.position, this.ignore, this.damageType, 0f, false);
					this.attackedList.Add(actor);
				}
			}
		}
	}

	void OnDrawGizmos()
    {
		Gizmos.DrawWireSphere(transform.position, radius);
    }
}
