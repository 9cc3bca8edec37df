/*
 * Options menu that mirrors settings held by MainCore.instance. OnEnable copies stored values into
 * the sliders, and Update writes slider values back every frame. The button handlers flip a
 * setting, sometimes save it, and call Refresh to rewrite the labels. Slider values are scaled:
 * the mouse ratio is stored as twice the slider value, and FOV as 60 plus 60 times the slider.
 * Resolution text and switching go through ResolutionManager.Instance.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class UI_GameOptions : MonoBehaviour
{
    public TextMeshProUGUI mouseRatioText;
    public TextMeshProUGUI filtersText;
    public TextMeshProUGUI nsfwText;
    public TextMeshProUGUI fullscreenText;
    public TextMeshProUGUI resolutionText;
    public TextMeshProUGUI showDamageText;
    public TextMeshProUGUI invertMouseY;
    public TextMeshProUGUI thickHairlines;
    public Slider crosshairAlpha;
    public Slider sliderScreenshake;
    public Slider sliderWeaponLights;
    public Slider mouseSensivitySlider;

    public Slider fovSlider;
    public Slider volumeSoundSlider;
    public Slider volumeVoiceSlider;
    public Slider volumeAmbientSlider;
    public Slider volumeMusicSlider;
    public TextMeshProUGUI fovText;

    void OnEnable()
    {

        // The slider holds half the stored ratio, so a ratio of 1.0 shows as 0.5.
        mouseSensivitySlider.value = MainCore.instance.GetMouseRatio() / 2.0f;
        volumeSoundSlider.value = MainCore.instance.volumeSound;
        volumeVoiceSlider.value = MainCore.instance.volumeVoice;
        volumeAmbientSlider.value = MainCore.instance.volumeAmbient;
        volumeMusicSlider.value = MainCore.instance.volumeMusic;
        crosshairAlpha.value = MainCore.instance.crosshairAlpha;

        sliderScreenshake.value = MainCore.instance.screenshakeRatio;
        sliderWeaponLights.value = MainCore.instance.weaponEffectsRatio;

        // Inverse of ChangeFOVRatio: an FOV of 90 gives (90 − 60) / 60 = 0.5.
        float fov = MainCore.GetCurrentFOV();
        fov -= 60;
        fov /= 60;
        fovSlider.value = fov;

        Refresh();
    }

    public void Refresh()
    {
        string damageText = "SHOW DAMAGE NUMBERS: ";
        if (MainCore.instance.IsDamageNumbersEnabled())
        {
            damageText += "YES";
        }
        else
        {
            damageText += "NO";
        }
        showDamageText.text = damageText;

        fovText.text = "FOV: " + Mathf.Round(MainCore.GetCurrentFOV()).ToString();
        resolutionText.text = "RESOLUTION: " + ResolutionManager.Instance.GetCurrentResolutionText();
        // Modes 1 and 3 both read WINDOWED; any other value leaves the label unchanged.
        if (MainCore.instance.fullscreenMode == 0)
            fullscreenText.text = "SCREEN: FULLSCREEN";
        else if (MainCore.instance.fullscreenMode == 1)
            fullscreenText.text = "SCREEN: WINDOWED";
        else if (MainCore.instance.fullscreenMode == 2)
            fullscreenText.text = "SCREEN: MAXIMIZED WINDOWED";
        else if (MainCore.instance.fullscreenMode == 3)
            fullscreenText.text = "SCREEN: WINDOWED";


        string onOff = "SCREEN FILTERS: ";
        if (MainCore.instance.GetFiltersEnabled())
        {
            onOff += "YES";
        }
        else
        {
            onOff += "NO";
        }
        filtersText.text = onOff;
        string nsfw = "YES";
        // Only the Everyone rating shows NO; every other rating shows YES.
        if (MainCore.instance.rating == MainCore.Rating.Everyone)
        {
            nsfw = "NO (DONT TRUST ME)";
        }
        nsfwText.text = "NSFW (WIP): " + nsfw;
        if (MainCore.instance.invertMouseY == true)
            invertMouseY.text = "INVERT MOUSE Y: ON";
        else
            invertMouseY.text = "INVERT MOUSE Y: OFF";

        string crosshairtext = "THIN CROSSHAIR: ";
        if (MainCore.instance.thickCrosshair)
        {
            crosshairtext += "YES";
        }
        else
        {
            crosshairtext += "NO";
        }
        thickHairlines.text = crosshairtext;
    }

    public void ToggleInvertMouse()
    {
        bool b = MainCore.instance.invertMouseY;
        b = !b;
        MainCore.instance.invertMouseY = b;
        // This toggle and the crosshair toggle save to player prefs right away.
        MainCore.instance.SavePlayerPrefs();
        Refresh();
    }

    public void ToggleCrosshairThick()
    {
        bool b = MainCore.instance.thickCrosshair;
        b = !b;
        MainCore.instance.thickCrosshair = b;
        MainCore.instance.SavePlayerPrefs();
        Refresh();
    }

    void UpdateCrosshair()
    {
        // The crosshair settings are pushed only when a PlayerHUD instance exists.
        if(PlayerHUD.instance)
        {
            PlayerHUD.instance.SetCursorProperties(MainCore.instance.thickCrosshair, MainCore.instance.crosshairAlpha);
        }
    }

    public void ToggleDamageNumbers()
    {
        bool b = MainCore.instance.IsDamageNumbersEnabled();
        b = !b;
        MainCore.instance.SetDamageNumbersEnabled(b);
        Refresh();
    }

    public void TriggerNSFW()
    {
        if (MainCore.instance.rating == MainCore.Rating.Everyone)
        {
            MainCore.instance.SetRating(MainCore.Rating.Mature);
        }
        else
        {
            MainCore.instance.SetRating(MainCore.Rating.Everyone);
        }
        Refresh();
    }

    public void TriggerFilters()
    {
        bool b = MainCore.instance.GetFiltersEnabled();
        b = !b;
        MainCore.instance.EnableScreenFilters(b);
        Refresh();
    }

    public void IncreaseMouseRatio()
    {
        Debug.Log("This??");
        float result = MainCore.instance.GetMouseRatio();
        result += 0.1f;
        // Steps by 0.1 and clamps to 0.2–2, e.g. 1.95 → 2.05 → 2.
        result = Mathf.Clamp(result, 0.2f, 2f);
        MainCore.instance.SetMouseRatio(result);
        mouseSensivitySlider.value = result / 2.0f;
        Refresh();
    }
    public void DecreaseMouseRatio()
    {
        Debug.Log("This??");
        float result = MainCore.instance.GetMouseRatio();
        result -= 0.1f;
        result = Mathf.Clamp(result, 0.2f, 2f);
        MainCore.instance.SetMouseRatio(result);
        mouseSensivitySlider.value = result / 2.0f;
        Refresh();
    }

    public void ChangeMouseRatio()
    {
        Debug.Log("This??");
        float result = MainCore.instance.GetMouseRatio();
        result += 0.1f;
        // Wraps instead of clamping at the top: 1.95 + 0.1 = 2.05 becomes 0.2.
        if (result > 2f)
            result = 0.2f;
        result = Mathf.Clamp(result, 0.2f, 2f);
        MainCore.instance.SetMouseRatio(result);
        mouseSensivitySlider.value = result / 2.0f;
        Refresh();
    }

    void Update()
    {
        // Set when any audio or effect value differs from its slider, so the mixer is refreshed
        // only on a change.
        bool callRefreshVolumeMixer = false;

        if (MainCore.instance.volumeSound != volumeSoundSlider.value ||
            MainCore.instance.volumeAmbient != volumeAmbientSlider.value ||
            MainCore.instance.volumeMusic != volumeMusicSlider.value ||
            MainCore.instance.volumeVoice != volumeVoiceSlider.value
            )
        {
            callRefreshVolumeMixer = true;
        }
        MainCore.instance.volumeSound = volumeSoundSlider.value;
        MainCore.instance.volumeVoice = volumeVoiceSlider.value;
        MainCore.instance.volumeAmbient = volumeAmbientSlider.value;
        MainCore.instance.volumeMusic = volumeMusicSlider.value;

        // Mouse ratio and FOV are written every frame whether or not they changed, and
        // ChangeFOVRatio calls Refresh, so the labels are rebuilt every frame too.
        MainCore.instance.SetMouseRatio(mouseSensivitySlider.value * 2.0f);
        ChangeFOVRatio(fovSlider.value);

        // Compared before the assignments below so that a difference is still visible; these
        // changes also trigger the mixer refresh.
        if (MainCore.instance.crosshairAlpha != crosshairAlpha.value ||
            MainCore.instance.screenshakeRatio != sliderScreenshake.value ||
            MainCore.instance.weaponEffectsRatio != sliderWeaponLights.value)
        {
            callRefreshVolumeMixer = true;
        }
        MainCore.instance.screenshakeRatio = sliderScreenshake.value;
        MainCore.instance.weaponEffectsRatio = sliderWeaponLights.value;

        MainCore.instance.crosshairAlpha = crosshairAlpha.value;
        UpdateCrosshair();

        if (callRefreshVolumeMixer)
        {
            MainCore.instance.RefreshAudioMixerVolumes();
        }
    }

    public void ChangeMouseRatio(float ratio)
    {
        // Same wrap-around step as ChangeMouseRatio(), but it starts from the slider value doubled
        // rather than the stored ratio, and it does not call Refresh.
        float result = mouseSensivitySlider.value * 2.0f;
        result += 0.1f;
        if (result > 2f)
            result = 0.2f;
        result = Mathf.Clamp(result, 0.2f, 2f);
        MainCore.instance.SetMouseRatio(result);
        mouseSensivitySlider.value = result / 2.0f;
    }

    public void ChangeFOVRatio(float ratio)
    {
        // Rounds to whole degrees, e.g. slider 0.25 → 15 → FOV 75.
        int nextInc = Mathf.RoundToInt(fovSlider.value * 60f);
        float nextFov =  60 + nextInc;
        MainCore.instance.SetFOV(nextFov);
        Refresh();
    }

    public void ChangeScreenMode()
    {
        MainCore.instance.ChangeScreenMode();
        MainCore.instance.SavePlayerPrefs();
        Refresh();
    }

    public void ChangeResolution()
    {
        // Cycles to the next entry of the current mode's list, wrapping to the smallest.
        ResolutionManager.Instance.SwitchResolution();
        Refresh();
    }
}
