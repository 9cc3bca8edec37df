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
    /// For example, money = 1500 and chapter = 3 show "$ 1500" and "CHAPTER 3".
    /// </summary>
    internal void GetData(string filename, int money, int chapter, Sprite difficulty)
    {
        title.text = filename;
        textMoney.text = "$ " + money;
        textChapter.text = "CHAPTER " + chapter;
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
