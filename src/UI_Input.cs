/*
 * Builds the key-rebinding screen, with one text row per customizable player action laid out in
 * two columns, and adds the defaults and exit buttons to the navigation set. Clicking a row
 * through UI_InputButton shows a press-a-key prompt and asks InControl to listen for a new
 * binding. OnBindingFound then writes that binding into slot 0 for keyboard and mouse or slot 1
 * for a controller, swaps it with any action that already held it, and rebuilds the rows. Changes
 * set a dirty flag, so player prefs are saved once, when the screen is disabled.
 */
using InControl;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_Input : BaseWindowUI
{
	public Selectable defaultsButton;

	public Selectable exitButton;

	/// <summary>
	/// Set by any binding change or reset. OnDisable saves player prefs only when it is true, then
	/// clears it.
	/// </summary>
	private bool dirtyThing;

	/// <summary>
	/// Holds the same generated rows as inputFields. ClearButts destroys them when the screen is
	/// enabled.
	/// </summary>
	private List<GameObject> butts = new List<GameObject>();

	/// <summary>
	/// Click guard in seconds. It is reset to 1 on each rebuild and counted down with unscaled
	/// time, so it also runs while the game is paused.
	/// </summary>
	private float lazyAssTimer = 1f;

	public GameObject inputUIObject;

	public TextMeshProUGUI pressAnyKeyText;

	/// <summary>
	/// Rows per column, recomputed on each refresh as half the action count, rounded up.
	/// </summary>
	private int numObjsY = 8;

	private List<GameObject> inputFields = new List<GameObject>();

	private PlayerAction lastPlayerAction;

	public override void OnEnable()
	{
		gameObject.SetActive(true);
		ClearButts();
		RefreshScreen();
	}

	private void OnDisable()
	{
		if (dirtyThing)
		{
			MainCore.instance.SavePlayerPrefs();
			dirtyThing = false;
		}
	}

	private void ClearButts()
	{
		foreach (GameObject butt in butts)
		{
			Object.Destroy(butt);
		}
		butts.Clear();
	}

	public override void Update()
	{
		base.Update();
		lazyAssTimer -= Time.unscaledDeltaTime;
	}

	public void ResetToDefaults()
	{
		PlayerSystem.player.ResetToDefaults();
		RefreshScreen();
		dirtyThing = true;
	}

	private void RefreshScreen()
	{
		lazyAssTimer = 1f;
		pressAnyKeyText.transform.parent.gameObject.SetActive(value: false);
		// Destroys the previous rows before building new ones, so repeated refreshes do not stack
		// duplicates.
		foreach (GameObject inputField in inputFields)
		{
			Object.Destroy(inputField);
		}
		inputFields.Clear();
		// For example, 15 actions give 8 rows: actions 0 to 7 fill the first column and actions 8
		// to 14 fill the second.
		numObjsY = Mathf.CeilToInt(PlayerSystem.player.customizablePlayerActions.Count / 2f);
		// The navigation list holds one entry per action plus two trailing slots for the defaults
		// and exit buttons.
		buttonSet = new Selectable[PlayerSystem.player.customizablePlayerActions.Count + 2];
		for (int i = 0; i < PlayerSystem.player.customizablePlayerActions.Count; i++)
		{
			// Clones are activated explicitly because the template row is hidden at the end of the
			// first refresh.
			GameObject newField = Object.Instantiate(inputUIObject);
			newField.transform.SetParent(inputUIObject.transform.parent, worldPositionStays: false);
			RectTransform rect = newField.GetComponent<RectTransform>();
			float x = rect.anchoredPosition.x;
			float y = rect.anchoredPosition.y;
			int row = i;
			// Second-column entries restart at row 0 and shift right by one scaled row width.
			// Every row then moves down by its scaled height times its row number.
			if (i >= numObjsY)
			{
				row -= numObjsY;
				x += rect.sizeDelta.x * rect.transform.localScale.x;
			}
			y -= rect.sizeDelta.y * row * rect.transform.localScale.x;
			rect.anchoredPosition = new Vector2(x, y);
			newField.SetActive(value: true);
			inputFields.Add(newField);
			Selectable selectable = newField.GetComponent<Selectable>();
			buttonSet[i] = selectable;
			// Both the row name and its position in inputFields line up with
			// customizablePlayerActions. InputButtonClicked relies on this to map a click back to
			// an action.
			newField.name = PlayerSystem.player.customizablePlayerActions[i].Name;
			string text = PlayerSystem.player.customizablePlayerActions[i].Name + ": ";
			// Row text reads like 'NAME: BINDING1, BINDING2, ' and is shown upper-cased.
			foreach (BindingSource binding in PlayerSystem.player.customizablePlayerActions[i].Bindings)
			{
				text = text + binding.Name + ", ";
			}
			newField.GetComponent<TextMeshProUGUI>().text = text.ToUpper();
			butts.Add(newField);
		}
		buttonSet[buttonSet.Length - 2] = defaultsButton;
		buttonSet[buttonSet.Length - 1] = exitButton;
		CheckCurrentButtonsList(buttonSet);
		inputUIObject.SetActive(value: false);
	}

	public void ClickedToChangeKey(PlayerAction playerAction)
	{
		// Clicks are ignored during the first second after a rebuild.
		if (!(lazyAssTimer > 0f))
		{
			lastPlayerAction = playerAction;
			pressAnyKeyText.transform.parent.gameObject.SetActive(value: true);
			// The prompt comes from StringMap in a gamepad or mouse variant, with the localized
			// action name placed between the two halves.
			if (PlayerSystem.IsGamepad())
			{
				pressAnyKeyText.text = (StringMap.getText("ID_HUD_PRESS_A_KEY_GAMEPAD_I") + " " + StringMap.getText(playerAction.Name) + " " + StringMap.getText("ID_HUD_PRESS_A_KEY_GAMEPAD_II")).ToUpper();
			}
			else
			{
				pressAnyKeyText.text = (StringMap.getText("ID_HUD_PRESS_A_KEY_MOUSE_I") + " " + StringMap.getText(playerAction.Name) + " " + StringMap.getText("ID_HUD_PRESS_A_KEY_MOUSE_II")).ToUpper();
			}
			StartListeningForKey(playerAction);
		}
	}

	public void InputButtonClicked(GameObject go)
	{
		// Finds the clicked row by its position. The index is valid for customizablePlayerActions
		// because both lists are filled in the same loop.
		for (int i = 0; i < inputFields.Count; i++)
		{
			if (go == inputFields[i])
			{
				PlayerAction playerAction = PlayerSystem.player.customizablePlayerActions[i];
				Debug.Log("playerAction: " + playerAction);
				ClickedToChangeKey(playerAction);
			}
		}
	}

	private void StartListeningForKey(PlayerAction clickedPlayerAction)
	{
		Debug.Log("act: " + clickedPlayerAction.ListenOptions);
		// Routes InControl's listen callbacks here, and allows modifier keys on their own and
		// mouse buttons as bindings.
		clickedPlayerAction.ListenOptions.OnBindingFound = OnBindingFound;
		clickedPlayerAction.ListenOptions.OnBindingAdded = OnBindingAdded;
		clickedPlayerAction.ListenOptions.IncludeModifiersAsFirstClassKeys = true;
		clickedPlayerAction.ListenOptions.IncludeMouseButtons = true;
		clickedPlayerAction.ListenForBinding();
		Debug.Log("start listening!");
	}

	private void OnBindingAdded(PlayerAction action, BindingSource binding)
	{
		for (int i = 0; i < action.Bindings.Count; i++)
		{
			Debug.Log("Corte minha garganta: " + i + " - " + action.Bindings[i].Name);
		}
	}

	private bool OnBindingFound(PlayerAction action, BindingSource binding)
	{
		Debug.Log(string.Concat("pressed binding: ", binding.DeviceClass, " - ", binding.DeviceStyle, " - ", binding.Name, " - ", binding.BindingSourceType));
		// Slot 0 holds the keyboard or mouse binding and slot 1 holds the controller binding. A
		// Controller or Remote device class selects slot 1.
		int slot = 0;
		if (binding.DeviceClass == InputDeviceClass.Controller || binding.DeviceClass == InputDeviceClass.Remote)
		{
			slot = 1;
		}
		else
		{
			slot = 0;
		}
		int conflictIndex = -1;
		// Finds the action that already uses this binding in the same slot. If several do, the
		// last one wins.
		for (int i = 0; i < PlayerSystem.player.customizablePlayerActions.Count; i++)
		{
			if (PlayerSystem.player.customizablePlayerActions[i].Bindings[slot] == binding)
			{
				conflictIndex = i;
			}
		}
		// Escape, a cancel binding, or a binding owned by a non-customizable action ends listening
		// and hides the prompt without changing anything.
		if (binding == new KeyBindingSource(Key.Escape) || PlayerSystem.player.BindIsCancel(binding) || BindIsNotAvailable(binding))
		{
			Debug.Log("pressed cancel on binding!");
			action.StopListeningForBinding();
			pressAnyKeyText.transform.parent.gameObject.SetActive(value: false);
			return false;
		}
		// Swap example: Fire holds Mouse0 and Jump holds Space in slot 0. Binding Fire to Space
		// leaves Fire with Space and Jump with Mouse0.
		if (conflictIndex >= 0 && action.Bindings[slot] != binding)
		{
			BindingSource bindingSource = action.Bindings[slot];
			action.RemoveBindingAt(slot);
			PlayerAction conflictAction = PlayerSystem.player.customizablePlayerActions[conflictIndex];
			conflictAction.RemoveBindingAt(slot);
			conflictAction.InsertBindingAt(slot, bindingSource);
			action.InsertBindingAt(slot, binding);
		}
		else if (action.Bindings[slot] != binding)
		{
			// With no conflict, only this slot is replaced, so the other device's binding stays in
			// place.
			action.RemoveBindingAt(slot);
			action.InsertBindingAt(slot, binding);
		}
		else
		{
			// The same binding was pressed again. Nothing changes, but the screen is still
			// refreshed and marked dirty below.
			Debug.Log("FUCK teying to bind repeated action");
		}
		pressAnyKeyText.transform.parent.gameObject.SetActive(value: false);
		action.StopListeningForBinding();
		PlayerSystem.player.UpdateInputMode();
		RefreshScreen();
		dirtyThing = true;
		// Returning false tells InControl not to add the binding itself, because the slots were
		// already edited above.
		return false;
	}

	internal bool BindIsNotAvailable(BindingSource binding)
	{
		// Any binding used by a non-customizable action is refused in OnBindingFound.
		PlayerAction[] nonCustomizableActions = PlayerSystem.player.nonCustomizableActions.ToArray();
		foreach (PlayerAction playerAction in nonCustomizableActions)
		{
			foreach (BindingSource binding2 in playerAction.Bindings)
			{
				if (binding2 == binding)
				{
					return true;
				}
			}
		}
		return false;
	}
}
