/*
 * Shows the current stage score text, refreshing it every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD_WalkScore : MonoBehaviour
{
    Text text;

    void Awake()
    {
        text = GetComponent<Text>();
        text.text = "";
    }
    void Update()
    {
        text.text = StageMotherSystem.GetScoreText();
    }
}
