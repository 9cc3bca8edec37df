/*
 * Drops loot from dropPool when the actor on the same object is killed. Start subscribes to the
 * kill event, and the dropped flag ignores any later event.
 */
using System;
using UnityEngine;

public class DropItemOnDeath : MonoBehaviour
{
	public float dropChance = 1f;
	public int numDrops = 1;
	public GameObject[] dropPool;

	private bool dropped;

	void Start()
	{
		Actor a = GetComponent<Actor>();
		a.OnKilledEvent += this.DropOnDeath;
	}

	private void DropOnDeath()
	{
		if (dropped) return;
		dropped = true;
		if (zl.Utils.Random(0, 1f) <= dropChance)
		{
			if (dropPool != null)
			{
				if (dropPool.Length > 0)
				{
					// One prefab is chosen and spawned repeatedly, 1 unit above the body under the
					// same parent; the count comes from a random call bounded by 1 and numDrops +
					// 1.
					int choice = zl.Utils.Random(0, dropPool.Length);
					int dropCount = zl.Utils.Random(1, numDrops + 1);
					for (int i = 0; i < dropCount; i++)
					{
						Instantiate(dropPool[choice], transform.position + Vector3.up, transform.rotation, transform.parent);
					}
				}
			}
		}
	}
}
