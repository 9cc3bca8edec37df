using System.Collections.Generic;
using UnityEngine;

public class VendingMachineMaster : MonoBehaviour
{
	public UpgradeData[] upgradesAvailable;

	private bool isLocked = true;

	public InteractableObject[] buttons;

	private void Start()
	{
		InteractableObject[] array = buttons;
		foreach (InteractableObject interactableObject in array)
		{
			((Component)interactableObject).gameObject.SetActive(false);
		}
	}

	private void Update()
	{
		if (isLocked && (bool)MainPlayer.instance && zl.Utils.LazyDistanceCheck(((Component)MainPlayer.instance).transform.position, base.transform.position, 6f))
		{
			UnlockThis();
		}
	}

	private void UnlockThis()
	{
		isLocked = false;
		List<UpgradeData> list = new List<UpgradeData>();
		UpgradeData[] array = upgradesAvailable;
		foreach (UpgradeData upgradeData in array)
		{
			if (UpgradeBase.IsAvailable(upgradeData.upgradeType))
			{
				list.Add(upgradeData);
			}
		}
		InteractableObject[] array2 = buttons;
		foreach (InteractableObject interactableObject in array2)
		{
			if (list.Count == 0)
			{
				break;
			}
			int num = zl.Utils.Random(0, list.Count);
			Debug.Log((object)("r" + num + "ups " + list.Count));
			UpgradeData upg = list[num];
			list.RemoveAt(num);
			interactableObject.GetUpgradeFeed(upg);
			((Component)interactableObject).gameObject.SetActive(true);
		}
	}

	internal static bool IsTeleporterPossible()
	{
		return false;
	}

	public void Purchase(string upgradeName)
	{
		UpgradeData[] array = upgradesAvailable;
		foreach (UpgradeData upgradeData in array)
		{
			if (!(upgradeName != upgradeData.upgradeType.ToString()))
			{
				float totalMoney = MainPlayer.instance.totalMoney;
				if ((float)upgradeData.price <= (float)totalMoney && UpgradeBase.IsApplicable(upgradeData.upgradeType, showReason: true))
				{
					MainPlayer.TakeMoneyNow(upgradeData.price, "Purchased Upgrade");
					UpgradeSys.instance.ApplyUpgrade(upgradeData.upgradeType);
				}
			}
		}
	}
}
