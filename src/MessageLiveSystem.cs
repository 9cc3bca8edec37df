/*
 * Singleton that tracks which MessageLive triggers have on-screen copies, creating a copy on show,
 * destroying it on hide, and ignoring duplicates. It also shows scripted lines: text and mood
 * fetched by key and index fill one shared message, which is typed as bakeneko when the mood says
 * so and as liza otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MessageLiveSystem : MonoBehaviour
{
    public GameObject messageRef;


    /// <summary>
    /// Set in Awake. Every static method dereferences it, so the scene's system must have woken
    /// before any of them is called.
    /// </summary>
    public static MessageLiveSystem instance;
    List<MessageLive> currMess = new List<MessageLive>();

    public MessageLive messageForMS;

    ChatWorldData chatWorldData = new ChatWorldData();

    public RectTransform canvasRect;
    private void Awake()
    {
        instance = this;
    }

    public static void ShowMessage(MessageLive mess)
    {
        // A trigger that is already shown is left alone, so it never gets a second copy.
        if (instance.currMess.Contains(mess))
            return;

        mess.CreateGameObject(instance.messageRef, instance);

        instance.currMess.Add(mess);
    }

    internal static void ShowMessageFromKey(string chatKey, int index)
    {
        string mood = "";
        string txt = StringMap.GetIndexedText(chatKey, index, out mood);

        instance.chatWorldData.text = txt;
        instance.chatWorldData.mood = mood;

        instance.ResetChatWorldData();
    }

    void ResetChatWorldData()
    {
        chatWorldData.enabled = true;

        MessageLive.MessageType messageType = MessageLive.MessageType.liza;
        if (chatWorldData.mood == "Bakeneko" || chatWorldData.mood == "bakeneko")
        {
            messageType = MessageLive.MessageType.bakeneko;
        }

        messageForMS.BootUp(chatWorldData.text, messageType);
        ShowMessage(messageForMS);
    }



    public static void HideMessage(MessageLive mess)
    {
        if (instance.currMess.Contains(mess))
        {
            mess.DestroyGameObject();
            instance.currMess.Remove(mess);
        }
    }

    internal static RectTransform GetCanvasRect()
    {
        return instance.canvasRect;
    }
}

[System.Serializable]
public class ChatWorldData
{
    public string text;
    public string mood;
    public Vector3 position;
    public bool enabled;
}
