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
		int num = 0;
		for (int i = 0; i < registry.Length; i++)
		{
			if (CurrentSaveData.GetInt("KILLED_" + registry[i].reference.GetComponent<Actor>().GetID(), 0) > 0)
			{
				num++;
			}
		}
		return num + "/" + registry.Length;
	}

	internal void CleanSpawner()
	{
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
		foreach (GameObject currentButton in currentButtons)
		{
			if (currentButton != backButton)
			{
				Object.Destroy(currentButton);
			}
		}
		currentButtons.Clear();
		if ((bool)backButton)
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
			GameObject gameObject = Object.Instantiate(messageThumbRef.gameObject, messageThumbRef.transform.position, messageThumbRef.transform.rotation, messageThumbRef.transform.parent);
			RectTransform component = gameObject.GetComponent<RectTransform>();
			Vector2 anchoredPosition = component.anchoredPosition;
			anchoredPosition.y += component.sizeDelta.y * (float)(-i) * component.transform.localScale.y;
			component.anchoredPosition = anchoredPosition;
			FillButton(gameObject, registry[i].reference.GetComponent<Actor>());
			gameObject.SetActive(value: true);
			currentButtons.Add(gameObject);
		}
		FixContentRectSize(registry.Length);
	}

	internal void FixContentRectSize(int totalItems)
	{
		float y = backButton.GetComponent<RectTransform>().sizeDelta.y;
		float num = 0f;
		float num2 = y * (float)totalItems + num * (float)totalItems;
		RectTransform component = backButton.transform.parent.GetComponent<RectTransform>();
		component.sizeDelta = new Vector2(component.sizeDelta.x, num2 * 0.5f);
	}

	private void OnDisable()
	{
		if ((bool)objSpawner)
		{
			CleanSpawner();
			camera.gameObject.SetActive(value: false);
		}
	}

	public virtual void ShowSelectedButtonData(GameObject button)
	{
		CleanSpawner();
		button.GetComponent<RectTransform>();
		button.transform.parent.GetComponent<RectTransform>();
		int index = -1;
		for (int i = 0; i < currentButtons.Count; i++)
		{
			if (button == currentButtons[i])
			{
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
			if ((bool)registryData.sprite)
			{
				dataThumb.enabled = true;
				dataThumb.sprite = registryData.sprite;
			}
			else
			{
				dataThumb.enabled = false;
			}
			GameObject gameObject = Object.Instantiate(registryData.reference.gameObject, objSpawner.transform);
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.GetComponent<Actor>().enabled = false;
			gameObject.GetComponent<Controller>().enabled = false;
			gameObject.GetComponent<Rigidbody>().isKinematic = true;
		}
		else
		{
			ShowEmptyData();
		}
	}

	internal void FixRectScroll(GameObject button)
	{
		RectTransform component = button.GetComponent<RectTransform>();
		RectTransform component2 = button.transform.parent.GetComponent<RectTransform>();
		RectTransform component3 = button.transform.parent.parent.parent.GetComponent<RectTransform>();
		float num = 0f - component.anchoredPosition.y;
		float num2 = component3.sizeDelta.y - num;
		if (num2 < 0f)
		{
			Vector2 anchoredPosition = component2.anchoredPosition;
			anchoredPosition.y = 0f - (num2 - component.sizeDelta.y);
			component2.anchoredPosition = anchoredPosition;
		}
		else if (num < component2.anchoredPosition.y + component.sizeDelta.y)
		{
			Vector2 anchoredPosition2 = component2.anchoredPosition;
			anchoredPosition2.y = num - component.sizeDelta.y;
			if (anchoredPosition2.y < 0f)
			{
				anchoredPosition2.y = 0f;
			}
			component2.anchoredPosition = anchoredPosition2;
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
