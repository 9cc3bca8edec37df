/*
 * When the main player enters this trigger, fades out the in-game music, but only if a music
 * player instance exists.
 */
using UnityEngine;

public class BossFadeDetection : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == MainPlayer.instance.gameObject)
            if (MusicPlayerIngame.instance)
                MusicPlayerIngame.SetFadeOut();
    }
}
