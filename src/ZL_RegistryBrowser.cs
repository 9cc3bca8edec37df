/*
 * Browsable registry list in which an entry is revealed once the save data records at least one
 * kill of that actor, under the key "KILLED_" plus the actor's ID. Enabling the component rebuilds
 * one button per entry below the back button, sizes the scroll content and selects the first
 * button. Selecting an entry scrolls it into view. If the entry is unlocked, selecting it also
 * fills in the title, stats, description and thumbnail, and spawns a frozen copy of the prefab
 * under objSpawner for the preview camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZL_RegistryBrowser : InteractableComponent
{
	public RegistryData[] registry;

	public RectTransform messageThumbRef;

	public GameObject backButton;

	public GameObject objSpawner;

	public Camera camera;

	public Text dataTitle;

	public Text dataExtra;

	public Text dataDescription;

	public Image dataThumb;

	public string nada = "";

	public virtual string GetButtonExtraText()
	{
		// Counts unlocked entries and returns text such as "3/10".
		int killedCount = 0;
		for (int i = 0; i < registry.Length; i++)
		{
			if (CurrentSaveData.GetInt("KILLED_" + registry[i].reference.GetComponent<Actor>().GetID(), 0) > 0)
			{
				killedCount++;
			}
		}
		return killedCount + "/" + registry.Length;
	}

	internal void CleanSpawner()
	{
		// Removes any previous preview and turns the preview camera on. OnDisable turns the camera
		// back off afterwards.
		foreach (Transform item in objSpawner.transform)
		{
			Object.Destroy(item.gameObject);
		}
		camera.gameObject.SetActive(value: true);
	}

	private void OnEnable()
	{
		ShowEmptyData();
		messageThumbRef.gameObject.SetActive(value: false);
		// currentButtons keeps the back button at index 0 when one is set, so registry entry i
		// sits at index i + 1.
		foreach (GameObject oldButton in currentButtons)
		{
			if (oldButton != backButton)
			{
				Object.Destroy(oldButton);
			}
		}
		currentButtons.Clear();
		if (backButton)
		{
			currentButtons.Add(backButton);
		}
		FillButtons();
		currentButton = 0;
		SelectButton(0);
	}

	internal virtual void FillButtons()
	{
		CleanSpawner();
		for (int i = 0; i < registry.Length; i++)
		{
			GameObject newButton = Object.Instantiate(messageThumbRef.gameObject, messageThumbRef.transform.position, messageThumbRef.transform.rotation, messageThumbRef.transform.parent);
			RectTransform rect = newButton.GetComponent<RectTransform>();
			Vector2 anchoredPosition = rect.anchoredPosition;
			// Each clone sits one scaled button height further below the template per index.
			anchoredPosition.y += rect.sizeDelta.y * -i * rect.transform.localScale.y;
			rect.anchoredPosition = anchoredPosition;
			FillButton(newButton, registry[i].reference.GetComponent<Actor>());
			newButton.SetActive(value: true);
			currentButtons.Add(newButton);
		}
		FixContentRectSize(registry.Length);
	}

	internal void FixContentRectSize(int totalItems)
	{
		// Content height is half of the item height times the count: 10 items of height 40 give
		// 200.
		float itemHeight = backButton.GetComponent<RectTransform>().sizeDelta.y;
		float spacing = 0f;
		float contentHeight = itemHeight * totalItems + spacing * totalItems;
		RectTransform contentRect = backButton.transform.parent.GetComponent<RectTransform>();
		contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, contentHeight * 0.5f);
	}

	private void OnDisable()
	{
		if (objSpawner)
		{
			CleanSpawner();
			camera.gameObject.SetActive(value: false);
		}
	}

	public virtual void ShowSelectedButtonData(GameObject button)
	{
		CleanSpawner();
		int index = -1;
		for (int i = 0; i < currentButtons.Count; i++)
		{
			if (button == currentButtons[i])
			{
				// Subtracts 1 for the back button. The back button itself yields -1, which only
				// scrolls and leaves the text fields as they were.
				index = i - 1;
			}
		}
		FixRectScroll(button);
		if (index < 0)
		{
			return;
		}
		RegistryData registryData = registry[index];
		if (CurrentSaveData.GetInt("KILLED_" + registryData.reference.GetComponent<Actor>().GetID(), 0) > 0)
		{
			dataTitle.text = registryData.reference.name;
			string text = "Base Health: " + registryData.reference.GetComponent<Actor>().health;
			text = text + "\nCasualties: " + CurrentSaveData.GetInt("KILLED_" + registryData.reference.GetComponent<Actor>().GetID(), 0);
			dataExtra.text = text;
			dataDescription.text = registryData.description;
			if (registryData.sprite)
			{
				dataThumb.enabled = true;
				dataThumb.sprite = registryData.sprite;
			}
			else
			{
				dataThumb.enabled = false;
			}
			// The preview copy has its Actor and Controller disabled and its Rigidbody made
			// kinematic, so physics does not move it from where it spawned.
			GameObject preview = Object.Instantiate(registryData.reference.gameObject, objSpawner.transform);
			preview.transform.localPosition = Vector3.zero;
			preview.GetComponent<Actor>().enabled = false;
			preview.GetComponent<Controller>().enabled = false;
			preview.GetComponent<Rigidbody>().isKinematic = true;
		}
		else
		{
			ShowEmptyData();
		}
	}

	internal void FixRectScroll(GameObject button)
	{
		RectTransform buttonRect = button.GetComponent<RectTransform>();
		RectTransform contentRect = button.transform.parent.GetComponent<RectTransform>();
		// Expects the view three parents above the button, with the content as the button's direct
		// parent.
		RectTransform viewRect = button.transform.parent.parent.parent.GetComponent<RectTransform>();
		float buttonDepth = -buttonRect.anchoredPosition.y;
		float spaceBelow = viewRect.sizeDelta.y - buttonDepth;
		// The button ends below the view. For a 300-high view and a 40-high button at depth 350,
		// spaceBelow is -50 and the content moves to 90.
		if (spaceBelow < 0f)
		{
			Vector2 contentPos = contentRect.anchoredPosition;
			contentPos.y = -(spaceBelow - buttonRect.sizeDelta.y);
			contentRect.anchoredPosition = contentPos;
		}
		else if (buttonDepth < contentRect.anchoredPosition.y + buttonRect.sizeDelta.y)
		{
			// Otherwise the content scrolls to the button's depth minus one button height, clamped
			// at 0. A depth of 80 and a height of 40 give 40.
			Vector2 contentPos = contentRect.anchoredPosition;
			contentPos.y = buttonDepth - buttonRect.sizeDelta.y;
			if (contentPos.y < 0f)
			{
				contentPos.y = 0f;
			}
			contentRect.anchoredPosition = contentPos;
		}
	}

	internal virtual void ShowEmptyData()
	{
		dataTitle.text = "";
		dataExtra.text = "";
		dataDescription.text = "";
		dataThumb.enabled = false;
	}

	public virtual void FillButton(GameObject g, Actor actor)
	{
		// Locked entries show "UNKNOWN" instead of the localized actor name.
		if (CurrentSaveData.GetInt("KILLED_" + actor.GetID(), 0) > 0)
		{
			g.GetComponentInChildren<Text>().text = StringMap.getText(actor.GetID());
		}
		else
		{
			g.GetComponentInChildren<Text>().text = "UNKNOWN";
		}
	}
}
