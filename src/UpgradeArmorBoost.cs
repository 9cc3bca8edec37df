/*
 * Armor upgrade that keeps UpgradeBase's availability check and Apply unchanged.
 */
using UnityEngine;

public class UpgradeArmorBoost : UpgradeBase
{
	public override void Apply()
	{
		base.Apply();
	}

	public override bool IsAvailable()
	{
		return base.IsAvailable();
	}
}
