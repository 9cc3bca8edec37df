/*
 * Shows load progress by setting the bar image's fill amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadStageScreen : MonoBehaviour
{
    public Image loadbar;

    public void ShowLoading(float value)
    {
        loadbar.fillAmount = value;
    }
}
