/*
 * Shows one chat bubble: GetData stores the message, sets isLiza and picks the icon, and Update
 * advances a letter counter once per 0.125 s of scaled time. isLiza text appears letter by letter,
 * while other messages read "typing..." until the counter reaches the text length. The chat window
 * drives the bubble with Skip, MessageComplete and ShowFullMessage, and uses GetNextMessageYPos to
 * place the next bubble.
 */
using UnityEngine;
using UnityEngine.UI;
public class ZL_ChatMessage : MonoBehaviour
{
    public Text text;
    public Image icon;
    private MessageData messageData;
    private int currentLett;
    private float interval;
    private string messageToShow;


    private bool isLiza;
    public Sprite[] faceIconsMap;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // E works for any message, but Return only when isLiza is set, since && binds before ||.
        if (Input.GetKey(KeyCode.E) || Input.GetKey(KeyCode.Return) && isLiza)
        {
            Skip();
        }


        if (!isLiza)
        {
            // With the decrement below, non-isLiza messages count four times faster: 20 letters
            // take 20 × 0.125 / 4 = 0.625 s.
            interval -= Time.deltaTime * 3;
        }


        if (Time.timeScale < 0.1f)
        {
            return;
        }

        interval -= Time.deltaTime;
        while (interval < 0)
        {
            interval += 0.125f;
            currentLett++;
            if (!isLiza)
            {
                if (currentLett >= messageToShow.Length)
                {
                    text.text = messageToShow.Substring(0,messageToShow.Length);
                }
                else
                {
                    text.text = "typing...";
                }
            }
            else
            {
                currentLett = Mathf.Clamp(currentLett, 0, messageToShow.Length);

                text.text = messageToShow.Substring(0, currentLett);
            }

        }
    }

    internal void GetData(MessageData messageData)
    {
        this.messageData = messageData;

        messageToShow = messageData.message;

        string iconName = messageData.chatIcon.ToString().ToLower();

        isLiza = iconName.Contains("liza");


        foreach (var item in faceIconsMap)
        {
            if (item.name == messageData.chatIcon.ToString())
            {
                icon.sprite = item;
                return;
            }
        }
    }

    internal bool Skip()
    {
        interval -= Time.deltaTime * 6;
        return currentLett >= messageToShow.Length;
    }

    internal bool MessageComplete()
    {
        return currentLett >= messageToShow.Length;
    }

    internal float GetNextMessageYPos()
    {
        // A bubble at -50 with 40-high text offset -5 gives -50 - 10 - 40 - 5 = -105.
        return GetComponent<RectTransform>().anchoredPosition.y - 10f - text.rectTransform.sizeDelta.y + text.rectTransform.anchoredPosition.y;
    }

    internal void ShowFullMessage(bool show)
    {
        if (show)
        {
            text.text = messageToShow;
            currentLett = messageToShow.Length;
        }
    }
}
