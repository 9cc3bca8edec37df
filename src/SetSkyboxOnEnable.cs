/*
 * On enable, replaces the scene skybox if a material is assigned.
 */
using UnityEngine;

public class SetSkyboxOnEnable : MonoBehaviour
{
	public Material skyboxToSet;

	private void OnEnable()
	{
		if (skyboxToSet)
		{
			RenderSettings.skybox = skyboxToSet;
		}
	}
}
