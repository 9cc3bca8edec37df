/*
 * Slides a set of door parts open once the player enters this trigger, unless the door is locked.
 * While locked, the parts snap back to their starting local positions. Every switch between open
 * and locked plays the attached audio source once. ForceToOpen overrides the lock and keeps the
 * door open from then on.
 */
using UnityEngine;

public class DoorAuto : MonoBehaviour
{
    public Transform[] doors;

    public Transform[] endPos;

    private Vector3[] originalPos;

    /// <summary>
    /// Latches true on the player's first entry and is never reset, so an unlocked door stays open.
    /// </summary>
    private bool triggered = false;

    public bool isLocked = false;

    public bool forceAlwaysOpen = false;

    /// <summary>
    /// Starts true so that the first frame the door opens counts as a state change and plays the
    /// sound.
    /// </summary>
    private bool waslocked = true;

    private void Start()
    {
        originalPos = new Vector3[doors.Length];
        for (int i = 0; i < doors.Length; i++)
        {
            originalPos[i] = doors[i].localPosition;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!triggered && other.gameObject == MainPlayer.instance.gameObject)
        {
            triggered = true;
        }
    }

    private void Update()
    {
        // Opening eases each door toward the world position of its matching endPos entry, covering
        // about 3 × deltaTime of the remaining gap each frame. When the door is neither open nor
        // locked, the parts stay where they are.
        if ((!isLocked && triggered) || forceAlwaysOpen)
        {
            for (int i = 0; i < doors.Length; i++)
            {
                doors[i].transform.position = Vector3.Lerp(doors[i].transform.position, endPos[i].transform.position, Time.deltaTime * 3f);
            }
            ChangeLock(locked: false);
        }
        else if (isLocked)
        {
            for (int j = 0; j < doors.Length; j++)
            {
                // Closing uses a much faster rate (23) than opening, so a locked door shuts almost
                // at once.
                doors[j].transform.localPosition = Vector3.Lerp(doors[j].transform.localPosition, originalPos[j], Time.deltaTime * 23f);
            }
            ChangeLock(locked: true);
        }
    }

    private void ChangeLock(bool locked)
    {
        if (locked != waslocked)
        {
            GetComponent<AudioSource>().Play();
        }
        waslocked = locked;
    }

    internal void ForceToOpen()
    {
        isLocked = false;
        forceAlwaysOpen = true;
    }
}
