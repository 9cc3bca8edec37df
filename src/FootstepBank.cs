/*
 * Static footstep lookup that plays a random clip from the category whose type matches, through
 * the first registered instance.
 */
using UnityEngine;
using zl;

public class FootstepBank : MonoBehaviour
{
    public static FootstepBank instance;

    public FootstepCategory[] footstepVault;
    // Use this for initialization
    void Awake()
    {
        // Only the first awakened bank becomes instance; later ones are ignored.
        if(!instance)
        {
            instance = this;
        }
    }

    public static void PlayFootstep(Vector3 pos, string type, float volume = 1)
    {
        foreach(var foots in instance.footstepVault)
        {
            if (type == foots.type)
            {
                int index = Utils.Random(0, foots.sounds.Length);

                SoundManager.PlaySoundAt(foots.sounds[index], pos, volume);
                return;
            }
        }

        // An unmatched type falls back to the first clip of the first category.
        SoundManager.PlaySoundAt(instance.footstepVault[0].sounds[0], pos, volume);
    }

}

[System.Serializable]
public class FootstepCategory
{
    public AudioClip[] sounds;
    public string type;
}
