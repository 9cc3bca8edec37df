/*
 * Spawns each spawnnables prefab once, offset from this object, when the JustBreakable on the same
 * object raises its destroy event; the spawned flag ignores repeats.
 */
using UnityEngine;

public class DropOnDestroy : MonoBehaviour
{
	public GameObject[] spawnnables;
	public Vector3 spawnOffset = Vector3.up;

	private bool spawned;

	// Start is called before the first frame update
	void Start()
	{
		JustBreakable jb = GetComponent<JustBreakable>();
		jb.OnDestroyEvent += this.SpawnDrops;
	}

	void SpawnDrops()
	{
		if (spawned) return;
		spawned = true;
		for (int i = 0; i < spawnnables.Length; i++)
		{
			Instantiate(spawnnables[i], transform.position + spawnOffset, transform.rotation);
		}
	}
}
