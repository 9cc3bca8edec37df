/*
 * Drives one inventory slot's visuals, setting icon, slot number and background color through
 * separate calls.
 */
using UnityEngine;

using UnityEngine.UI;
using TMPro;

public class UI_InventorySlot : MonoBehaviour {
    public Image bg;
    public Image icon;
    public Image iconShadow;
    public TextMeshPro number;
    public TextMeshPro quantity;
    public Image selectMark;
    public RectTransform selfRectTransform;

    internal void SetImage(Sprite s, int quantity = 0)
    {
        icon.enabled = (s != null);
        icon.sprite = s;
        // A quantity of 0 or 1 shows no count, so only stacks such as 3 display a number.
        if (quantity <= 1) {
            this.quantity.text = "";
        } else {
            this.quantity.text = quantity.ToString();
        }
    }

    internal void SetNumber(string v)
    {
        number.text = v;
    }

    internal void SetBgColor(Color selectedColor)
    {
        bg.color = selectedColor;
    }
}
