/*
 * Runs a pause menu. Escape toggles pause, which freezes game time and builds one text entry per
 * item of mainMenuData from a hidden template; resuming destroys those entries. While paused, the
 * Up and Down arrow keys move a red highlight through the entries, wrapping at either end, and E
 * commits the highlighted one. Update still runs when the time scale is zero, so key polling keeps
 * working during the pause. The shown entries, the highlighted object and the active MenuData are
 * shared state: RenderMenu sets them, and SelectNext and SelectEntry read them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {


    /// <summary>
    /// Set by each Awake, so the last menu to wake is the one that other code reaches.
    /// </summary>
    public static MainMenu instance;

    public Text menuTextRef;


    /// <summary>
    /// Static, so every menu shares it; PauseGame writes it.
    /// </summary>
    public static bool paused;
    GameObject currentSelected;
    int currentSelectedIndex;
    MenuData selectedMenuData;
    public MenuData mainMenuData;

    private void Awake()
    {
        instance = this;
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PauseGame(!paused);
        }


        if (paused)
        {
            UpdatePauseState();
        }
    }

    void UpdatePauseState()
    {
        if(Input.GetKeyDown(KeyCode.DownArrow))
        {
            SelectNext(true);
        }else
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            SelectNext(false);
        }else
        if (Input.GetKeyDown(KeyCode.E))
        {
            CommitSelectedOption();
        }
    }


    /// <summary>
    /// Sends the highlighted entry's goCommand to this object's components, then shows its goTo
    /// list in place of the current one when that list has entries.
    /// </summary>
    void CommitSelectedOption()
    {
        MenuElement element = selectedMenuData.menuItem[currentSelectedIndex];
        if (element.goCommand != "")
        {
            SendMessage(element.goCommand);
        }
        if (element.goTo != null && element.goTo.menuItem != null && element.goTo.menuItem.Count > 0)
        {
            ShowPauseMenu(false);
            RenderMenu(element.goTo);
        }
    }



    /// <summary>
    /// Sets the flag first, then the time scale (0 or 1), then shows or clears the menu to match.
    /// </summary>
    public void PauseGame(bool pause)
    {
        paused = pause;
        if (paused)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }

        ShowPauseMenu(paused);
    }
    private List<GameObject> currentMenuList = new List<GameObject>();


    void ShowPauseMenu(bool showIt)
    {
        if (!showIt) //if show it is false we hide the menu.
        {
            foreach (GameObject g in currentMenuList)
            {
                Destroy(g);
            }
            // A fresh list replaces the old one, so SelectNext no longer indexes the destroyed
            // entries.
            currentMenuList = new List<GameObject>();

        }
        else //if show it is true we render up the menu.
        {
            RenderMenu(mainMenuData);
        }
    }
    void RenderMenu(MenuData menuData)
    {
        // Cleared first because on a re-render the old highlighted object has been destroyed, and
        // SelectEntry would otherwise try to recolour it.
        currentSelected = null;
        //first we need to instantiate the main menu data and show it...
        for(int i=0;i<menuData.menuItem.Count;i++)
        {
            // Each copy starts at the template's anchored position, since Instantiate copies its
            // RectTransform.
            GameObject newMenuItem = Instantiate(menuTextRef.gameObject);
            Text newText = newMenuItem.GetComponent<Text>();
            RectTransform rect = newMenuItem.GetComponent<RectTransform>();

            //set the text from the menu data...
            newText.text = menuData.menuItem[i].title;
            // Each row sits one height lower per index, and the next line raises the whole block
            // by half its total height. With 3 items 30 high, the offsets are 0+45, -30+45 and
            // -60+45, so 45, 15 and -15 from the template.
            rect.anchoredPosition += new Vector2(0, (rect.sizeDelta.y) * -i);

            rect.anchoredPosition -= new Vector2(0, rect.sizeDelta.y * menuData.menuItem.Count*-0.5f);

            // Passing false keeps the anchored values just computed instead of preserving the
            // world position.
            newMenuItem.transform.SetParent(menuTextRef.transform.parent,false);

            newMenuItem.SetActive(true);
            currentMenuList.Add(newMenuItem);
        }

        selectedMenuData = menuData;

        // Needs at least one menu item, since index 0 must exist.
        SelectEntry(0);

    }

    private void SelectNext(bool down)
    {
        // Finds the highlighted entry by reference. If nothing matches, the index stays -1, so
        // Down gives 0 and Up gives -2, which wraps to the last entry.
        int selectedIndex = -1;
        for(int i=0;i<currentMenuList.Count;i++)
        {
            if (currentMenuList[i] == currentSelected)
            {
                selectedIndex = i;
            }
        }

        if (down)
        {
            selectedIndex++;
        }else
        {
            selectedIndex--;
        }


        // Stepping past the last entry returns to 0, and stepping before the first goes to Count -
        // 1.
        if (selectedIndex >= currentMenuList.Count)
        {
            selectedIndex = 0;
        }else
            if (selectedIndex < 0)
        {
            selectedIndex = currentMenuList.Count - 1;
        }

 

        SelectEntry(selectedIndex);
    }

    /// <summary>
    /// The index must lie within the shown entries. The previous highlight goes back to white
    /// before the new one turns red, so one entry is red at a time.
    /// </summary>
    public void SelectEntry(int index)
    {
        GameObject newSelected = currentMenuList[index];
        currentSelectedIndex = index;

        if (currentSelected!=null)
            currentSelected.GetComponent<Text>().color = Color.white;


        currentSelected = newSelected;
        currentSelected.GetComponent<Text>().color = Color.red;

    }
}

/// <summary>
/// Serializable so Unity can store the item list of mainMenuData in the Inspector.
/// </summary>
[System.Serializable]
public class MenuData
{
    public List<MenuElement> menuItem;
}

[System.Serializable]
public class MenuElement
{
    public MenuData goTo;
    public string title = "Default";
    public string goCommand = "";
    
}
