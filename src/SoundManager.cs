/*
 * Plays positional clips and menu sounds, scaling every volume by the global sound setting; menu
 * sounds go through the first instance's AudioSource.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public float menuSoundsVolume = 0.5f;

	public AudioClip menuConfirm;

	public AudioClip menuCancel;

	public AudioClip menuSelect;

	public static SoundManager instance;

	public AudioSource audioSource;

	private void Awake()
	{
		// Only the first instance registers; later ones leave the singleton unchanged.
		if (instance == null)
		{
			instance = this;
			audioSource = GetComponent<AudioSource>();
		}
	}

	internal static void PlaySoundAt(AudioClip clip, Vector3 position, float volume = 1f)
	{
		AudioSource.PlayClipAtPoint(clip, position, MainCore.instance.volumeSound * volume);
	}

	public static void PlayMenuSound(int i)
	{
		// Index 0 is confirm, 1 cancel, 2 select, and any other index plays nothing; with
		// volumeSound 0.8 the menu volume is 0.8 × 0.5 = 0.4.
		if (i == 0)
		{
			instance.audioSource.PlayOneShot(instance.menuConfirm, MainCore.instance.volumeSound * instance.menuSoundsVolume);
		}
		else if (i == 1)
		{
			instance.audioSource.PlayOneShot(instance.menuCancel, MainCore.instance.volumeSound * instance.menuSoundsVolume);
		}
		else if (i == 2)
		{
			instance.audioSource.PlayOneShot(instance.menuSelect, MainCore.instance.volumeSound * instance.menuSoundsVolume);
		}
	}
}
