/*
 * Runs the metro's sound as a small state machine. SetMoving plays the start clip once and then
 * loops the moving clip. SetEnding plays the ending clip once and then loops the idle clip. Every
 * frame it crossfades at one volume unit per second: during the start, moving and ending states
 * the placed sounds fade out and the ambient source fades in, and in idle the reverse happens.
 */
using UnityEngine;

public class MetroAmbientsound : MonoBehaviour
{
    const int st_iddle = 0;
    public AudioSource[] metroPlacedSounds;
    public AudioSource metroAmbientSound;

    public AudioClip metroIddle;
    public AudioClip metroStart;
    public AudioClip metroMoving;
    public AudioClip metroEnding;

    int st;
    int st_iddleEnter = 1;
    int st_moving = 2;
    /// <summary>
    /// The start and ending states hold the values 11 and 22, so they stay distinct from the idle
    /// value 0 and the moving value 2. Update waits in these two states for their one-shot clip to
    /// end.
    /// </summary>
    int st_start = 1 * 10 + 1;
    int st_ending = 2 * 10 + 2;

    public void SetMoving()
    {
        SetState(st_moving);
    }

    public void SetEnding()
    {
        // Passing the idle value makes SetState enter the ending transition, not idle directly;
        // idle is reached only after the ending clip finishes.
        SetState(st_iddle);
    }

    private void SetState(int newState)
    {
        if (newState == st_moving)
        {
            st = st_start;
            PlaySound(metroStart, false);
        }
        else if (newState == st_iddle)
        {
            st = st_ending;
            PlaySound(metroEnding, false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The start, moving and ending states count as travelling. Any other value, including the
        // initial 0, counts as idle and reverses the fade direction.
        bool amb = (st == st_start || st == st_moving || st == st_ending);
        float sign = 1f;
        if (!amb)
            sign = -1f;

        float vol;
        foreach (var sound in metroPlacedSounds)
        {
            vol = sound.volume;
            // At one unit per second, a full fade from 1 to 0 takes one second; Clamp01 then holds
            // it at the bound.
            vol -= Time.deltaTime * sign;
            vol = Mathf.Clamp01(vol);
            sound.volume = vol;
        }
        vol = metroAmbientSound.volume;
        vol += Time.deltaTime * sign;
        vol = Mathf.Clamp01(vol);
        metroAmbientSound.volume = vol;

        if (st == st_start)
        {
            if (SoundPlayCompleted())
            {
                PlaySound(metroMoving, true);
                st = st_moving;
            }
        }
        else if (st == st_ending)
        {
            if (SoundPlayCompleted())
            {
                PlaySound(metroIddle, true);
                st = st_iddle;
            }
        }
    }

    private void PlaySound(AudioClip newclip, bool loop)
    {
        metroAmbientSound.clip = newclip;
        metroAmbientSound.loop = loop;
        metroAmbientSound.Play();
    }

    private bool SoundPlayCompleted()
    {
        // The clip counts as finished when the source has stopped or its playhead has reached the
        // clip's length.
        return !metroAmbientSound.isPlaying || metroAmbientSound.time >= metroAmbientSound.clip.length;
    }
}
