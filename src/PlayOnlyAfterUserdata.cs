/*
 * Waits until PlatformManager reports no busy file operation, then fires evento once, delay
 * seconds later, through the LAteHi method named in Invoke.
 */
using UnityEngine;
using UnityEngine.Events;
using pan;

public class PlayOnlyAfterUserdata : MonoBehaviour
{
    public float delay = 0.25f;
    public UnityEvent evento;
    bool playing;

    void Update()
    {
        if(playing == false)
        {
            if (PlatformManager.IsFileOpsBusy() == false)
            {
                Invoke("LAteHi", delay);
                playing = true;
            }
        }
    }

    public void LAteHi()
    {
        evento.Invoke();
    }
}
