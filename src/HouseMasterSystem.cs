/*
 * Keeps the static catalogues of equipment, enemies, chats and armor, and tracks which chat
 * conversations are unlocked. On enable it rebuilds the unlocked list from save data, where each
 * chat's Vector3 holds its unlock order in x and its last read index in y. Requests made before
 * that rebuild are queued and replayed by Update once initialized is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HouseMasterSystem : MonoBehaviour
{
    public static HouseMasterSystem instance;

    public Actor[] equipmentList;
    public Actor[] enemyList;
    public ChatData[] allChatData;
    public GameObject[] playerArmor;

    public static bool loadFromSavedata;

    private List<ChatData> unlockedChatMessages = new List<ChatData>();
    List<ChatData> chatToAddLater = new List<ChatData>();

    internal static Actor[] GetEquipmentList()
    {
        return instance.equipmentList;
    }

    internal static bool ContentWasLoaded()
    {
        return true;
    }

    bool initialized;
    private void OnEnable()
    {
        unlockedChatMessages.Clear();

        int savedCount = 0;
        // Unlock order values are used directly as indices here, so each must be in 0..665.
        ChatData[] chatsByOrder = new ChatData[666];
        for (int i = 0; i < allChatData.Length; i++)
        {
            // A negative x marks a chat with no save entry, so only saved chats are placed.
            Vector3 nullVector = new Vector3(-666, -666, -666);
            Vector3 retrieve = CurrentSaveData.GetVector3(Tagmap.CHAT_PREFIX + allChatData[i].ID, nullVector);
            if(retrieve.x >= 0)
            {
                savedCount++;
                chatsByOrder[Mathf.RoundToInt(retrieve.x)] = allChatData[i];
                allChatData[i].lastReadIndex = Mathf.RoundToInt(retrieve.y);
            }
        }

        if(savedCount <= 0)
        {
            initialized = true;
            return;
        }

        // Walking the slots in index order rebuilds the list in the saved unlock order, skipping
        // empty slots.
        for (int i = 0; i < chatsByOrder.Length; i++)
        {
            if (chatsByOrder[i] != null)
            {
                unlockedChatMessages.Add(chatsByOrder[i]);
            }
        }


        initialized = true;
    }

    private void Awake()
    {
        instance = this;
    }

    public GameObject activateAfterInit;

    // Use this for initialization
    void Start()
    {
        activateAfterInit.SetActive(true);
    }

    bool addLaterFlag;
    // Update is called once per frame
    void Update()
    {
        if(addLaterFlag)
        {
            if(initialized)
            {
                foreach (ChatData chat in chatToAddLater)
                    AddChatToMessager(chat);

                addLaterFlag = false;
            }
        }
    }

    public static bool ChatIsAddedAlready(ChatData chatData)
    {
        // With no instance, every chat is reported as already added.
        if (instance == false) return true;

        return instance.unlockedChatMessages.Contains(chatData);
    }    

    internal static void AddChatToMessager(ChatData chatData)
    {
        if(instance.initialized == false)
        {
            // Chats unlocked before OnEnable finishes are queued and applied in Update once
            // initialization completes.
            instance.chatToAddLater.Add(chatData);
            instance.addLaterFlag = true;
            return;
        }

        if (instance.unlockedChatMessages.Contains(chatData) == false)
        {
            instance.unlockedChatMessages.Add(chatData);

            int count = instance.unlockedChatMessages.Count;
            string address = Tagmap.CHAT_PREFIX + chatData.ID;
            // A new chat defaults to order = its position in the list and read index 0. An
            // existing save entry overrides both, and the chosen values are written back.
            Vector3 retrieve = CurrentSaveData.GetVector3(address, new Vector3(count, 0, 0));            
            count = Mathf.RoundToInt(retrieve.x);
            chatData.lastReadIndex = Mathf.RoundToInt(retrieve.y);
            CurrentSaveData.AddVector3(address, retrieve);
        }
    }

    internal static List<ChatData> GetUnlockedChat()
    {
        return instance.unlockedChatMessages;
    }

    internal static Actor GetEquipmentById(string id)
    {
        foreach (Actor a in instance.equipmentList)
        {
            if (a.name == id)
            {
                return a;
            }
        }
        return null;
    }
}
