/*
 * Acts as a one-shot trigger. The first time the main player enters it, it enables the listed
 * colliders, starts the metro trip on TrainLevelMainScript and plays the door sound. From then on,
 * each frame eases every door toward its matching reference position.
 */
using UnityEngine;

public class MetroEntranceDetection : MonoBehaviour
{
    public Transform[] doorsToClose;
    public Transform[] doorsRefs;
    public GameObject[] collidersToEnable;

    bool triggered;
    public TrainLevelMainScript trainLevelSCript;
    public AudioSource doorSound;
    private void OnTriggerEnter(Collider other)
    {
        if (!triggered)
        {
            if (other.gameObject == MainPlayer.instance.gameObject)
            {
                triggered = true;

                foreach (var ca in collidersToEnable)
                {
                    ca.SetActive(true);
                }

                trainLevelSCript.InitMetroTravel();
                doorSound.Play();
            }
        }
    }

    private void Update()
    {
        if(triggered)
        {
            for (int i = 0; i < doorsRefs.Length; i++)
            {
                // Lerping by deltaTime*3 from the current position gives an eased approach that
                // slows near the target. The two door arrays are paired by index, so doorsToClose
                // needs at least as many entries as doorsRefs.
                doorsToClose[i].transform.position = Vector3.Lerp(doorsToClose[i].transform.position, doorsRefs[i].transform.position, Time.deltaTime * 3f);
            }
        }
    }
}
