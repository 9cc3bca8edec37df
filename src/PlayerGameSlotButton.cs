/*
 * Fills one save-slot button. GetData shows the file name, money, chapter and difficulty icon, and
 * SetAsBlankFile shows a new-game label with the other texts cleared and the icon hidden.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerGameSlotButton : MonoBehaviour
{
    public TextMeshProUGUI title;
    public TextMeshProUGUI textMoney;
    public TextMeshProUGUI textChapter;
    public Image difficultyIcon;

    /// <summary>
    /// For example, v1 = 1500 and v2 = 3 show "$ 1500" and "CHAPTER 3".
    /// </summary>
    internal void GetData(string filename, int v1, int v2, Sprite difficulty)
    {
        title.text = filename;
        textMoney.text = "$ " + v1;
        textChapter.text = "CHAPTER " + v2;
        difficultyIcon.enabled = true;
        difficultyIcon.sprite = difficulty;
    }

    internal void SetAsBlankFile()
    {
        title.text = "NEW GAME";
        textMoney.text = "";
        textChapter.text = "";
        difficultyIcon.enabled = false;
    }
}
