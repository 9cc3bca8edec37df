/*
 * Breakable object that plays a kick animation on any damage and spawns one copy of enableOnKick
 * at spawnPos on the first damage only. It then applies the damage as usual.
 */
using UnityEngine;

public class KickableObject : JustBreakable
{
	public GameObject enableOnKick;
	public Transform spawnPos;
	public Animator animator;
	internal bool enabledByKick;

	/// <summary>
	/// The spawned copy keeps the prefab's name instead of Unity's clone name.
	/// </summary>
	public override float ApplyDamage(float damage, bool isArmorPiercing = false)
	{
		animator.SetTrigger("OnKickAction");

		if (enableOnKick)
			if (!enabledByKick)
			{
				GameObject go = Instantiate<GameObject>(enableOnKick, spawnPos.transform.position, spawnPos.transform.rotation);
				go.name = enableOnKick.name;
				enabledByKick = true;
			}
		return base.ApplyDamage(damage, isArmorPiercing);
	}
}
