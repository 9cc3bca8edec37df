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

	private bool dirtyThing;

	private List<GameObject> butts = new List<GameObject>();

	private float lazyAssTimer = 1f;

	public GameObject inputUIObject;

	public TextMeshProUGUI pressAnyKeyText;

	private int numObjsY = 8;

	private List<GameObject> inputFields = new List<GameObject>();

	private PlayerAction lastPlayerAction;

	public override void OnEnable()
	{
		base.gameObject.SetActive(true);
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
		foreach (GameObject inputField in inputFields)
		{
			Object.Destroy(inputField);
		}
		inputFields.Clear();
		numObjsY = Mathf.CeilToInt((float)PlayerSystem.player.customizablePlayerActions.Count / 2f);
		buttonSet = new Selectable[PlayerSystem.player.customizablePlayerActions.Count + 2];
		for (int i = 0; i < PlayerSystem.player.customizablePlayerActions.Count; i++)
		{
			GameObject gameObject = Object.Instantiate(inputUIObject);
			gameObject.transform.SetParent(inputUIObject.transform.parent, worldPositionStays: false);
			RectTransform component = gameObject.GetComponent<RectTransform>();
			float x = component.anchoredPosition.x;
			float y = component.anchoredPosition.y;
			int num = i;
			if (i >= numObjsY)
			{
				num -= numObjsY;
				x += component.sizeDelta.x * component.transform.localScale.x;
			}
			y -= component.sizeDelta.y * (float)num * component.transform.localScale.x;
			component.anchoredPosition = new Vector2(x, y);
			gameObject.SetActive(value: true);
			inputFields.Add(gameObject);
			Selectable component2 = gameObject.GetComponent<Selectable>();
			buttonSet[i] = component2;
			gameObject.name = PlayerSystem.player.customizablePlayerActions[i].Name;
			string text = PlayerSystem.player.customizablePlayerActions[i].Name + ": ";
			foreach (BindingSource binding in PlayerSystem.player.customizablePlayerActions[i].Bindings)
			{
				text = text + binding.Name + ", ";
			}
			gameObject.GetComponent<TextMeshProUGUI>().text = text.ToUpper();
			butts.Add(gameObject);
		}
		buttonSet[buttonSet.Length - 2] = defaultsButton;
		buttonSet[buttonSet.Length - 1] = exitButton;
		CheckCurrentButtonsList(buttonSet);
		inputUIObject.SetActive(value: false);
	}

	public void ClickedToChangeKey(PlayerAction playerAction)
	{
		if (!(lazyAssTimer > 0f))
		{
			lastPlayerAction = playerAction;
			pressAnyKeyText.transform.parent.gameObject.SetActive(value: true);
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
		for (int i = 0; i < inputFields.Count; i++)
		{
			if (go == inputFields[i])
			{
				PlayerAction playerAction = PlayerSystem.player.customizablePlayerActions[i];
				Debug.Log((object)("playerAction: " + playerAction));
				ClickedToChangeKey(playerAction);
			}
		}
	}

	private void StartListeningForKey(PlayerAction clickedPlayerAction)
	{
		Debug.Log((object)("act: " + clickedPlayerAction.ListenOptions));
		clickedPlayerAction.ListenOptions.OnBindingFound = OnBindingFound;
		clickedPlayerAction.ListenOptions.OnBindingAdded = OnBindingAdded;
		clickedPlayerAction.ListenOptions.IncludeModifiersAsFirstClassKeys = true;
		clickedPlayerAction.ListenOptions.IncludeMouseButtons = true;
		clickedPlayerAction.ListenForBinding();
		Debug.Log((object)"start listening!");
	}

	private void OnBindingAdded(PlayerAction action, BindingSource binding)
	{
		for (int i = 0; i < action.Bindings.Count; i++)
		{
			Debug.Log((object)("Corte minha garganta: " + i + " - " + action.Bindings[i].Name));
		}
	}

	private bool OnBindingFound(PlayerAction action, BindingSource binding)
	{
		Debug.Log((object)(string.Concat("pressed binding: ", binding.DeviceClass, " - ", binding.DeviceStyle, " - ", binding.Name, " - ", binding.BindingSourceType)));
		int num = 0;
		if (binding.DeviceClass == InputDeviceClass.Controller || binding.DeviceClass == InputDeviceClass.Remote)
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		int num2 = -1;
		for (int i = 0; i < PlayerSystem.player.customizablePlayerActions.Count; i++)
		{
			if (PlayerSystem.player.customizablePlayerActions[i].Bindings[num] == binding)
			{
				num2 = i;
			}
		}
		if (binding == new KeyBindingSource(Key.Escape) || PlayerSystem.player.BindIsCancel(binding) || BindIsNotAvailable(binding))
		{
			Debug.Log((object)"pressed cancel on binding!");
			action.StopListeningForBinding();
			pressAnyKeyText.transform.parent.gameObject.SetActive(value: false);
			return false;
		}
		if (num2 >= 0 && action.Bindings[num] != binding)
		{
			BindingSource bindingSource = action.Bindings[num];
			action.RemoveBindingAt(num);
			PlayerAction obj = PlayerSystem.player.customizablePlayerActions[num2];
			obj.RemoveBindingAt(num);
			obj.InsertBindingAt(num, bindingSource);
			action.InsertBindingAt(num, binding);
		}
		else if (action.Bindings[num] != binding)
		{
			action.RemoveBindingAt(num);
			action.InsertBindingAt(num, binding);
		}
		else
		{
			Debug.Log((object)"FUCK teying to bind repeated action");
		}
		pressAnyKeyText.transform.parent.gameObject.SetActive(value: false);
		action.StopListeningForBinding();
		PlayerSystem.player.UpdateInputMode();
		RefreshScreen();
		dirtyThing = true;
		return false;
	}

	internal bool BindIsNotAvailable(BindingSource binding)
	{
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
