/*
 * Base of every computer window. InitInteraction activates it, resets a lifetime clock and selects
 * the first button. Update then ignores input until one second of unscaled time has passed, and
 * while timeScale is below 0.2. Active windows move the selection through currentButtons with up
 * and down and call the virtual Confirm or Cancel. If the EventSystem selection leaves buttonSet
 * long enough, the first buttonSet entry is reselected a frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InteractableComponent : MonoBehaviour
{
    internal bool isActive;

    public Color messageSelected;
    public Color messageUnselected;
    public Color newMessageSelected;
    public Color newMessageUnselected;

    public ZL_OS currentOS;
    public GameObject backTab;

    /// <summary>
    /// Reset on each InitInteraction, so input is ignored for a second after every activation.
    /// </summary>
    private float lifetime;
    private PlayerData currentPlayer;
    internal int currentButton;
    internal PlayerData playerData;
    /// <summary>
    /// Blocks a second reselect coroutine while one is pending.
    /// </summary>
    private bool workin;

    public List<GameObject> currentButtons = new List<GameObject>();
    public bool linearButtonSelection = true;
    /// <summary>
    /// Counts down only while the selection is outside the set. It is not restored when the
    /// selection returns, so later losses reselect sooner.
    /// </summary>
    private float selectOutTimer = 1f;
    public List<Selectable> buttonSet = new List<Selectable>();

    /// <summary>
    /// buttonSet indices match currentButtons only while every entry is added here.
    /// </summary>
    public void AddButtonToSet(GameObject newButt)
    {
        currentButtons.Add(newButt);
        buttonSet.Add(newButt.GetComponent<Selectable>());
    }

    public void ResetButtonsList()
    {
        currentButtons.Clear();
        buttonSet.Clear();
    }

    public virtual void InitInteraction(bool enter)
    {
        lifetime = 0;
        isActive = enter;

        if (isActive)
        {
            currentButton = 0;
            SelectButton(0);
        }

        foreach (var item in buttonSet)
        {
            item.interactable = enter;
        }
    }

    private void OnDisable()
    {
    }

    internal void SelectButton(int step)
    {
        if (currentButtons.Count <= 0)
        {
            return;
        }

        currentButton += step;
        // There is no wrap: with 4 buttons, index 3 plus one stays 3, and SelectButton(0)
        // reselects the current one.
        currentButton = Mathf.Clamp(currentButton, 0, currentButtons.Count - 1);

        EventTrigger trigger = currentButtons[currentButton].GetComponent<EventTrigger>();
        if (trigger)
        {
            // Fires the button's pointer-enter triggers for keyboard selection too.
            trigger.OnPointerEnter(null);
        }

        currentButtons[currentButton].GetComponent<Button>().Select();
    }

    public virtual void Update()
    {
        lifetime += Time.unscaledDeltaTime;

        if (Time.timeScale < 0.2f || lifetime < 1 || !isActive)
        {
            return;
        }

        if (playerData == null)
        {
            playerData = PlayerSystem.GetDefaultPlayer();
        }

        if (linearButtonSelection)
        {
            if (playerData.PressedSelectDown())
            {
                SelectButton(1);
            }
            else if (playerData.PressedSelectUp())
            {
                SelectButton(-1);
            }
        }

        // Confirm wins over cancel, and at most one runs per frame.
        if (PressedConfirm())
        {
            Confirm();
        }
        else if (PressedCancel())
        {
            Cancel();
        }

        if (EventSystem.current.currentSelectedGameObject == null || !CurrentSelectButtonIsFromThisSet())
        {
            selectOutTimer -= Time.unscaledDeltaTime;
            if (selectOutTimer < 0)
            {
                SelectAButton();
            }
        }
    }

    void SelectAButton()
    {
        selectOutTimer = 0.5f;

        if (buttonSet.Count > 0 && !workin)
        {
            workin = true;
            StartCoroutine(SelectButtonLater(buttonSet[0].gameObject));
        }
    }

    IEnumerator SelectButtonLater(GameObject toSelect)
    {
        if (workin)
        {
            yield return null;

            // Clearing first makes the EventSystem select again even when toSelect was already
            // selected.
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(toSelect);
            toSelect.GetComponent<Selectable>().Select();

            workin = false;
        }
    }

    bool CurrentSelectButtonIsFromThisSet()
    {
        foreach (var item in buttonSet)
        {
            if (item.gameObject == EventSystem.current.currentSelectedGameObject)
            {
                return true;
            }
        }

        return false;
    }

    public bool PressedConfirm()
    {
        if (playerData == null || !isActive)
        {
            return false;
        }

        // Releasing interact also confirms.
        return playerData.PressedConfirm() || playerData.isInteractReleased();
    }

    public bool PressedCancel()
    {
        if (playerData == null || !isActive)
        {
            return false;
        }

        return playerData.PressedCancel();
    }

    public virtual void Confirm()
    {
        if (currentButtons.Count <= 0)
        {
            return;
        }

        currentButtons[currentButton].GetComponent<Button>().onClick.Invoke();
    }

    public virtual void Cancel()
    {
        // Without backTab, cancel does nothing here.
        if (backTab)
        {
            currentOS.ClickedToAnotherTab(backTab);
        }
    }
}
