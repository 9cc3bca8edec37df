/*
 * Each PressIt call flips the linked object's own active flag.
 */
using UnityEngine;
using UnityEngine.Events;

public class Interactable_TurnOnAndOff : MonoBehaviour
{
    public GameObject objToTurnOnOrOff;

    public void PressIt()
    {
        objToTurnOnOrOff.SetActive(!objToTurnOnOrOff.activeSelf);
    }
}
