/*
 * A breakable actor that plays a contact sound when damaged. On death it fires OnDestroyEvent,
 * plays a break sound, spawns elementals for each elementalParts entry and destroys itself. Spawn
 * points come from boxColliderToParts when it is set, otherwise from the object's position.
 */
using System;
using UnityEngine;

/** Classe de um objeto quebrável,
 * normalmente ticks de energia ou municao ou HP
 */
public class JustBreakable : Actor
{
    public System.Action OnDestroyEvent { get; internal set; }

    public ElementalData[] elementalParts;

    public BoxCollider boxColliderToParts;

    public override Vector3 GetCenterPos()
    {
        if (boxColliderToParts) {
            // The collider center is in local space, so it is converted to world space through
            // this object's transform.
            return transform.TransformPoint(boxColliderToParts.center);
        }
        return base.GetCenterPos();
    }

    public override float ApplyDamage(float damage, bool isArmorPiercing = false)
    {
        PoolManager.PlayContactSoundAt(transform.position, elementalParts);
        return base.ApplyDamage(damage, isArmorPiercing);
    }

    public override void Die()
    {
        base.Die();

        if (OnDestroyEvent != null)
        {
            OnDestroyEvent();
        }
        PoolManager.PlayBreakSoundAt(transform.position, elementalParts);

        int i, e;
        for (i = 0; i < elementalParts.Length; i++)
        {
            // Each part spawns ratio items, so a ratio of 3 gives three spawns of that element
            // type.
            for (e = 0; e < elementalParts[i].ratio; e++)
            {
                if (boxColliderToParts)
                {
                    PoolManager.CreateElementalAt(RandomPointInBounds(boxColliderToParts, boxColliderToParts.transform), elementalParts[i].elementType);
                } else
                {
                    PoolManager.CreateElementalAt(transform.position, elementalParts[i].elementType);
                }
            }
        }

        Destroy(gameObject);
    }

    public static Vector3 RandomPointInBounds(BoxCollider boxCollider, Transform transform)
    {
        Bounds bounds = boxCollider.bounds;

        Vector3 point = new Vector3(
          UnityEngine.Random.Range(bounds.min.x, bounds.max.x),
          UnityEngine.Random.Range(bounds.min.y, bounds.max.y),
          UnityEngine.Random.Range(bounds.min.z, bounds.max.z)
        );

        // The world bounding box is larger than a rotated box, so ClosestPoint pulls any sample
        // that falls outside back onto the collider.
        point = boxCollider.ClosestPoint(point);
        return point;
    }
}
