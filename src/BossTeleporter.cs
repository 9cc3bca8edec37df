/*
 * Teleporter that stays hidden and inert for four seconds, then shows its renderers and accepts
 * the main player once. On entry it sends the configured messages, then either travels to the next
 * episode in a full run or starts the player's teleporter sequence.
 */
using UnityEngine;

public class BossTeleporter : MonoBehaviour
{
    float wakeTimer;
    bool habilitado;
    public GameObject nextEpisode;
    bool started;
    public GameObject[] renderers;

    public DoubleStringData[] dataToSave;
    
    void Awake()
    {
        foreach (var item in renderers)
        {
            item.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        wakeTimer += Time.deltaTime;
        if (!habilitado && wakeTimer > 4f)
        {
            habilitado = true;
            foreach (var item in renderers)
            {
                item.SetActive(true);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!habilitado)
        {
            return;
        }
        if (started)
        {
            return;
        }
        if (other.gameObject == MainPlayer.instance.gameObject)
        {
            ActorPlayerStub player = other.gameObject.GetComponent<ActorPlayerStub>();
            if (player)
            {
                if (player.isMainPlayer)
                {
                    foreach (DoubleStringData item in dataToSave)
                    {
                        // Each entry calls the named method via SendMessage on its object before
                        // the transfer starts.
                        item.objToSendMessage.SendMessage(item.message);
                    }
                    if (StageMotherSystem.instance.isFullRun&&nextEpisode!=null)
                    {
                        MainCore.InitPlayerTravelToThisWorld(nextEpisode, player.gameObject);
                    }
                    else
                    {
                        player.InitTeleporterSequence();
                    }
                    // Set after the first successful entry so later trigger contacts are ignored.
                    started = true;
                }
            }
        }

    }
}
/// <summary>
/// Pairs a target object with a method name for SendMessage.
/// </summary>
[System.Serializable]
public class DoubleStringData
{
    public GameObject objToSendMessage;
    public string message = "";
}
