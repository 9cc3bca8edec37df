/*
 * Decides whether an upgrade type can be offered and bought, and hands purchases to UpgradeSys.
 * BatWings is available only while the player lacks them, Teleporter only when
 * VendingMachineMaster allows it, and ToiletUpgrade only until it has been bought once. Every
 * other type is always available. Applicability adds one more check: for armor piercing, the
 * current weapon must qualify. Instance methods use the component's upgradeType, while the static
 * overloads take the type as an argument and follow the same rules.
 */
using UnityEngine;

public class UpgradeBase : MonoBehaviour
{
	public enum UpgradeType
	{
		ArmorBoost,
		AmmoBackpack,
		HealthRefill,
		AtomicHealth,
		BatWings,
		Teleporter,
		WeaponArmorPiercing,
		ToiletUpgrade
	}

	public UpgradeType upgradeType;

	public virtual bool IsAvailable()
	{
		if (upgradeType == UpgradeType.ArmorBoost || upgradeType == UpgradeType.AmmoBackpack || upgradeType == UpgradeType.HealthRefill || upgradeType == UpgradeType.AtomicHealth)
		{
			return true;
		}
		if (upgradeType == UpgradeType.BatWings)
		{
			if (MainPlayer.instance.actor.HasBatwings())
			{
				return false;
			}
			return true;
		}
		if (upgradeType == UpgradeType.Teleporter)
		{
			if (VendingMachineMaster.IsTeleporterPossible())
			{
				return true;
			}
			return false;
		}
		if (upgradeType == UpgradeType.WeaponArmorPiercing)
		{
			return true;
		}
		if (upgradeType == UpgradeType.ToiletUpgrade && UpgradeSys.HasUpgrade(UpgradeType.ToiletUpgrade))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Lets VendingMachineMaster filter offers without an UpgradeBase instance. Its rules match the
	/// instance version case for case.
	/// </summary>
	public static bool IsAvailable(UpgradeType upgradeType)
	{
		if (upgradeType == UpgradeType.ArmorBoost || upgradeType == UpgradeType.AmmoBackpack || upgradeType == UpgradeType.HealthRefill || upgradeType == UpgradeType.AtomicHealth)
		{
			return true;
		}
		if (upgradeType == UpgradeType.BatWings)
		{
			if (MainPlayer.instance.actor.HasBatwings())
			{
				return false;
			}
			return true;
		}
		if (upgradeType == UpgradeType.Teleporter)
		{
			if (VendingMachineMaster.IsTeleporterPossible())
			{
				return true;
			}
			return false;
		}
		if (upgradeType == UpgradeType.WeaponArmorPiercing)
		{
			return true;
		}
		if (upgradeType == UpgradeType.ToiletUpgrade && UpgradeSys.HasUpgrade(UpgradeType.ToiletUpgrade))
		{
			return false;
		}
		return true;
	}

	public virtual bool IsApplicable()
	{
		if (!IsAvailable())
		{
			return false;
		}
		// The instance path never asks the weapon check to show a reason, while the static
		// overload passes showReason through.
		if (upgradeType == UpgradeType.WeaponArmorPiercing && !MainPlayer.instance.actor.IsCurrentWeaponEligibleForArmorPiercing(false))
		{
			return false;
		}
		return true;
	}

	public static bool IsApplicable(UpgradeType upgradeType, bool showReason = false)
	{
		if (!IsAvailable(upgradeType))
		{
			return false;
		}
		if (upgradeType == UpgradeType.WeaponArmorPiercing && !MainPlayer.instance.actor.IsCurrentWeaponEligibleForArmorPiercing(showReason))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Records the upgrade in UpgradeSys and applies its effect to the main player.
	/// </summary>
	public virtual void Apply()
	{
		UpgradeSys.instance.ApplyUpgrade(upgradeType);
	}
}
