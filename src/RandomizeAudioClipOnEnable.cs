/*
 * Each time the object is enabled, plays a randomly chosen clip from clips on its AudioSource.
 */
using UnityEngine;

public class RandomizeAudioClipOnEnable : MonoBehaviour
{
    public AudioClip[] clips;

    void OnEnable()
    {
        AudioSource sauce = GetComponent<AudioSource>();
        sauce.clip = clips[zl.Utils.Random(0,clips.Length)];
        sauce.Play();
    }
}
