/*
 * Asset that holds one chat: an ID, a title, its messages each tagged with a speaker icon, and a
 * read position that marks the chat as new while it is zero or below.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ChatData", menuName = "Lore/ChatData", order = 1)]
public class ChatData : ScriptableObject
{
    public string ID = "";
    public string title = "Title";
    public List<MessageData> messages = new List<MessageData>();

    public int lastReadIndex = 0;

    internal bool IsNew()
    {
        return lastReadIndex <= 0;
    }
}

[System.Serializable]
public class MessageData
{
    public string message;

    public ChatIcon chatIcon;
    public enum ChatIcon
    {
        Liza,
        Zanardi
    }
}
