/*
 * Label for a messages button. After each enable it waits until HouseMasterSystem exists and
 * reports that its content has loaded. It then counts the unlocked chats flagged as new and shows
 * either that count or the word Messages.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DesktopButton_Messages : MonoBehaviour
{
    public Text text;
    bool initRequest;
    float fucker;

    void OnEnable()
    {
        initRequest = true;
    }

    void Update()
    {
        if(initRequest && HouseMasterSystem.instance && HouseMasterSystem.ContentWasLoaded())
        {
            Inite();
            initRequest = false;
        }
    }

    void Inite()
    {
        List<ChatData> chats = HouseMasterSystem.GetUnlockedChat();
        int newMessages = 0;
        for (int i = 0; i < chats.Count; i++)
        {
            if(chats[i].IsNew())
            {
                newMessages++;
            }
        }

        // For example, one new chat reads "1 new message!" and three read "3 new messages!".
        if(newMessages>0)
        {
            text.text = newMessages.ToString() + " new message";
            if (newMessages > 1)
                text.text += "s!";
            else
                text.text += "!";
        }
        else
            text.text = "Messages";
    }
}
