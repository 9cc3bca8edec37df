/*
 * Plays in-game music from an AudioSource, with volume set to the global music volume times a fade
 * factor. Regular tracks come from a static shuffle bag, so no track repeats until every one has
 * played, and the bag survives across instances. Boss and transformation tracks start through
 * static calls. A transformation track plays once, then the previous clip resumes at the saved
 * position. SetFadeOut ramps the fade to silence, and any new PlayTrack restores full volume.
 */
using System.Collections.Generic;
using UnityEngine;
using zl;

public class MusicPlayerIngame : MonoBehaviour
{
    public AudioClip[] tracks;
    public AudioClip[] bossTracks;
    public AudioClip[] transformationTracks;
    AudioSource ass;
    static int currentTrack = 0;
    /// <summary>
    /// This list is static, so the tracks already drawn stay removed across scene reloads until the
    /// bag is refilled.
    /// </summary>
    static List<int> remainingTrackIndexes = new List<int>();

    float timePlaying;
    int finishedCount;

    public static MusicPlayerIngame instance;
    int state = 0;

    /// <summary>
    /// Fades at 0.4 per second, so full volume reaches silence in 2.5 seconds.
    /// </summary>
    public static void SetFadeOut()
    {
        instance.state = 1;
    }

    float fadeVolume = 1f;

    public static void PlayBossMusic(int index = 0)
    {
        if (!instance)
        {
            return;
        }
        instance.PlayTrack(instance.bossTracks[index]);
    }

    float lastseekpos = -1f;
    AudioClip lastClip;
    bool onTransformationTrack;
    public static void PlayTransformationMusic()
    {
        if (!instance)
        {
            return;
        }
        // The current clip and playhead are saved before switching, so they can be restored when
        // the transformation track ends.
        instance.lastseekpos = instance.ass.time;
        instance.lastClip = instance.ass.clip;
        instance.PlayTrack(instance.transformationTracks[0]);
        // PlayTrack sets loop to true and clears the transformation flag, so both must be set
        // after it.
        instance.ass.loop = false;
        instance.onTransformationTrack = true;
    }

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        ass = GetComponent<AudioSource>();
        PlayTrack(currentTrack);
    }

    void PlayTrack(int ind)
    {
        // An empty bag is refilled with every track index. With 3 tracks, the bag becomes [0,1,2];
        // drawing position 1 plays track 1 and leaves [0,2].
        if (remainingTrackIndexes.Count <= 0)
        {
            for (int i = 0; i < tracks.Length; i++)
            {
                remainingTrackIndexes.Add(i);
            }
        }
        int rand = Utils.Random(0, remainingTrackIndexes.Count);
        // The track played is drawn from the bag, replacing the passed index.
        ind = remainingTrackIndexes[rand];
        remainingTrackIndexes.RemoveAt(rand);
        PlayTrack(tracks[ind]);
    }

    private void PlayTrack(AudioClip track, float seekpos = 0f)
    {
        instance.state = 0;
        fadeVolume = 1f;
        ass.Stop();
        ass.clip = track;
        timePlaying = 0;
        finishedCount = 0;
        // The seek position is set before Play, so playback starts there. Regular tracks start
        // from 0.
        ass.time = seekpos;
        ass.loop = true;
        onTransformationTrack = false;
        ass.Play();
    }

    private void Update()
    {
        ass.volume = MainCore.instance.volumeMusic * fadeVolume;
        if (state == 1)
        {
            fadeVolume -= (Time.deltaTime * 0.4f);

            if (fadeVolume < 0)
            {
                fadeVolume = 0;
            }
        }

        // A transformation track plays without looping, so it stops on its own. Restoring through
        // PlayTrack clears the flag, so the resume happens once.
        if (onTransformationTrack && !ass.isPlaying)
        {
            PlayTrack(lastClip, lastseekpos);
        }
    }

    private void SongFinished()
    {
        currentTrack++;

        if (currentTrack >= tracks.Length)
        {
            currentTrack = 0;
        }
        PlayTrack(currentTrack);
    }
}
