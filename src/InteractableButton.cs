/*
 * Forwards a press by sending messageToSend to another object, doing nothing when none is
 * assigned.
 */
using UnityEngine;

public class InteractableButton : MonoBehaviour
{
    public string messageToSend = "PressIt";
    public GameObject objectToSendMessage;
    public void PressIt()
    {
        if(objectToSendMessage)
        {
            objectToSendMessage.SendMessage(messageToSend);
        }
    }
}
