/*
 * Keeps a static stack of enabled windows so that only the most recently enabled one takes input,
 * and keeps one of that window's buttons selected in the EventSystem. OnEnable pushes a window to
 * the top and OnDisable removes it; the top window then gets EnableControl(true) and all others
 * get false. EnableControl links each BaseButton to this window and schedules a selection for the
 * next frame. Update reselects the first button once the selection has stayed off this window's
 * set for half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BaseWindowUI : MonoBehaviour {
    /// <summary>
    /// Ordered by enable time and shared by every window; the last entry is the window with
    /// control.
    /// </summary>
    static List<BaseWindowUI> liveWindows = new List<BaseWindowUI>();
    /// <summary>
    /// Two clones of selectExtraObj, placed on the left and right edges of the selected button.
    /// </summary>
    RectTransform[] extraSelectors = new RectTransform[2];
    /// <summary>
    /// Seconds left before Update forces a reselection; SelectAButton resets it to 0.5.
    /// </summary>
    float selectOutTimer= 1;

    public UnityEngine.UI.Selectable[] buttonSet;
    public GameObject selectExtraObj;
    bool selectorsInitialized;
    internal bool windowCurrentlyEnabled;

    public virtual void SetEnable(){
        this.gameObject.SetActive(true);
    }

    public virtual void OnEnable(){
        // Removing first moves a re-enabled window to the top instead of listing it twice.
        if (liveWindows.Contains(this)){
            liveWindows.Remove(this);
        }
        liveWindows.Add(this);
        UpdateCurrentLiveWindow();
    }

    public virtual void OnDisable(){
        if (liveWindows.Count > 0){
            // Only removing the top window changes which window has control, so only then are the
            // others updated.
            if (liveWindows[liveWindows.Count - 1] == this){
                liveWindows.Remove(this);
                UpdateCurrentLiveWindow();
            }else{
                liveWindows.Remove(this);
            }
        }
    }

    void UpdateCurrentLiveWindow(){
        if (liveWindows.Count > 1){
            for (int i = 0; i < liveWindows.Count - 1; i++){
                liveWindows[i].EnableControl(false);
            }
            liveWindows[liveWindows.Count -1].EnableControl(true);

        }else if (liveWindows.Count == 1){
            liveWindows[liveWindows.Count -1].EnableControl(true);
        }
        PrintWindows();
    }

    void PrintWindows(){
        for (int i = 0; i < liveWindows.Count; i++){
        }
    }

    public virtual void EnableControl(bool v)
    {
        windowCurrentlyEnabled = v;

        // An empty inspector list falls back to all Selectables found under this window.
        if (buttonSet.Length == 0){
            buttonSet = GetComponentsInChildren<UnityEngine.UI.Selectable>();
        }
        CheckCurrentButtonsList(buttonSet);

        // Clearing the flag here means a fresh EnableControl always schedules a selection, even if
        // an earlier coroutine is still pending.
        workin = false;    
        SelectAButton();
    }

    internal void CheckCurrentButtonsList(UnityEngine.UI.Selectable[] buttList)
    {
        foreach (UnityEngine.UI.Selectable selectable in buttList){
            if (selectable == null){
                continue;
            }
            BaseButton btn = selectable.GetComponent<BaseButton>();
            if (btn){
                btn.GeneralSetup(this);
            }
        }
    }

    void SelectAButton(){
        selectOutTimer = 0.5f;
        // workin stops a second coroutine from starting while one is still waiting for its frame.
        if (buttonSet.Length != 0 && !workin){
            workin = true;
            StartCoroutine(SelectButtonLater(buttonSet[0].gameObject));
        }
    }

    public void SelectButton(GameObject selectMee){
        StartCoroutine(SelectContinueButtonLater(selectMee));
    }

    IEnumerator SelectContinueButtonLater(GameObject selectMee)
    {
        // Waiting a frame lets the newly enabled objects become active first. Clearing to null
        // before setting makes the EventSystem register the selection again, even when the object
        // is already selected.
        yield return null;
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(selectMee);

    }

    IEnumerator SelectButtonLater(GameObject toSelect)
    {
        if (workin){
            yield return null;
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(toSelect);
            toSelect.GetComponent<UnityEngine.UI.Selectable>().Select();
            workin = false;
        }
    }
    bool workin;

    public virtual void Update(){
        if (windowCurrentlyEnabled){
            // Runs only for the window with control. It counts unscaled time, so reselection still
            // happens while the game is paused.
            if (!EventSystem.current.currentSelectedGameObject || !CurrentSelectButtonIsFromThisSet()){
                selectOutTimer -= Time.unscaledDeltaTime;
                if (selectOutTimer < 0){
                    SelectAButton();
                }
            }
        }
    }

    bool CurrentSelectButtonIsFromThisSet()
    {
        foreach (UnityEngine.UI.Selectable button in buttonSet){
            // Buttons are matched by GameObject name, not by reference. A match also moves the
            // extra selector markers onto that button.
            if (button != null && button.gameObject.name == EventSystem.current.currentSelectedGameObject.name){
                if (selectExtraObj){
                    InitializeExtraIcons();
                    RectTransform buttonRect = button.GetComponent<RectTransform>();
                    for (int i = 0; i < extraSelectors.Length; i++){
                        Vector2 markerPos = buttonRect.anchoredPosition;
                        // For a button at x=100 with width 40, the markers go to x=80 (i=0) and
                        // x=120 (i=1).
                        markerPos.x += -(buttonRect.sizeDelta.x * 0.5f) + (buttonRect.sizeDelta.x * i);
                        extraSelectors[i].anchoredPosition = markerPos;
                    }
                }
                return true;
            }
        }
        return false;
    }

    private void InitializeExtraIcons()
    {
        // Clones are made once, under the template's parent. The template itself is then hidden.
        if (!selectorsInitialized && selectExtraObj){
            for (int i = 0; i < extraSelectors.Length; i++){
                GameObject newSelector = GameObject.Instantiate(selectExtraObj);
                newSelector.transform.SetParent(selectExtraObj.transform.parent, false);
                extraSelectors[i] = newSelector.GetComponent<RectTransform>();
            }
            selectorsInitialized = true;
            selectExtraObj.SetActive(false);
        }
    }
}
