/*
 * An on-screen message line. The static ShowMessage forwards to the instance set by the last
 * Awake, which shows the text in upper case for three seconds before Update clears it. A new
 * message restarts the timer, and ShowMessage needs an instance to exist.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FPS_GenericConsole : MonoBehaviour
{
    TextMeshPro text;
    float time;
    public ActorPlayerStub cdd;
    public static FPS_GenericConsole instance;
    private void Awake()
    {
        instance = this;
        text = GetComponent<TextMeshPro>();
        text.text = "";
    }

    public static void ShowMessage(string message)
    {
        instance.ShowMsg(message);
    }

    void ShowMsg(string message)
    {
        time = 3;
        message = (message.ToUpper());
        text.text = (message);
    }

    void Update()
    {
        if(time>0)
        {
            time -= Time.deltaTime;
            if(time<=0)
            {
                text.text = "";
            }
        }
    }
}
