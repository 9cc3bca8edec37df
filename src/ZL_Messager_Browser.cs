/*
 * Rebuilds the list of unlocked threads each time it becomes active, cloning a hidden template row
 * per thread and stacking the rows downward. An optional back button sits at index 0, so button
 * indices run one ahead of thread indices. Confirm, from keys or a click, opens the selected
 * thread in the chat window through the OS tab switch.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ZL_Messager_Browser : InteractableComponent
{
    private List<ChatData> allMessages;
    public RectTransform messageThumbRef;
    public GameObject backButton;

    public ZL_Messager_Chat chatWindow;

    private void OnEnable()
    {
        messageThumbRef.gameObject.SetActive(false);
        GetMessages(HouseMasterSystem.GetUnlockedChat());
    }
    public override void InitInteraction(bool enter)
    {
        base.InitInteraction(enter);
        if (enter)
        {
            messageThumbRef.gameObject.SetActive(false);
            GetMessages(HouseMasterSystem.GetUnlockedChat());
        }
    }

    internal void GetMessages(List<ChatData> allMessages)
    {
        this.allMessages = allMessages;

        // Old rows are destroyed, but the back button is kept and re-added first.
        foreach (var be in currentButtons)
        {
            if(be != backButton)
            {
                Destroy(be);
            }

        }

        ResetButtonsList();

        // It goes only into currentButtons, not buttonSet.
        if(backButton)
        currentButtons.Add(backButton);


        for (int i = 0; i < allMessages.Count; i++)
        {
            GameObject newObj = Instantiate<GameObject>(messageThumbRef.gameObject, messageThumbRef.transform.position, messageThumbRef.rotation, messageThumbRef.transform.parent);

            RectTransform rt = newObj.GetComponent<RectTransform>();
            Vector2 aPoint = rt.anchoredPosition;
            // A row height of 30 at scale 1 puts row 2 at 60 units below the template.
            aPoint.y += rt.sizeDelta.y * -i * rt.localScale.y;
            rt.anchoredPosition = aPoint;

            if(allMessages[i].IsNew())
            {
                newObj.GetComponentInChildren<Text>().text = "(new) " + allMessages[i].title;
            }
            else
            {
                newObj.GetComponentInChildren<Text>().text = allMessages[i].title;
            }


            newObj.SetActive(true);
            AddButtonToSet(newObj);
        }

        // Selection starts on the first entry, which is the back button when present.
        currentButton = 0;

        SelectButton(0);

    }

    internal ChatData GetSelectedMessage()
    {
        // With a back button, button 3 is thread 2.
        int messageIndex = backButton ? currentButton - 1 : currentButton;

        // Returns null for the back button or an empty list.
        if(allMessages.Count <= 0 || messageIndex < 0 || messageIndex >= allMessages.Count)
        {
            return null;
        }

        return allMessages[messageIndex];
    }

    public void CLickedButton(GameObject butt)
    {
        // Mouse clicks take the same path as keyboard confirm.
        for (int i = 0; i < currentButtons.Count; i++)
        {
            if(butt == currentButtons[i])
            {
                currentButton = i;
                Confirm();
            }
        }


    }

    public override void Confirm()
    {
        // The back button is clicked through base.Confirm.
        if (backButton && currentButton == 0)
        {
            base.Confirm();
            return;
        }

        if (GetSelectedMessage() == null)
        {
            return;
        }

        chatWindow.GetChatToShow(GetSelectedMessage());

        currentOS.ClickedToAnotherTab(chatWindow.gameObject);

    }

    public override void Cancel()
    {
        base.Cancel();
    }
}
