/*
 * Recycles hit and debris effects per material type and plays matching material sounds. On Awake,
 * one shared instance builds one pool object per roster entry. CreateElementalAt takes the next
 * object from that type's pool, moves it and restarts it. The sound helpers choose one of an
 * object's material parts at random. They then play a random collision or destroy clip from the
 * roster entries with that type.
 */
using System.Collections.Generic;
using UnityEngine;
using zl;

public class PoolManager : MonoBehaviour
{
    public static PoolManager instance;
    public GameObject personalTeleportEffect;
    AudioSource audioSource;

    public enum ElementType
    {
        Wood, Steel, Plastic, Circuit, Paper, Glass, Bullet, PaperXXX,Blood, shell9mm, shell12,shellEnergy,shellHeavy, flame, Concrete
    }

    /// <summary>
    /// Built once in Awake. Dictionary.Add throws on a repeated key, so each ElementType may appear
    /// only once in elementalRooster. A type missing from the roster makes CreateElementalAt throw
    /// KeyNotFoundException.
    /// </summary>
    internal Dictionary<ElementType, DumbPoolFuck> poolDic;
    public ElementalRoosterData[] elementalRooster;

    public AudioClip[] sfxFleshHit;
    private void Awake()
    {
        if (!instance)
        {
            instance = this;
            audioSource = GetComponent<AudioSource>();

            poolDic = new Dictionary<ElementType, DumbPoolFuck>();
            for (int i = 0; i < elementalRooster.Length; i++)
            {
                poolDic.Add(elementalRooster[i].elementType, new DumbPoolFuck(elementalRooster[i].elementRefs, elementalRooster[i].smallElementRefs));
            }
        }
        else
        {
            // A second PoolManager switches its own object off and leaves instance as it was.
            gameObject.SetActive(false);
        }
    }

    public static GameObject CreateElementalAt(Vector3 pos, ElementType elementType, bool smallVersion = false)
    {
        GameObject pooled;
        if (smallVersion == false)
        {
            pooled = instance.poolDic[elementType].GetPooledObj();
        }
        else
        {
            pooled = instance.poolDic[elementType].GetPooledObjSmall();
        }

        // Turning the object off and on again makes a recycled effect that is still active run
        // OnDisable and OnEnable. This restarts it at the new position.
        pooled.SetActive(false);
        pooled.transform.position = pos;
        pooled.SetActive(true);

        return pooled;
    }

    public void ShowTeleportEffect(Vector3 spawnPos)
    {
    }

    internal static void PlayFleshContactSoundAt(Vector3 position)
    {
        PoolManager.PlayRandomAudioClipAtPos(instance.sfxFleshHit, position, 0.25f);
    }

    internal static void PlayRandomAudioClipAtPos(AudioClip[] soundList, Vector3 position, float volume = 1)
    {
        // An empty clip list plays nothing.
        if (soundList.Length == 0)
            return;

        SoundManager.PlaySoundAt(soundList[Utils.Random(0, soundList.Length)], position, volume);


    }

    internal static void PlayContactSoundAt(Vector3 position, ElementalData[] elementalParts)
    {
        if (elementalParts == null || elementalParts.Length == 0)//occured once
            return;

        // Picks one material part at random, then plays the collision clips of every roster entry
        // with the same type.
        int i = Utils.Random(0, elementalParts.Length);
        ElementalData part = elementalParts[i];
        for (int a = 0; a < instance.elementalRooster.Length; a++)
        {
            if (instance.elementalRooster[a].elementType == part.elementType)
            {
                PlayRandomAudioClipAtPos(instance.elementalRooster[a].sfxCollisions, position);
            }
        }
    }

    /// <summary>
    /// Same lookup as PlayContactSoundAt, but plays the roster entry's destroy clips.
    /// </summary>
    internal static void PlayBreakSoundAt(Vector3 position, ElementalData[] elementalParts)
    {
        if (elementalParts == null || elementalParts.Length == 0)//occured once
            return;

        int i = Utils.Random(0, elementalParts.Length);
        ElementalData part = elementalParts[i];

        for (int a = 0; a < instance.elementalRooster.Length; a++)
        {
            if (instance.elementalRooster[a].elementType == part.elementType)
            {
                PlayRandomAudioClipAtPos(instance.elementalRooster[a].sfxDestroy, position);
            }
        }
    }
}


[System.Serializable]
public class ElementalData
{
    public PoolManager.ElementType elementType;
    public float ratio = 1;
}


[System.Serializable]
public class ElementalRoosterData
{
    public GameObject[] elementRefs;
    public GameObject[] smallElementRefs;
    public PoolManager.ElementType elementType;
    public AudioClip[] sfxCollisions;
    public AudioClip[] sfxDestroy;
}


[System.Serializable]
public class DumbPoolFuck
{
    public GameObject[] elementRefs;
    public GameObject[] elementRefsSmall;
    private GameObject[] pool = new GameObject[64];
    private GameObject[] poolSmall = new GameObject[64];

    private int index = 0;
    private int indexSmall = 0;

    public DumbPoolFuck(GameObject[] lista, GameObject[] listasmall)
    {
        elementRefs = lista;
        elementRefsSmall = listasmall;
    }

    public GameObject GetPooledObj()
    {
        GameObject target = null;
        // An empty slot gets a new instance of a variant chosen by Random.Range, which excludes
        // the upper bound. The instance is parented under the PoolManager so pooled objects stay
        // grouped.
        if (pool[index] == null)
        {
            int variant = Random.Range(0, elementRefs.Length);
            target = MonoBehaviour.Instantiate(elementRefs[variant]);
            target.transform.parent = PoolManager.instance.transform;
            pool[index] = target;
        }
        else
        {
            target = pool[index];
        }

        index++;
        // Wraps the cursor, for example 63 to 64 to 0, so slots are reused in order.
        if (index >= pool.Length)
            index = 0;

        return target;
    }

    public GameObject GetPooledObjSmall()
    {
        GameObject target = null;
        if (poolSmall[indexSmall] == null)
        {
            // Needs a non-empty small variant list, just as the full pool needs elementRefs.
            int variant = Random.Range(0, elementRefsSmall.Length);
            target = MonoBehaviour.Instantiate(elementRefsSmall[variant]);
            target.transform.parent = PoolManager.instance.transform;
            poolSmall[indexSmall] = target;
        }
        else
        {
            target = poolSmall[indexSmall];
        }

        indexSmall++;
        if (indexSmall >= poolSmall.Length)
            indexSmall = 0;

        return target;
    }
}
