/*
 * Plays a random voice clip per event type on one AudioSource, cutting off whatever was playing.
 */
using UnityEngine;

public class SoundBox : MonoBehaviour
{
    public AudioClip[] alert;
    public AudioClip[] cheer;
    public AudioClip[] wander;
    public AudioClip[] hurt;
    public AudioClip[] die;

    public AudioSource ass;

    private void Awake()
    {
        // Always replaces any inspector-assigned source with the one on this object.
        ass = GetComponent<AudioSource>();
    }

    public void PlayAlert()
    {
        PlayRandomAudioFromList(alert);
    }

    public void PlayHurt()
    {
        PlayRandomAudioFromList(hurt);
    }

    public void PlayDie()
    {
        PlayRandomAudioFromList(die);
    }

    public void PlayCheer()
    {
        PlayRandomAudioFromList(cheer);
    }


    void PlayRandomAudioFromList(AudioClip[] list)
    {
        if (list == null || list.Length == 0)
            return;

        // Stopping first means a new event interrupts the previous clip.
        ass.Stop();

        ass.clip = list[zl.Utils.Random(0, list.Length)];
        ass.Play();
    }

    internal void PlayWander()
    {
        PlayRandomAudioFromList(wander);
    }
}
