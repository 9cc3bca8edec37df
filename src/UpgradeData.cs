/*
 * Shop entry that pairs an upgrade type with its price, title, icon and description.
 */
using UnityEngine;

[System.Serializable]
public class UpgradeData
{
	public UpgradeBase.UpgradeType upgradeType;

	public string title;

	public int price;

	public Sprite icon;

	public string description;
}
