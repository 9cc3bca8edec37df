/*
 * Holds a set of UpgradeBase components assigned in the Inspector.
 */
using UnityEngine;

public class UpgradesPool : MonoBehaviour
{
	public UpgradeBase[] upgrades;
}
