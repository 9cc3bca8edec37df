/*
 * One registry entry: a prefab reference, a description and an optional thumbnail sprite shown by
 * ZL_RegistryBrowser.
 */
using UnityEngine;

[System.Serializable]
public class RegistryData
{
	public GameObject reference;

	public string title;

	public string description;

	public Sprite sprite;
}
