/*
 * Holds the rain and snow amounts that WeatherSystem fades toward the current weather. The first
 * one awake becomes the instance.
 */
using UnityEngine;

public class PrecipitationManager : MonoBehaviour
{
    public static PrecipitationManager instance;

    [System.Serializable]
    public class Precipitation
    {
        public float amount;
    }

    public Precipitation rain = new Precipitation();
    public Precipitation snow = new Precipitation();

    void Awake()
    {
        if (instance == null)
            instance = this;
    }
}
