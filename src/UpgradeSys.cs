/*
 * Keeps the list of upgrades bought in this run and applies their effects to the main player's
 * actor. ApplyUpgrade records a type and runs its effect once. ResetStats replays the recorded
 * effects that persist, and ClearUpgrades forgets them all. HasUpgrade and UpgradeBase.Apply reach
 * this component through the static instance set in Awake, so an awake UpgradeSys must exist in
 * the scene before they run.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeSys : MonoBehaviour
{
	public static UpgradeSys instance;

	/// <summary>
	/// Kept in purchase order, and may contain the same type more than once.
	/// </summary>
	public List<UpgradeBase.UpgradeType> upgradesAdded = new List<UpgradeBase.UpgradeType>();

	private void Awake()
	{
		instance = this;
	}

	internal void ApplyUpgrade(UpgradeBase.UpgradeType upgradeType)
	{
		upgradesAdded.Add(upgradeType);
		ProcessUpgrade(upgradeType);
	}

	private void ProcessUpgrade(UpgradeBase.UpgradeType upgradeType)
	{
		switch (upgradeType)
		{
		case UpgradeBase.UpgradeType.ArmorBoost:
			// Adds 20 base armor per purchase, so two boosts give 40.
			MainPlayer.instance.actor.IncreaseBaseArmor(20);
			MainPlayer.instance.actor.ShowMessage("GOT EXTRA ARMOR", true);
			break;
		case UpgradeBase.UpgradeType.AmmoBackpack:
			// Passes 4 to SetAmmoBonus and grants 4 of each of the five ammo kinds.
			MainPlayer.instance.actor.SetAmmoBonus(4f);
			MainPlayer.instance.actor.GetAmmo(Element.ammoBig, 4, true);
			MainPlayer.instance.actor.GetAmmo(Element.ammoExplosive, 4, true);
			MainPlayer.instance.actor.GetAmmo(Element.ammoMedium, 4, true);
			MainPlayer.instance.actor.GetAmmo(Element.ammoShells, 4, true);
			MainPlayer.instance.actor.GetAmmo(Element.ammoSmall, 4, true);
			MainPlayer.instance.actor.ShowMessage("GOT AMMO BACKPACK", true);
			break;
		case UpgradeBase.UpgradeType.AtomicHealth:
			MainPlayer.instance.actor.GetPickupHealth(50, atomicHealth: true);
			MainPlayer.instance.actor.ShowMessage("GOT EXTRA HEALTH", true);
			break;
		case UpgradeBase.UpgradeType.BatWings:
			MainPlayer.instance.actor.GetComponent<Controller_Player>().hiMobilityEnabled = true;
			MainPlayer.instance.actor.ShowMessage("GOT BAT WINGS", true);
			break;
		case UpgradeBase.UpgradeType.HealthRefill:
			MainPlayer.instance.actor.GetPickupHealth(200, atomicHealth: true);
			MainPlayer.instance.actor.ShowMessage("GOT HEALTH REFILL", true);
			break;
		case UpgradeBase.UpgradeType.Teleporter:
			MainPlayer.instance.actor.GetPickupHealth(200, atomicHealth: true);
			MainPlayer.instance.actor.ShowMessage("GOT HEALTH REFILL", true);
			break;
		case UpgradeBase.UpgradeType.WeaponArmorPiercing:
			MainPlayer.instance.actor.AddArmorPiercing();
			MainPlayer.instance.actor.ShowMessage("GOT ARMOR PIERCING", true);
			break;
		case UpgradeBase.UpgradeType.ToiletUpgrade:
			MainPlayer.instance.actor.ShowMessage("GOT TOILET UPGRADE", true);
			break;
		}
	}

	internal void ResetStats()
	{
		// Replays each recorded upgrade except HealthRefill, Teleporter and WeaponArmorPiercing.
		// For example, two ArmorBoost entries add 20 armor twice again. Each replay also shows its
		// pickup message.
		foreach (UpgradeBase.UpgradeType item in upgradesAdded)
		{
			switch (item)
			{
			default:
				if (item != UpgradeBase.UpgradeType.WeaponArmorPiercing)
				{
					ProcessUpgrade(item);
				}
				break;
			case UpgradeBase.UpgradeType.HealthRefill:
			case UpgradeBase.UpgradeType.Teleporter:
				break;
			}
		}
	}

	internal void ClearUpgrades()
	{
		upgradesAdded.Clear();
	}

	internal static bool HasUpgrade(UpgradeBase.UpgradeType upgradeToCheck)
	{
		foreach (UpgradeBase.UpgradeType item in instance.upgradesAdded)
		{
			if (item == upgradeToCheck)
			{
				return true;
			}
		}
		return false;
	}
}
