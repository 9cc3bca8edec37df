using UnityEngine;
using UnityEngine.Rendering;

public class PickupDoubleShotgun : PickupRifle
{
	public override void FireNow()
	{
		Actor_Walker awcar = null;
		if (owner && owner.usesAmmo)
		{
			awcar = owner as Actor_Walker;
			if (awcar.HasAmmo(ammoType) >= 2)
			{
				awcar.UseAmmo(ammoType);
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
