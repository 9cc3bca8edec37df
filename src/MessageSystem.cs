/*
 * Plays a keyed chat sequence one line at a time through a single MessageLive box. Enabling the
 * object starts at index 1. Each line is shown until the box has filled its text, then stays on
 * screen for two seconds; holding interact speeds up both stages. After the last index, the object
 * turns itself off and raises whenChatEnds.
 */
using UnityEngine;
using UnityEngine.Events;
public class MessageSystem : MonoBehaviour
{
    private const float text_onscreen_time = 2f;
    public string chatKey = "CHAPTER4_C0_1";
    int cIndex;
    int len;
    public MessageLive messageForMS;
    public UnityEvent whenChatEnds;
    float messageTime;

    private void OnEnable()
    {
        messageForMS.gameObject.SetActive(false);
        len = StringMap.GetTextSequenceLength(chatKey);
        cIndex = 1;
        ShowMessage();
    }

    void ShowMessage()
    {
        if (cIndex > len)
        {
            ThisChatIsFinished();
            return;
        }

        messageForMS.gameObject.SetActive(false);

        string spk;
        string text = StringMap.GetIndexedText(chatKey, cIndex, out spk);

        MessageLive.MessageType type = MessageLive.MessageType.liza;
        // Only these two spellings switch to the cat style; any other speaker gets the default
        // style.
        if (spk == "Bakeneko" || spk == "bakeneko")
        {
            type = MessageLive.MessageType.bakeneko;
            // When no bakeneko is currently present in the scene, the inside variant is used
            // instead.
            if (BakenekoCurrent.currentBakeneko == null)
            {
                type = MessageLive.MessageType.bakenekoInside;
            }
        }

        messageForMS.BootUp(text, type);
        messageForMS.gameObject.SetActive(true);
        // Resetting the timer here restarts the two-second hold for each new line.
        messageTime = 0;
    }

    void ThisChatIsFinished()
    {
        gameObject.SetActive(false);
        if (whenChatEnds != null)
            whenChatEnds.Invoke();
    }

    // Update is called once per frame
    void Update()
    {
        if (messageForMS.isActiveAndEnabled)
        {
            bool filled = messageForMS.TextFillCompleted();
            if (filled)
            {
                // Holding interact adds five extra deltaTimes on top of the normal one, so the
                // clock runs six times faster: the 2 s hold drops to about 0.33 s.
                if (Controller_Player.IsInteractPressing())
                    messageTime += Time.deltaTime * 5.0f;
                messageTime += Time.deltaTime;
                if (messageTime > text_onscreen_time)
                {
                    cIndex++;
                    ShowMessage();
                }
            }
            else if (Controller_Player.IsInteractPressing())
            {
                // While the text is still filling, interact only rushes the fill and does not
                // advance to the next line.
                messageForMS.HurryUp();
            }
        }
    }
}
