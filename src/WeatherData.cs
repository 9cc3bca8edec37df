/*
 * Settings for one weather preset. WeatherSystem reads only its rain and snow strengths.
 */
using UnityEngine;

[System.Serializable]
public class WeatherData
{
	public Light[] directionalLights;

	public AudioClip ambientOutside;

	public AudioClip ambientInside;

	public AudioClip ambientIsolated;

	public float rainStrength;

	public float snowStrength;
}
