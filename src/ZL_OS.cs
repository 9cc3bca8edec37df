/*
 * Shell of the in-game computer. InitInteraction(true) hides the crosshair, frees the mouse and
 * opens the main screen. ClickedToAnotherTab is the one window switch every tab uses, and it ends
 * the old window's interaction before starting the new one's. While active, Update closes the
 * computer on jump, and CloseComputer undoes the entry steps. The new-message marker is refreshed
 * half a second after enabling and on every close.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ZL_OS : InteractableComponent
{
    public ZL_Messager_Browser messageBrowser;
    public GameObject mainScreen;
    public GameObject[] tabs;

    public Image[] tabsIcons;
    public Sprite[] tabIconRefs;

    public Text addressText;
    public string baseAddress = "mmm.";

    public GameObject currentWindow;
    public InteractableSystem interactableSystem;
    public GameObject newMessageWarning;

    NewShopSystem shopSystem;



    void Start()
    {
        shopSystem = GetComponent<NewShopSystem>();
    }

    void OnEnable()
    {
        // Invoke calls the method by name after 0.5 s of scaled time.
        Invoke("ShowNewMessageWarning", 0.5f);
    }

    public void ShowNewMessageWarning()
    {
        // The marker shows only for a count above zero.
        bool hasNewMessages = CogBase.IsThereNewMessages() > 0;

        newMessageWarning.SetActive(hasNewMessages);


    }

    private int currentTabIndex;
    private GameObject openTab;
    public GameObject shopPopup;



    public override void Update()
    {
        base.Update();

        // These checks run outside the base class's one-second and timeScale gates.
        if (isActive)
        {
            if(playerData == null)
            {
                playerData = PlayerSystem.GetDefaultPlayer();
                
            }

            if (playerData.SelectPreviousWasPressed())
            {
                shopSystem.BrowserBack();
            }
            else if (playerData.SelectNextWasPressed())
            {
            }
            else if (playerData.JumpWasPressed())
            {
                CloseComputer();
            }
        }

    }


    private void SelectNextTab(bool next)
    {
        if (next)
        {
            currentTabIndex++;
        }
        else
        {
            currentTabIndex--;
        }

        // There is no wrap: with 3 tabs, index 2 plus one clamps back to 2.
        currentTabIndex = Mathf.Clamp(currentTabIndex, 0, tabs.Length - 1);

        ClickedToAnotherTab(tabs[currentTabIndex]);
    }

    public void GoToTab(int tabIndex)
    {
        currentTabIndex = tabIndex;
        // The index is used without clamping.
        ClickedToAnotherTab(tabs[currentTabIndex]);

    }

    public void ClickedToAnotherTab(GameObject newTab)
    {

        // Null opens the main screen.
        if (newTab == null)
        {
            newTab = mainScreen;
        }

        


        // Keeps currentTabIndex in step when a tab is reached by object; other windows leave it
        // unchanged.
        for (int i = 0; i < tabs.Length; i++)
        {
            if(tabs[i] == newTab)
            {
                currentTabIndex = i;
            }
        }

        addressText.text = newTab.name;

        // Switching to the window already shown deactivates and reactivates it, which reruns its
        // OnEnable and InitInteraction.
        if (currentWindow)
        {
            currentWindow.SetActive(false);
            InteractableComponent oldWindow = currentWindow.GetComponent<InteractableComponent>();
            if (oldWindow)
            {
                oldWindow.InitInteraction(false);
            }

        }

        currentWindow = newTab;

        currentWindow.SetActive(true);

        InteractableComponent newWindow = currentWindow.GetComponent<InteractableComponent>();

        if (newWindow)
        {
            newWindow.InitInteraction(true);
        }


        NewShopSystem.instance.FixContentSize(currentWindow);
    }

    public override void InitInteraction(bool enter)
    {
        if (enter)
        {
            PlayerHUD.instance.ShowCrosshair(false);
        }
        base.InitInteraction(enter);
        // Called on both entering and leaving.
        CogBase.EventAccessComputer();

        if (enter)
        {
            MainCore.instance.SetMouseLockForGameplay(false);

            ClickedToAnotherTab(null);
        }

    }

    public void CloseComputer()
    {
        // Guards against closing twice.
        if (!isActive)
        {
            return;
        }

        ShowNewMessageWarning();

        if (currentWindow)
        {
            currentWindow.SetActive(false);
            InteractableComponent oldWindow = currentWindow.GetComponent<InteractableComponent>();
            if (oldWindow)
            {
                oldWindow.InitInteraction(false);
            }

        }

        // The main screen is reset even when another window was open.
        mainScreen.GetComponent<InteractableComponent>().InitInteraction(false);

        InitInteraction(false);
        interactableSystem.ExitInteraction();
        MainCore.instance.SetMouseLockForGameplay(true);
        SelectButton(0);
        PlayerHUD.instance.ShowCrosshair(true);


    }


    public override void Cancel()
    {


        base.Cancel();
    }

    public override void Confirm()
    {

    }
}
