/*
 * Draws a crosshair whose hairs spread from the centre with aim imprecision. Awake stores each
 * hair's unit direction from its starting position. Update eases the shown radius toward
 * currentAimRadius and places each hair along its direction. UpdateHairs sets that target, and
 * SetCursorProperties swaps sprites and alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenHudCursor : MonoBehaviour
{
    public RectTransform[] hairs;
    private Vector2[] offsetList;
    RectTransform rectTransform;
    public float currentAimRadius = 12;
    /// <summary>
    /// Holds the eased, displayed radius, while currentAimRadius is the goal.
    /// </summary>
    float shownAimRadius = 12;
    public Sprite crosshairThin;
    public Sprite crosshairFat;

    public void ShowCrosshair(bool showIt)
    {
        foreach (RectTransform r in hairs)
        {
            r.gameObject.SetActive(showIt);
        }
    }

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();

        offsetList = new Vector2[hairs.Length];
        for (int i = 0; i < hairs.Length; i++)
        {
            offsetList[i] = hairs[i].anchoredPosition;
            // A hair placed at the centre normalises to zero and therefore stays at the centre.
            offsetList[i].Normalize();
        }
    }
    
    void Update()
    {
        // Moves about 5 × deltaTime of the remaining distance each frame.
        shownAimRadius = Mathf.Lerp(shownAimRadius, currentAimRadius, Time.deltaTime * 5);

        for (int i = 0; i < hairs.Length; i++)
        {
            hairs[i].anchoredPosition = offsetList[i] * shownAimRadius;
        }
    }

    internal void SetCursorProperties(bool thick, float alpha)
    {
        for (int i = 0; i < hairs.Length; i++)
        {
            Image im = hairs[i].GetComponent<Image>();
            if (thick == true)
            {
                im.sprite = crosshairFat;
            }
            else
            {
                im.sprite = crosshairThin;
            }
            Color c = im.color;
            c.a = alpha;
            im.color = c;
        }
    }

    internal void UpdateHairs(float precisionDefcit)
    {
        // Example: a deficit of 8 gives a target radius of 14.
        currentAimRadius = precisionDefcit * 1.75f;
    }
}
