/*
 * Unless cheats are on, enables the component only when the save holds a non-empty string under
 * dataIDToUnlock.
 */
using UnityEngine;

public class EnableComponentByData : MonoBehaviour
{
	public MonoBehaviour componentToEnable;

	public string dataIDToUnlock;

	private void OnEnable()
	{
		if (MainCore.AllCheat())
			return;
		componentToEnable.enabled = CurrentSaveData.GetString(dataIDToUnlock, "") != "";
	}
}
