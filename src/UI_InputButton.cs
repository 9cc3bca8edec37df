/*
 * Forwards a row's click to UI_Input, passing this row's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_InputButton : MonoBehaviour
{
	public UI_Input input;

	public void InputButtonClicked()
	{
		input.InputButtonClicked(base.gameObject);
	}
}
