/*
 * Builds lists of windowed and fullscreen resolution choices from the monitor's native size and
 * applies a chosen entry through Screen.SetResolution. Start waits a few frames to read the native
 * size; outside macOS, when fullscreen, it leaves fullscreen for two frames, reads
 * Screen.currentResolution, then restores the earlier size. InitResolutions then fills and sorts
 * both lists and records which entry matches the current screen. SwitchResolution cycles within
 * the current mode, and ToggleFullscreen swaps modes while each mode keeps its own index. The text
 * and list getters read the same lists, so they need InitResolutions to have run.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

public class ResolutionManager : MonoBehaviour
{
    /// <summary>
    /// Singleton: the first instance to wake wins, and later copies disable themselves in Awake.
    /// </summary>
    public static ResolutionManager Instance;

    public static bool FixedAspectRatio = true;
    /// <summary>
    /// 16:9 width-to-height ratio; it divides each candidate width to get windowed heights when
    /// FixedAspectRatio is true.
    /// </summary>
    public static float TargetAspectRatio = 1.77777778f;
    public static float WindowedAspectRatio = 1.77777778f;

    public Resolution DisplayResolution;
    public List<Vector2> WindowedResolutions;
    public List<Vector2> FullscreenResolutions;

    public GameObject BlackCover;

    /// <summary>
    /// Positions of the active entries in WindowedResolutions and FullscreenResolutions, kept
    /// separately so that toggling modes returns to each mode's last choice.
    /// </summary>
    int currWindowedRes, currFullscreenRes;
    /// <summary>
    /// Candidate widths only; each height is derived from an aspect ratio in InitResolutions.
    /// </summary>
    int[] resolutions = new int[] { 600, 800, 1024, 1280, 1400, 1600, 1920, 3840 };

    void Awake()
    {
        if (Instance != null)
        {
            enabled = false;
            return;
        }

        Instance = this;
    }

    void Start()
    {
        if(Application.platform == RuntimePlatform.Switch)
        {
            enabled = false;
            Debug.Log("-=we're disabling resolution manager on switch");
            return;
        }
        StartCoroutine(StartRoutine());
    }

    IEnumerator StartRoutine()
    {
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            DisplayResolution = Screen.currentResolution;
        }
        else
        {
            yield return null;
            if (Screen.fullScreen)
            {
                Resolution r = Screen.currentResolution;
                Screen.fullScreen = false;
                yield return null;
                yield return null;
                DisplayResolution = Screen.currentResolution;
                // Restores fullscreen at the size captured before dropping to windowed.
                Screen.SetResolution(r.width, r.height, true);

                yield return null;
            }
            else
            {
                DisplayResolution = Screen.currentResolution;
            }
        }

        InitResolutions();
    }

    void InitResolutions()
    {
        float screenAspectRatio = (float)DisplayResolution.width / (float)DisplayResolution.height;

        WindowedResolutions = new List<Vector2>();
        FullscreenResolutions = new List<Vector2>();

        foreach (int res in resolutions)
        {
            // A width must stay below 95% of the display width; on a 1920-wide display the cutoff
            // is 1824, so 600 through 1600 are kept and 1920 is skipped.
            if (res < DisplayResolution.width && res < DisplayResolution.width * 0.95f)
            {
                Vector2 newWindowSize = new Vector2(res, Mathf.Round(res / (FixedAspectRatio? TargetAspectRatio : WindowedAspectRatio)));
                // Windowed entries must also be under 95% of the display height so the window
                // fits; fullscreen entries use the display's own ratio, e.g. 1280 → 720 on a
                // 1920x1080 screen.
                if(newWindowSize.y < DisplayResolution.height * 0.95f)
                    WindowedResolutions.Add(newWindowSize);
                FullscreenResolutions.Add(new Vector2(res, Mathf.Round(res / screenAspectRatio)));
            }
        }

        // The native size is appended to both lists, so neither list is ever empty and the native
        // size is the widest entry.
        FullscreenResolutions.Add(new Vector2(DisplayResolution.width, DisplayResolution.height));
        WindowedResolutions.Add(new Vector2(DisplayResolution.width, DisplayResolution.height));

        Vector2 halfRes = new Vector2(DisplayResolution.width * 0.50f, DisplayResolution.height * 0.50f);
        // Adds half the native size for fullscreen if it is wider than 600 and not already listed;
        // 1920x1080 adds 960x540.
        if (halfRes.x > resolutions[0] && FullscreenResolutions.IndexOf(halfRes) == -1)
        {
            FullscreenResolutions.Add(halfRes);
        }

        // Sorting after the extra entries are appended keeps indices in ascending width, so
        // Count-1 always means native size.
        FullscreenResolutions = FullscreenResolutions.OrderBy(resolution => resolution.x).ToList();
        WindowedResolutions = WindowedResolutions.OrderBy(resolution => resolution.x).ToList();

        bool found = false;
        if (Screen.fullScreen)
        {
            // While fullscreen, the windowed choice defaults to the largest windowed entry; the
            // else branch does the same for fullscreen.
            currWindowedRes = WindowedResolutions.Count-1;
            for (int i = 0; i < FullscreenResolutions.Count; i++)
            {
                if (FullscreenResolutions[i].x == Screen.width && FullscreenResolutions[i].y == Screen.height)
                {
                    currFullscreenRes = i;
                    found = true;
                    break;
                }
            }

            // If the current screen size matches no listed entry, the native size is applied in
            // the current mode.
            if (!found)
            {
                SetResolution(FullscreenResolutions.Count-1, true);
            }
        }
        else
        {
            currFullscreenRes = FullscreenResolutions.Count - 1;
            for (int i = 0; i < WindowedResolutions.Count; i++)
            {
                if (WindowedResolutions[i].x == Screen.width && WindowedResolutions[i].y == Screen.height)
                {
                    found = true;
                    currWindowedRes = i;
                    break;
                }
            }

            if (!found)
            {
                SetResolution(WindowedResolutions.Count - 1, false);
            }
        }
    }

    public void SetResolution(int index)
    {
        if (Application.platform == RuntimePlatform.Switch)
        {
            enabled = false;
            Debug.Log("-=we're disabling resolution manager on switch");
            return;
        }
        // Keeps whichever mode the screen is in now.
        SetResolution(index, Screen.fullScreen);
    }

    internal string GetCurrentResolutionText()
    {
        if (Screen.fullScreen)
        {
            int index = currFullscreenRes;
            return FullscreenResolutions[index].x.ToString()+"x"+ FullscreenResolutions[index].y.ToString();
        }
        else
        {
            int index = currWindowedRes;
            return WindowedResolutions[index].x.ToString() + "x" + WindowedResolutions[index].y.ToString();
        }
    }

    public void SwitchResolution()
    {
        bool fullscreen = Screen.fullScreen;
        int index = 0;
        if (fullscreen)
        {
            index = currFullscreenRes;
            index++;
            // Past the largest entry, it wraps to the smallest.
            if (index >= FullscreenResolutions.Count)
            {
                index = 0;
            }
        }
        else
        {
            index = currWindowedRes;
            index++;
            if (index >= WindowedResolutions.Count)
            {
                index = 0;
            }
        }

        Debug.Log("res: " + FullscreenResolutions.Count.ToString() +" w "+WindowedResolutions.Count.ToString()+" index: "+index.ToString());
        SetResolution(index);
    }

    public void SetResolution(int index, bool fullscreen)
    {
        if (Application.platform == RuntimePlatform.Switch)
        {
            enabled = false;
            Debug.Log("-=we're disabling resolution manager on switch");
            return;
        }
        Vector2 res= new Vector2();

        if (fullscreen)
        {
            int count = FullscreenResolutions.Count;
            // Out-of-range indices are clamped, e.g. index 9 with 7 entries becomes 6, and the
            // stored index for that mode is updated.
            index = Mathf.Clamp(index, 0, count - 1);
            currFullscreenRes = index;
            res = FullscreenResolutions[currFullscreenRes];
        }
        else
        {
            index = Mathf.Clamp(index, 0, WindowedResolutions.Count - 1);
            currWindowedRes = index;
            res = WindowedResolutions[currWindowedRes];
        }

        // Read before Screen.SetResolution, because Screen.fullScreen can change once the call
        // takes effect.
        bool fullscreenToWindow = Screen.fullScreen && fullscreen == false;

        Screen.SetResolution((int) res.x, (int) res.y, fullscreen);

        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            // On macOS, any running coroutine on this component is stopped first, including an
            // earlier resize watcher.
            StopAllCoroutines();
            if (fullscreenToWindow)
            {
                // Only when leaving fullscreen is the size applied a second time, once the window
                // has actually resized.
                StartCoroutine(SetResolutionAfterResize(res));
            }
        }
    }

    /// <summary>
    /// Waits two frames, records the screen size, then polls each frame for up to 5 seconds of game
    /// time. When the size changes it reapplies r once and stops; if nothing changes it does
    /// nothing.
    /// </summary>
    IEnumerator SetResolutionAfterResize(Vector2 r)
    {
        int maxTime = 5;
        float time = Time.time;
        yield return null;
        yield return null;
        int lastW = Screen.width;
        int lastH = Screen.height;

        while(Time.time - time < maxTime)
        {
            if(lastW != Screen.width || lastH != Screen.height)
            {
                Screen.SetResolution( (int)r.x, (int)r.y, Screen.fullScreen);
                yield break;
            }
            yield return null;
        }
    }

    public void ToggleFullscreen()
    {
        if (Application.platform == RuntimePlatform.Switch)
        {
            enabled = false;
            Debug.Log("-=we're disabling resolution manager on switch");
            return;
        }
        // Going from fullscreen to windowed restores the windowed index, and going the other way
        // restores the fullscreen one.
        int index = (Screen.fullScreen) ? currWindowedRes : currFullscreenRes;

        SetResolution(index, !Screen.fullScreen);
    }

    internal List<Vector2> GetResolutionsList()
    {
        if(Screen.fullScreen)
        {
            // Returns the field's list itself for the current mode.
            return FullscreenResolutions;
        }
        return WindowedResolutions;
    }

    public void EnableBlackCoverObjects(bool b)
    {
        BlackCover.SetActive(b);
    }
}
