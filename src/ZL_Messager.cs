/*
 * Holds the browser and chat windows. ShowBrowser shows the browser and hides the chat, while
 * disabling this object hides both.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZL_Messager : MonoBehaviour
{
    private List<ChatData> allMessages = new List<ChatData>();
    public ZL_Messager_Browser browser;
    public ZL_Messager_Chat chat;
    public InteractableSystem isys;



    private void OnEnable()
    {
    }

    void ShowBrowser()
    {
        browser.gameObject.SetActive(true);
        chat.gameObject.SetActive(false);
    }

    /// <summary>
    /// Both windows are hidden on disable, and enabling shows neither again.
    /// </summary>
    private void OnDisable()
    {
        browser.gameObject.SetActive(false);
        chat.gameObject.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {

    }
}
