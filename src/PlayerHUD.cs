/*
 * Drives the on-screen HUD through one shared instance, so the static helpers work once a
 * PlayerHUD has run Awake. The saving message is timed in unscaled seconds, so it still expires
 * while the game's time scale is zero. The interact text is timed in frames. Start copies the
 * crosshair settings from MainCore into the ScreenHudCursor, which draws the crosshair itself.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using InControl;
using pan;

public class PlayerHUD : MonoBehaviour
{
	/// <summary>
	/// Set by the first PlayerHUD to run Awake; every static method dereferences it.
	/// </summary>
	public static PlayerHUD instance;
	public PlayerHudComponent[] hudToAdd;
    public GameObject savingGameMessage;
    public HudLocation hudLocation;
    internal float savingMessageTimeout = 0;
    public ScreenHudCursor screenCursor;
    public TextMeshPro textInteract;
    int interactTextTimeout;

    private void Awake()
	{
		// A later PlayerHUD disables itself and leaves instance pointing at the first one, so its
		// Update never runs.
		if(instance != null)
		{
			enabled = false;
			return;
		}
		instance = this;
        savingGameMessage.SetActive(false);
    }

	public static void HideUI(bool hideIt)
	{
		// Deactivating the object also stops Update, so the running timeouts pause while the HUD
		// is hidden.
		instance.gameObject.SetActive(!hideIt);
	}

	void Start()
	{
		// Needs MainCore.instance to exist by the time this Start runs.
		SetCursorProperties(MainCore.instance.thickCrosshair, MainCore.instance.crosshairAlpha);
	}

	public static void ShowLocationName(string locationName, int index)
	{
		instance.hudLocation.ShowEnteringNewLocation(locationName, index);
	}

	public static void ShowSavingGameMessage()
	{
		instance.savingGameMessage.GetComponentInChildren<TextMeshPro>().text = "SAVING...";
		instance.savingGameMessage.SetActive(true);
		// Six seconds, counted down in Update with unscaled time.
		instance.savingMessageTimeout = 6;
	}

	public static void ShowSavedGameMessage()
	{
		instance.savingGameMessage.GetComponentInChildren<TextMeshPro>().text = "GAME SAVED";
		instance.savingGameMessage.SetActive(true);
		instance.savingMessageTimeout = 6;
	}

	public void SetCursorProperties(bool thick, float alpha)
	{
		screenCursor.SetCursorProperties(thick, alpha);
	}

	public void ShowCrosshair(bool showIt)
	{
		screenCursor.ShowCrosshair(showIt);
	}

	public void ShowInteractText(string txt)
	{
		txt = txt.ToUpper(); 
		textInteract.text = txt;
		// Counted in frames, not seconds: the text clears on the third Update after this call.
		interactTextTimeout = 3;
	}

    bool isSavingGame = false;

    void Update()
    {
        if (isSavingGame == true)
        {
            // Waits until PlatformManager reports no file operation in progress, then switches the
            // message to the saved text for four seconds.
            if (PlatformManager.IsFileOpsBusy() == false)
            {
                isSavingGame = false;
                instance.savingGameMessage.GetComponentInChildren<TextMeshPro>().text = "GAME SAVED";
                savingGameMessage.SetActive(true);
                savingMessageTimeout = 4;
            }
        }

        if (savingMessageTimeout > 0)
        {
            savingMessageTimeout -= Time.unscaledDeltaTime;
            if (savingMessageTimeout <= 0)
            {
                savingGameMessage.SetActive(false);
            }
        }

        if (interactTextTimeout > 0)
        {
            // Decremented once per frame, whatever the frame time.
            interactTextTimeout--;
            if (interactTextTimeout <= 0)
            {
                textInteract.text = "";
            }
        }
    }
}
