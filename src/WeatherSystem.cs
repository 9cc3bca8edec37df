/*
 * Drives the scene's PrecipitationManager rain and snow amounts from the preset selected by
 * weatherIndex. Enabling snaps both amounts to the preset. Update then eases them toward it, so a
 * changed index blends in over time, and disabling sets both to zero. Without a
 * PrecipitationManager, the component disables itself in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeatherSystem : MonoBehaviour
{
	public WeatherData[] weathers;

	public List<Light> lights;

	public int weatherIndex;

	private PrecipitationManager preciptationManager;

	private void Start()
	{
		preciptationManager = PrecipitationManager.instance;
		if (!preciptationManager)
		{
			enabled = false;
		}
	}

	private void Update()
	{
		if (preciptationManager.rain.amount != CurrentWeather().rainStrength)
		{
			// The Lerp factor is deltaTime times 0.1. At 60 fps each frame closes about 0.17% of
			// the remaining gap, so a change takes tens of seconds.
			preciptationManager.rain.amount = Mathf.Lerp(preciptationManager.rain.amount, CurrentWeather().rainStrength, Time.deltaTime * 0.1f);
		}
		if (preciptationManager.snow.amount != CurrentWeather().snowStrength)
		{
			preciptationManager.snow.amount = Mathf.Lerp(preciptationManager.snow.amount, CurrentWeather().snowStrength, Time.deltaTime * 0.1f);
		}
	}

	private void OnEnable()
	{
		// OnEnable runs before Start, so it fetches the manager itself.
		preciptationManager = PrecipitationManager.instance;
		if (preciptationManager)
		{
			ApplyCurrentWeather();
		}
	}

	private void OnDisable()
	{
		ResetWeather();
	}

	private void ResetWeather()
	{
		if (preciptationManager)
		{
			preciptationManager.rain.amount = 0f;
			preciptationManager.snow.amount = 0f;
			Debug.Log("reset weather");
		}
	}

	private WeatherData CurrentWeather()
	{
		return weathers[weatherIndex];
	}

	public void ApplyCurrentWeather()
	{
		preciptationManager.rain.amount = CurrentWeather().rainStrength;
		preciptationManager.snow.amount = CurrentWeather().snowStrength;
		Debug.Log("apply weather");
	}
}
