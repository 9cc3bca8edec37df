/*
 * Vending machine whose buttons stay hidden until the player first comes within 6 units. It then
 * fills them with distinct random upgrades drawn from those currently available. Purchase finds an
 * offer by upgrade type name, checks the price and applicability, charges the player and hands the
 * upgrade to UpgradeSys.
 */
using System.Collections.Generic;
using UnityEngine;

public class VendingMachineMaster : MonoBehaviour
{
	public UpgradeData[] upgradesAvailable;

	private bool isLocked = true;

	public InteractableObject[] buttons;

	private void Start()
	{
		foreach (InteractableObject button in buttons)
		{
			button.gameObject.SetActive(false);
		}
	}

	private void Update()
	{
		if (isLocked && MainPlayer.instance && zl.Utils.LazyDistanceCheck(MainPlayer.instance.transform.position, transform.position, 6f))
		{
			UnlockThis();
		}
	}

	private void UnlockThis()
	{
		isLocked = false;
		List<UpgradeData> available = new List<UpgradeData>();
		foreach (UpgradeData upgradeData in upgradesAvailable)
		{
			if (UpgradeBase.IsAvailable(upgradeData.upgradeType))
			{
				available.Add(upgradeData);
			}
		}
		foreach (InteractableObject button in buttons)
		{
			// Each pick is removed from the pool, so no two buttons repeat. Once the pool runs
			// out, the remaining buttons stay hidden.
			if (available.Count == 0)
			{
				break;
			}
			int index = zl.Utils.Random(0, available.Count);
			Debug.Log("r" + index + "ups " + available.Count);
			UpgradeData upg = available[index];
			available.RemoveAt(index);
			button.GetUpgradeFeed(upg);
			button.gameObject.SetActive(true);
		}
	}

	internal static bool IsTeleporterPossible()
	{
		return false;
	}

	public void Purchase(string upgradeName)
	{
		foreach (UpgradeData upgradeData in upgradesAvailable)
		{
			// upgradeName must equal the enum name, such as "ArmorBoost". An unmatched name does
			// nothing.
			if (upgradeName == upgradeData.upgradeType.ToString())
			{
				float totalMoney = MainPlayer.instance.totalMoney;
				if (upgradeData.price <= totalMoney && UpgradeBase.IsApplicable(upgradeData.upgradeType, showReason: true))
				{
					MainPlayer.TakeMoneyNow(upgradeData.price, "Purchased Upgrade");
					UpgradeSys.instance.ApplyUpgrade(upgradeData.upgradeType);
				}
			}
		}
	}
}
