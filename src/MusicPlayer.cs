using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    public string ingameMusicFolder;
    public AudioSource musicPlayer;

    List<FileInfo> selection;
    int currentTrack;
    int finishedCount;

    float timePlaying;

    private void OnEnable()
    {
        // With an empty folder, selection[0] throws on the next line.
        selection = new List<FileInfo>(new DirectoryInfo(Path.Combine(Application.dataPath, ingameMusicFolder)).GetFiles());
        currentTrack = 0;
        // Starting the coroutine by name lets it be stopped by the same string.
        StartCoroutine("LoadBackgroundMusic", selection[currentTrack]);
    }

    IEnumerator LoadBackgroundMusic(FileInfo musicFile)
    {
        Debug.Log("Play music?: " + musicFile.Name);
        // Files with meta in the name are skipped without playing. The source then stays stopped,
        // so Update moves on to the next file.
        if (musicFile.Name.Contains("meta"))
        {
            yield break;
        }

        Debug.Log("Play music!: " + musicFile.Name);
        string filePath = string.Format("file://{0}", musicFile.FullName);
        using (WWW www = new WWW(filePath))
        {
            // Yielding the request waits until the file is fully loaded before the clip is read.
            yield return www;

            musicPlayer.clip = www.GetAudioClip(false, false);
        }
        musicPlayer.Play();
    }

    private void Update()
    {
        // A song counts as finished once the source has stayed stopped for a few frames after its first second.
        timePlaying += Time.deltaTime;
        // Because of short-circuiting, finishedCount rises only on frames that are stopped and
        // past the first second. The fourth such frame triggers the advance.
        if (!musicPlayer.isPlaying && timePlaying > 1f && ++finishedCount > 3)
        {
            SongFinished();
        }
    }

    private void SongFinished()
    {
        Debug.Log("sound seek time: " + musicPlayer.timeSamples + " total " + (musicPlayer.clip ? musicPlayer.clip.samples : 0));
        currentTrack++;
        finishedCount = 0;
        timePlaying = 0;

        // Wraps to the first file after the last one, so the folder plays in an endless loop.
        if (currentTrack >= selection.Count)
        {
            currentTrack = 0;
        }
        var newfile = selection[currentTrack];
        StartCoroutine("LoadBackgroundMusic", newfile);
    }
}
