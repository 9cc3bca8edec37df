/*
 * A one-shot trigger. When the main player's object enters, it stores the GetInt value for the
 * enum's name plus one, then destroys itself so the same visit is counted only once.
 */
using UnityEngine;

public class DetectionArea : MonoBehaviour
{
    public enum keyValuesForDetection
    {
        visitedHentai,
    }
    public keyValuesForDetection keyValueToSave;

    void Start()
    {
        
    }
    void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == ActorPlayerStub.mainPlayer.gameObject)
        {
            CurrentSaveData.AddFloat(keyValueToSave.ToString(),
                CurrentSaveData.GetInt(keyValueToSave.ToString(), 0) + 1);
            Destroy(gameObject);
        }
    }
}
