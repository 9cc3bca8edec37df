/*
 * Drives the HUD money counter. The shown number rolls toward the real total: the player's
 * totalMoney during a run, or the STORED_PROFIT save value in hub mode or when there is no player.
 * The counter's children are visible only while the static timeouf is above zero. Any rise in
 * money keeps them shown for 4 seconds. ShowExtraText adds a side message for 3 seconds and
 * depends on instance, which is set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyCounter : MonoBehaviour
{
    public Text moneyText;
    public Text extraText;

    /// <summary>
    /// Starting as true means the first frame with timeouf at 0 counts as a change and hides all
    /// children.
    /// </summary>
    bool lastActive = true;

    public static MoneyCounter instance;

    float currentMoney;
    public static float timeouf;
    float extraTimeout;
    private void Awake()
    {
        instance = this;
        extraText.text = "";
    }

    public void ForceShow()
    {
        timeouf = 0.5f;
    }

    public static void ShowExtraText(string extr)
    {
        instance.extraText.text = extr;
        instance.extraTimeout = 3f;
        timeouf = 4;
        instance.extraText.enabled = true;
    }

    private void Update()
    {
        if (extraTimeout > 0)
        {
            extraTimeout -= Time.deltaTime;
            if (extraTimeout <= 0f)
            {
                instance.extraText.text = "";
            }
        }
        if (timeouf > 0)
        {
            timeouf -= Time.deltaTime;
        }

        bool active = timeouf > 0;
        // Children are toggled only when visibility flips, not every frame.
        if (active != lastActive)
        {
            lastActive = active;

            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(lastActive);
            }
        }

        float money = 0;
        if (MainPlayer.instance && !MainPlayer.IsOnHubMode())
        {
            money = MainPlayer.instance.totalMoney;
        }
        else
        {
            money = CurrentSaveData.GetInt("STORED_PROFIT", 0);
        }

        if (money > currentMoney)
        {
            float diff = money - currentMoney;
            // Steps scale with the gap. A gap above 500 moves by a random 15–200, a gap above 100
            // by a random 5–50, and a smaller gap by 1 per frame. Overshoot is clamped to the
            // target.
            if (diff > 500)
            {
                currentMoney += zl.Utils.Random(15, 200);
            }
            else if (diff > 100)
            {
                currentMoney += zl.Utils.Random(5, 50);
            }
            else
            {
                currentMoney++;
            }
            if (currentMoney > money)
            {
                currentMoney = money;
            }
            timeouf = 4;
        }
        else if (money < currentMoney)
        {
            // Decreases subtract 1 plus a random amount from Random(0, 32) each frame. The floor
            // is clamped at zero, and the counter stays hidden because only rises reset timeouf.
            currentMoney -= 1 + zl.Utils.Random(0, 32);
            if (currentMoney < 0)
            {
                currentMoney = 0;
            }
        }

        moneyText.text = "" + currentMoney;
    }
}
