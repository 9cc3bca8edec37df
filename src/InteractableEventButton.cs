/*
 * PressIt sends a named message to an optional target object, which need not have a receiver, then
 * invokes every configured UnityEvent in array order.
 */
using UnityEngine;
using UnityEngine.Events;

public class InteractableEventButton : MonoBehaviour
{
    public GameObject objectToSendMessage;

    public string messageToSend = "PressIt";

    [SerializeField] private UnityEvent[] eventsOnPress;

    public void PressIt()
    {
        if(objectToSendMessage)
            objectToSendMessage.SendMessage(messageToSend, SendMessageOptions.DontRequireReceiver);


        foreach (var ev in eventsOnPress)
        {
            ev.Invoke();
        }
    }
}
