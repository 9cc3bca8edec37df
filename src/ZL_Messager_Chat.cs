/*
 * Plays one thread as a growing column of bubbles. GetChatToShow clears old bubbles and starts at
 * message 0, and PlayMessage clones the hidden template below the previous bubble. Update moves on
 * when a finished message is skipped, or 1.5 s of unscaled time after it completes. Messages
 * before lastReadIndex appear in full and advance at once, and Cancel stores the reached index in
 * save data and returns to tabToGoBack.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ZL_Messager_Chat : InteractableComponent
{
    public Text title;

    public List<ZL_ChatMessage> chatList = new List<ZL_ChatMessage>();
    public GameObject merdaRef;

    public ScrollRect scrollRect;
    public RectTransform cRect;



    /// <summary>
    /// Seconds left after completion before auto-advance; PlayMessage resets it to 1.5.
    /// </summary>
    private float autoAdvanceTimer;
    private void Awake()
    {
        merdaRef.SetActive(false);
    }

    public InteractableComponent tabToGoBack;
    public RectTransform contentRect;
    private ChatData selectedMessage;
    private int currentChat;
    private ZL_ChatMessage currentMess;
    /// <summary>
    /// Set for already-read messages or when that countdown ends, and consumed by the next Update.
    /// </summary>
    private bool pleaseSkip;
    /// <summary>
    /// For 0.5 s after each new bubble, the scroll view is pinned to its bottom.
    /// </summary>
    private float forceDown;

    public override void Update()
    {
        base.Update();

        if(forceDown > 0)
        {
            forceDown -= Time.unscaledDeltaTime;

            scrollRect.normalizedPosition = new Vector2(0,0);
        }

        if (Time.timeScale < 0.1f)
        {
            return;
        }

        if (pleaseSkip || ((Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Return)) && currentMess != null && currentMess.Skip()))
        {
            // On the last message the flag stays set and nothing more plays.
            if (selectedMessage.messages.Count > currentChat + 1)
            {
                currentChat++;
                pleaseSkip = false;
                PlayMessage();
            }
        }
        else if (currentMess.MessageComplete())
        {
            autoAdvanceTimer -= Time.unscaledDeltaTime;
            if (autoAdvanceTimer < 0)
            {
                pleaseSkip = true;
            }
        }


        UpdateContentRect();



        Vector2 playerMove = Controller_Player.instance.GetPlayerData().GetMovement();

        if (playerMove.y != 0)
        {
            Vector2 aPoint = cRect.anchoredPosition;
            
            // Full vertical input moves the content 100 units per unscaled second.
            aPoint.y -= playerMove.y * Time.unscaledDeltaTime * 100;
            
            cRect.anchoredPosition = aPoint;
        }
    }

    void UpdateContentRect()
    {
        Vector2 size = contentRect.sizeDelta;

        size.y = chatList[currentChat].GetNextMessageYPos() - 10f;
        contentRect.sizeDelta = size;
    }

    internal void GetChatToShow(ChatData selectedMessage)
    {
        ClearGeral();


        this.selectedMessage = selectedMessage;



        currentChat = 0;
        PlayMessage();

        title.text = selectedMessage.title;
    }

    void ClearGeral()
    {
        foreach (var item in chatList)
        {
            Destroy(item.gameObject);
        }
        chatList.Clear();
    }

    void PlayMessage()
    {
        autoAdvanceTimer = 1.5f;

        GameObject bubbleObject = Instantiate<GameObject>(merdaRef, merdaRef.transform.position, merdaRef.transform.rotation, merdaRef.transform.parent);



        ZL_ChatMessage newChat = bubbleObject.GetComponent<ZL_ChatMessage>();

        newChat.GetData(selectedMessage.messages[currentChat]);


        // With lastReadIndex 3, messages 0 to 2 show in full and skip ahead, while message 3 types
        // normally.
        pleaseSkip = selectedMessage.lastReadIndex > currentChat;
        newChat.ShowFullMessage(pleaseSkip);


        if (!pleaseSkip)
        {
            selectedMessage.lastReadIndex = currentChat;
        }

        RectTransform bubbleRect = bubbleObject.GetComponent<RectTransform>();

        Vector2 aPoint = bubbleRect.anchoredPosition;
        if (currentChat != 0)
        {
            aPoint.y = chatList[currentChat - 1].GetNextMessageYPos();
        }

        bubbleRect.anchoredPosition = aPoint;

        currentMess = newChat;


        chatList.Add(newChat);

        bubbleObject.SetActive(true);


        forceDown = 0.5f;
    }

    /// <summary>
    /// Empty, so confirm clicks no button here; advancing is read in Update.
    /// </summary>
    public override void Confirm()
    {
    }

    public override void Cancel()
    {
        string key = Tagmap.CHAT_PREFIX + selectedMessage.ID;

        Vector3 savePoint = CurrentSaveData.GetVector3(key, Vector3.zero);
        // Only y is overwritten: a stored (1,4,0) with currentChat 6 becomes (1,6,0).
        savePoint.y = currentChat;

        
        CurrentSaveData.AddVector3(key, savePoint);

        // base.Cancel may switch to backTab first; the later switch decides the window shown.
        base.Cancel();
        currentOS.ClickedToAnotherTab(tabToGoBack.gameObject);

    }
}
