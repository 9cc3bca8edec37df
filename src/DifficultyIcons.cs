/*
 * Shows the sprite from icons at the given index on one UI image.
 */
using UnityEngine;
using UnityEngine.UI;

public class DifficultyIcons : MonoBehaviour
{
    public Image icon;

    public Sprite[] icons;

    public void SetIcon(int index)
    {
        icon.sprite = icons[index];
    }
}
