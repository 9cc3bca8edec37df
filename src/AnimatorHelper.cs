/*
 * Plays one clip through the given AudioSource as a one-shot, so repeated calls overlap instead of
 * restarting.
 */
using UnityEngine;

public class AnimatorHelper : MonoBehaviour
{
    public AudioSource ass;

    public AudioClip audioToPlay;

    public void PlaySound()
    {
        ass.PlayOneShot(audioToPlay);
    }
}
