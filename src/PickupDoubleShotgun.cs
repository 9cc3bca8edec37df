/*
 * When an owner that uses ammo holds at least two rounds, one extra round is used before the
 * normal shot; otherwise the normal shot fires with no extra use.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class PickupDoubleShotgun : PickupRifle
{
	public override void FireNow()
	{
		Actor_Walker walker = null;
		if (owner && owner.usesAmmo)
		{
			walker = owner as Actor_Walker;
			if (walker.HasAmmo(ammoType) >= 2)
			{
				walker.UseAmmo(ammoType);
				base.FireNow();
			}
			else
			{
				base.FireNow();
				return;
			}
		}
		else
		{
			base.FireNow();
			return;
		}
	}
}
