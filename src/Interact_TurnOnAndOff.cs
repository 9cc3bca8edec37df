/*
 * Toggles between two objects so one is active; OnEnable reapplies isOpen, so the inspector value
 * holds from activation.
 */
using UnityEngine;
using zl;


public class Interact_TurnOnAndOff : MonoBehaviour
{
    public GameObject openState;
    public GameObject closedState;
    public bool isOpen = true;

    public void PressIt()
    {
        isOpen = !isOpen;
        RefreshState();
    }

    private void OnEnable()
    {
        RefreshState();
    }

    void RefreshState()
    {
        openState.SetActive(isOpen);
        closedState.SetActive(!isOpen);
    }
}
