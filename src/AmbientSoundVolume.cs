/*
 * Plays looping ambient clips according to where the player stands. Every enabled volume registers
 * in a static list. The first one to register creates a manager object that owns up to eight
 * AudioSources. Each frame the manager gives a source to every local volume whose rectangle holds
 * the player, and to the global volumes. Each volume stops its sound one frame after the manager
 * stops refreshing it.
 */
using System.Collections.Generic;
using UnityEngine;

public class AmbientSoundVolume : MonoBehaviour {

    /// <summary>
    /// Rectangle on the XZ plane: x and y offset the centre from the transform along X and Z, and
    /// width and height are full sizes.
    /// </summary>
    public Rect bounds;
    public float fadeArea = 5;

    public bool isGlobal = false;
    public AudioClip clip;
    public AudioClip clipSecondary;

    public static AmbientSoundVolume instance;
    public static List<AmbientSoundVolume> volumes;

    private bool isManager = false;

    /// <summary>
    /// Channel count shared by the per-volume arrays; only the manager's copies are used.
    /// </summary>
    private static int numChannels = 8;
    private AmbientSoundVolume[] slotVolumes = new AmbientSoundVolume[numChannels];
    private float[] slotLevels = new float[numChannels];
    private AudioSource[] audioSources = new AudioSource[numChannels];

    private int usedSlots = 0;
    private bool usesAudioSource = false;
    private AudioSource currentAudioSource;
    private int keepAlive;

    private void Update() {
        if (isManager) {
            if (MainPlayer.instance) {
                usedSlots = 0;
                Vector3 pos = MainPlayer.instance.transform.position;
                float highestVUV = 0;

                for (int i = 0; i < volumes.Count; i++) {
                    if (usedSlots >= slotVolumes.Length) {
                        break;
                    }

                    if (volumes[i].isGlobal) {
                        // A global volume's secondary clip becomes the fallback for volumes that
                        // have no clip of their own.
                        clipSecondary = volumes[i].clipSecondary;
                    } else {
                        // HitTest returns only 0 or 1, so highestVUV ends at 1 whenever any local
                        // volume holds the player.
                        float output = HitTest(pos, volumes[i]);
                        if (output > 0) {
                            if (output > highestVUV) {
                                highestVUV = output;
                            }
                            slotVolumes[usedSlots] = volumes[i];
                            slotLevels[usedSlots] = output;
                            usedSlots++;
                        }
                    }
                }

                for (int i = 0; i < volumes.Count; i++) {
                    if (usedSlots >= slotVolumes.Length) {
                        break;
                    }

                    if (volumes[i].isGlobal) {
                        slotVolumes[usedSlots] = volumes[i];
                        // Global volumes play at 1 - highestVUV: full volume when no local volume
                        // holds the player, and silent while one does.
                        slotLevels[usedSlots] = 1 - highestVUV;
                        usedSlots++;
                    }
                }

                // Slots beyond this frame's count may still hold volumes from earlier frames, so
                // those are stopped and cleared here.
                for (int i = usedSlots; i < slotVolumes.Length; i++) {
                    if (slotVolumes[i] != null) {
                        slotVolumes[i].DisableIt();
                        slotVolumes[i] = null;
                    }
                }

                for (int i = 0; i < slotVolumes.Length; i++) {
                    if (i < usedSlots) {
                        if (!audioSources[i]) {
                            // Sources are created on the manager object the first time a slot is
                            // used and are kept, one per slot.
                            audioSources[i] = gameObject.AddComponent<AudioSource>();
                        }

                        AudioSource targetAS = audioSources[i];
                        slotVolumes[i].UpdateForNextRound(slotLevels[i], targetAS, clipSecondary);
                    } else if (audioSources[i]) {
                        audioSources[i].Stop();
                    }
                }
            }
        }
    }
    private void LateUpdate() {
        if (usesAudioSource) {
            // Keep-alive: the manager sets keepAlive to 1 each Update and this LateUpdate takes it to
            // 0; only a frame without a refresh takes it to -1 and stops the sound.
            keepAlive--;
            if (keepAlive < 0) {
                DisableIt();
            }
        }
    }
    Rect r;
    private void OnDrawGizmosSelected() {
        Vector3 p = transform.position;

        // outer - fade
        r.width = bounds.width + fadeArea;
        r.height = bounds.height + fadeArea;
        p.x += bounds.x;
        p.z += bounds.y;

        Gizmos.color = Color.yellow;

        Gizmos.DrawWireCube(p, new Vector3(bounds.width, 1, bounds.height));
    }

    private void DisableIt() {
        if (usesAudioSource && currentAudioSource) {
            currentAudioSource.Stop();
        } 
        usesAudioSource = false;
    }

    private void UpdateForNextRound(float level, AudioSource source, AudioClip secondary) {
        keepAlive = 1;

        // If this volume played on another slot's source last frame, that source is stopped before
        // switching.
        if (usesAudioSource && currentAudioSource != source) {
            currentAudioSource.Stop();
        }

        currentAudioSource = source;
        usesAudioSource = true;

        if (clip == null) {
            source.clip = secondary;
        } else {
            source.clip = clip;
        }

        source.volume = level * MainCore.instance.volumeAmbient;
        source.loop = true;
        // Plays only when stopped, so a continuing loop is not restarted every frame.
        if (!source.isPlaying) {
            source.Play();
        }
    }

    internal bool IsInside(Vector3 p) {
        usedSlots = 0;
        for (int i = 0; i < volumes.Count; i++) {
            if (usedSlots >= slotVolumes.Length) {
                break;
            }

            if (!volumes[i].isGlobal) {
                bool doesIt = HitTest(p, volumes[i]) > 0;
                if (doesIt) {
                    return true;
                }
            }
        }

        return false;
    }

    private float HitTest(Vector3 p, AmbientSoundVolume asv) {
        float output = 0;

        Vector3 volumePos = asv.transform.position;
        // Uses half extents plus fadeArea on each side, so a 10 by 10 volume with fadeArea 5
        // reaches 10 units from its centre in X and Z.
        this.r.width = asv.bounds.width * 0.5f + asv.fadeArea;
        this.r.height = asv.bounds.height * 0.5f + asv.fadeArea;
        this.r.x = volumePos.x + asv.bounds.x;
        this.r.y = volumePos.z + asv.bounds.y;
        if (p.x > this.r.x - this.r.width && p.x < this.r.x + this.r.width && p.z > this.r.y - this.r.height && p.z < this.r.y + this.r.height) {
            output = 1;
        }

        return output;
    }

    private void UpdateThisVolume(AmbientSoundVolume ambientSoundVolume) {

    }

    private void AddVolume(AmbientSoundVolume asv) {
        if (!instance) {
            InitNewManager();
        }
        volumes.Add(asv);
    }

    private void InitNewManager() {
        GameObject go = new GameObject("AmbientSound_Manager");
        // The object is inactive while the component is added, so its OnEnable waits until
        // instance is set and the manager flagged. OnEnable then returns early instead of
        // registering itself or creating another manager.
        go.SetActive(false);
        instance = go.AddComponent<AmbientSoundVolume>();
        instance.FlagAsManager();
        go.SetActive(true);
    }

    private void FlagAsManager() {
        volumes = new List<AmbientSoundVolume>();
        isManager = true;
    }
    private void OnEnable() {
        if (instance && instance == this) {
            return;
        }
        AddVolume(this);
    }

    private void OnDisable() {
        // Creates a manager if none exists, so the volumes list is in place before this volume is
        // removed.
        if (!instance) {
            InitNewManager();
        }
        volumes.Remove(this);
        DisableIt();
    }

}
