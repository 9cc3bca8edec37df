/*
 * Forwards a PressIt message, sent when the player interacts, to the linked system.
 */
using UnityEngine;

public class InteractableSystemTrigger : MonoBehaviour
{
	public InteractableSystem systemToTrigger;

	public void PressIt()
	{
		systemToTrigger.EnterToInteract();
	}
}
