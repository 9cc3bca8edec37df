/*
 * On the main player's first entry, this reports itself to TrainLevelMainScript.FinishMetroTravel.
 * Door opening is a separate public step: OpenTheDoors turns off the blocking colliders, plays the
 * door sound and starts easing each door toward its reference position every frame.
 */
using UnityEngine;

public class MetroExitDetection : MonoBehaviour
{
    public Transform[] doorsToClose;
    public Transform[] doorsRefs;
    public GameObject[] collidersToEnable;

    bool triggered;
    public TrainLevelMainScript trainLevelSCript;
    public AudioSource doorSound;
    /// <summary>
    /// This flag guards the travel-finished report, so the report happens once. triggered
    /// separately controls the door motion.
    /// </summary>
    bool playerEntered;
    private void OnTriggerEnter(Collider other)
    {
        if (!playerEntered)
        {
            if (other.gameObject == MainPlayer.instance.gameObject)
            {
                playerEntered = true;
                trainLevelSCript.FinishMetroTravel(this);
            }
        }
    }

    public void OpenTheDoors()
    {
        triggered = true;
        doorSound.Play();
        foreach (var ca in collidersToEnable)
        {
            ca.SetActive(false);
        }
    }

    private void Update()
    {
        if (triggered)
        {
            for (int i = 0; i < doorsRefs.Length; i++)
            {
                // Doors are paired by index with their references, and each approaches along a
                // deltaTime*3 eased lerp.
                doorsToClose[i].transform.position = Vector3.Lerp(doorsToClose[i].transform.position, doorsRefs[i].transform.position, Time.deltaTime * 3f);
            }
        }
    }
}
