/*
 * Runs the end-of-run money tally. CallVictoryScreen or CallDeathScreen sets the texts, fixes the
 * final totals, zeroes the counters and triggers the animator, and Update then counts up in
 * stages. Stage 0 tallies change money, stage 1 deposited money and stage 2 their sum as profit.
 * Stages 0 and 1 advance once their counter has held its target for timeAfterCalcComplete seconds.
 * The per-frame step grows with increaseRatio, so long tallies speed up.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DeathScreen : MonoBehaviour
{
    public TextMeshProUGUI title;
    public Text description;
    public TextMeshProUGUI subTitle;
    public Animator animator;
    private void Start()
    {
    }

    float interval;

    float holdTimer;
    /// <summary>
    /// Displayed running values. They climb toward finalChange, finalDeposited and the sum of the
    /// two.
    /// </summary>
    int changeMoneyCurrent;
    int depositedCurrent;
    int profitCurrent;
    int finalDeposited;
    /// <summary>
    /// Multiplier on each frame's step. It grows by deltaTime every frame and resets to 1 at each
    /// stage change.
    /// </summary>
    float increaseRatio = 1;
    public TextMeshProUGUI moneyDescription;
    public TextMeshProUGUI moneyEnd;
    public float timeAfterCalcComplete = 0.5f;
    int finalChange;
    /// <summary>
    /// Tally stage: 0 is change money, 1 is deposited money, 2 is profit.
    /// </summary>
    int stage;
    void Update()
    {
        interval += Time.deltaTime;
        string l = "";
        if(stage==0)
        {
            // The step is (10 plus the Random result) times increaseRatio, rounded up. For
            // example, a Random result of 20 with increaseRatio 1.5 gives CeilToInt(45) = 45.
            changeMoneyCurrent += Mathf.CeilToInt((10 + zl.Utils.Random(0, 50))*increaseRatio);
            increaseRatio += Time.deltaTime;
            // Once the target is reached, the counter is clamped to it and holdTimer accumulates.
            // This keeps the exact total on screen for timeAfterCalcComplete seconds before the
            // next stage starts.
            if (changeMoneyCurrent >= finalChange)
            {
                holdTimer += Time.deltaTime;
                changeMoneyCurrent = finalChange;
                if (holdTimer > timeAfterCalcComplete)
                {
                    stage = 1;
                    holdTimer = 0;
                    increaseRatio = 1;
                }
            }
            l += "CHANGE MONEY: " + changeMoneyCurrent.ToString();
        }
        else if(stage==1)
        {
            l += "CHANGE MONEY: " + (finalChange).ToString();
            depositedCurrent += Mathf.CeilToInt((10 + zl.Utils.Random(0, 50))*increaseRatio);
            increaseRatio += Time.deltaTime;
            if (depositedCurrent >= finalDeposited)
            {
                holdTimer += Time.deltaTime;
                depositedCurrent = finalDeposited;
                if (holdTimer > timeAfterCalcComplete)
                {
                    stage = 2;
                    holdTimer = 0;
                    increaseRatio = 1;
                }
            }
            l += "\nDEPOSITED ON MAILBOXES: " + (depositedCurrent).ToString();
        }
        else if(stage==2)
        {
            l += "CHANGE MONEY: " + (finalChange).ToString();
            l += "\nDEPOSITED ON MAILBOXES: " + finalDeposited.ToString();
            profitCurrent += Mathf.CeilToInt((10 + zl.Utils.Random(0, 50)) * increaseRatio);
            increaseRatio += Time.deltaTime;
            // The profit target is finalDeposited plus finalChange. No stage follows this one, so
            // the label stays on the total.
            if (profitCurrent >= finalDeposited+finalChange)
            {
                holdTimer += Time.deltaTime;
                profitCurrent = finalDeposited+finalChange;
                if(holdTimer>timeAfterCalcComplete)
                {
                    holdTimer = 0;
                }
            }
            // Profit is written to moneyEnd, while the two earlier lines stay in moneyDescription.
            moneyEnd.text = "PROFIT: " + profitCurrent.ToString();
        }


        moneyDescription.text = l;
    }

    public void CallVictoryScreen(string title, string subText, string description)
    {
        // The live money total is read, rounded to a whole number, before the ResetMoney call at
        // the end of this method.
        finalChange = Mathf.RoundToInt(MainPlayer.instance.totalMoney);
        holdTimer = 0;

        finalDeposited = MainPlayer.GetDepositedMoney();
        increaseRatio = 1;
        changeMoneyCurrent = 0;
        depositedCurrent = 0;
        profitCurrent = 0;
        subText = subText.ToUpper();
        title = title.ToUpper();
        animator.SetTrigger("setPlay");
        this.title.text = title;
        subTitle.text = subText;
        this.description.text = description;
        moneyDescription.text = "";
        moneyEnd.text = "";
        interval = 0;
        stage = 0;
        // Called last, after both final totals have been read from MainPlayer.
        MainPlayer.ResetMoney();
    }

    /// <summary>
    /// When overrideMoneyValues is false, the totals left from the previous call are tallied again.
    /// </summary>
    public void CallDeathScreen(string title, string subText, string description, bool overrideMoneyValues)
    {
        if (overrideMoneyValues)
        {
            finalChange = MainPlayer.GetDeathChangeMoney();
            finalDeposited = MainPlayer.GetDepositedMoney();
        }
        holdTimer = 0;
        increaseRatio = 1;
        changeMoneyCurrent = 0;
        depositedCurrent = 0;
        profitCurrent = 0;
        subText = subText.ToUpper();
        title = title.ToUpper();
        animator.SetTrigger("setPlay");
        this.title.text = title;
        subTitle.text = subText;
        this.description.text = description;
        moneyDescription.text = "";
        moneyEnd.text = "";
        interval = 0;
        stage = 0;
    }
    public void CloseDeathScreen()
    {
        animator.SetTrigger("setOff");
    }
}
