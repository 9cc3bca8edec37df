/*
 * Keeps a short-lived list of sound events. Each event stays for 0.25 seconds and is then dropped.
 */
using System.Collections.Generic;
using UnityEngine;
using zl;

public class SoundSpaceSim : MonoBehaviour
{
    List<SoundSimData> activeSounds = new List<SoundSimData>();
    public static SoundSpaceSim instance;


    private void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
    }

    void Update()
    {
        // Walks backwards so RemoveAt does not skip the next entry.
        for (int i = activeSounds.Count - 1; i >= 0; i--)
        {
            activeSounds[i].lifeTime -= Time.deltaTime;

            if (activeSounds[i].lifeTime < 0)
            {
                activeSounds.RemoveAt(i);
            }
        }
    }

    public static void RegisterSound(Vector3 pos,float radius)
    {
        instance.activeSounds.Add(new SoundSimData(pos, radius));
    }

    internal static List<SoundSimData> GetSoudsList()
    {
        // Returns the live list, not a copy, so entries can vanish on later frames.
        return instance.activeSounds;
    }
}

public class SoundSimData
{
    public Vector3 position;
    public float lifeTime = 0.25f;
    public float radius = 1f;

    public SoundSimData(Vector3 p, float r)
    {
        position = p;
        radius = r;
    }
}
