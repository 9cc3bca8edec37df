/*
 * Starts the assigned AudioSource on its own clip, restarting it if it is already playing.
 */
using UnityEngine;

public class AudioHelper : MonoBehaviour
{
    public AudioSource audioSource;
    public void PlayAudio()
    {
        this.audioSource.Play();
    }
}
