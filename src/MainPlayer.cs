/*
 * Keeps one persistent player and exposes static helpers that other systems call for money, the
 * SLiza transformation and control locks. Money lives in two in-memory totals, carried totalMoney
 * and banked depositedMoney, plus a saved STORED_PROFIT integer in CurrentSaveData that
 * GetFundsValue reads and SubtractFromDeposit changes. Most calls forward to ActorPlayerStub,
 * SLizaSystem, ActorCC or Controller_Player on the same object; Awake fetches the stub and SLiza
 * references. Static members dereference instance, so a player must have woken first; only
 * GetMoney and GetMoneyBonusRatio check for it.
 */
using UnityEngine;
using RootMotion.FinalIK;

public class MainPlayer : MonoBehaviour
{
    /// <summary>
    /// Subtracts from carried money with no floor, so the total can go negative.
    /// </summary>
    internal static void TakeMoneyNow(int quantity, string texte)
    {
        instance.totalMoney -= quantity;
    }

    internal Vector2 GetMouseMove()
    {
        return actor.GetMouseMove();
    }

    /// <summary>
    /// Turns a percent bonus into a multiplier: a moneyPercentBonus of 25 gives 1.25. With no
    /// player it returns 1.
    /// </summary>
    internal static float GetMoneyBonusRatio()
    {
        if (!instance)
            return 1;

        return 1+ (instance.actor.moneyPercentBonus * 0.01f);
    }

    private void Start()
    {
        // Only in editor runs, writes storedMoneyOnDebug (2500 by default) to the saved funds key.
        if (Application.isEditor)
        {
            CurrentSaveData.AddInt("STORED_PROFIT", storedMoneyOnDebug);
        }
    }


    internal float GetHealthRatio()
    {
        return Mathf.Clamp01(actor.health / actor.startingHealth);
    }

    /// <summary>
    /// The carried amount is added to the bank whatever its sign, and carried money goes back to
    /// zero. Only a positive amount shows the deposit text.
    /// </summary>
    internal static void DepositMoneyNow()
    {
        instance.depositedMoney += instance.totalMoney;

        if(instance.totalMoney > 0)
        {
            Debug.Log("BING BING BING! PLay a Sound of depositing Money here!");
            MoneyCounter.ShowExtraText("Deposit made: $"+instance.totalMoney.ToString());
        }
        instance.totalMoney = 0;

    }

    internal static void EnableSLizaTrigger(bool v)
    {
        Debug.Log("Set SLiza possible: " + v);
        instance.GetComponent<ActorPlayerStub>().isSlizaModePossible = v;
    }

    internal void TerminateSLIZA()
    {
        GetComponent<ActorPlayerStub>().TerminateSLIZA();
    }

    internal void SetRefreshInventoryHud()
    {
        GetComponent<ActorPlayerStub>().SetRefreshInventoryHud();
    }

    public int storedMoneyOnDebug = 2500;
    public static MainPlayer instance;


    public static void ForceSLiza()
    {

        instance.GetComponent<ActorPlayerStub>().ForceSlizaValues();
        instance.GetComponent<SLizaSystem>().TransformIntoSLiza();
    }

    internal float GetFundsValue()
    {
        return CurrentSaveData.GetInt("STORED_PROFIT",0);
    }

    public float totalMoney;
    private SLizaSystem slizaSystem;
    internal ActorPlayerStub actor;
    public float depositedMoney;
    public bool isBakenekoPresent;

    internal static bool IsSLiza()
    {
        return instance.slizaSystem.IsSliza();
    }

    internal void SetPosition(Vector3 p)
    {
        GetComponent<ActorCC>().SetPosition(p);
    }

    internal void ReturnFromCutscene()
    {
        GetComponent<Controller_Player>().EndTransformationSequence();
    }

    private void Awake()
    {
        actor = GetComponent<ActorPlayerStub>();
        slizaSystem = GetComponent<SLizaSystem>();

        // The first player to wake becomes the singleton. A later duplicate moves that player to
        // its own position and then destroys itself, so a player placed in a new scene marks where
        // the existing one appears.
        if (!instance)
        {
            instance = this;
        }else
        {
            instance.transform.position = this.transform.position;
            Destroy(this.gameObject);
        }
    }

    internal static bool invencible;

    internal static void SetInvencible(bool v)
    {
        invencible = v;
    }

    /// <summary>
    /// Reads the saved funds, takes off the price rounded to the nearest integer (12.6 costs 13)
    /// and writes the result back under the same key.
    /// </summary>
    internal void SubtractFromDeposit(float price)
    {
        int depositedOnStore = CurrentSaveData.GetInt("STORED_PROFIT",0);
        depositedOnStore -= Mathf.RoundToInt(price);
        CurrentSaveData.AddInt("STORED_PROFIT", depositedOnStore);
    }

    internal static void GetMoney(float value)
    {
        if(instance)
        instance.totalMoney += value;

    }

    internal static void RegisterQuake(float strength, Vector3 position)
    {
        // Within 10 units the shake scales inversely with distance: 5 / dist gives 2.5 times strength at
        // 2 units, strength at 5 and about 0.56 strength at 9. Quakes farther away do nothing.
        float dist = (instance.transform.position - position).magnitude;

        if (dist < 10)
        {
            dist = 5 / dist;       
            GameCamera.instance.InitScreenShake(dist*strength);
        }

    }

    internal void TranstitingToWorld(float ratio)
    {
        GameCamera.instance.Transition(ratio);
    }

    /// <summary>
    /// Ten percent of carried money, rounded: 137 gives 14.
    /// </summary>
    internal static int GetDeathChangeMoney()
    {
        return Mathf.RoundToInt(instance.totalMoney * 0.10f);
    }

    internal void LockPlayer(bool v)
    {
        // Disabling the controller component stops its updates, which is how input is locked.
        GetComponent<Controller_Player>().enabled = !v;
    }



    internal static bool IsOnHubMode()
    {
        return !StageMotherSystem.CityMode;
    }
    
    internal static int GetDepositedMoney()
    {
        return Mathf.RoundToInt(instance.depositedMoney);
    }

    internal static void ResetMoney()
    {
        Debug.Log("reseted money");
        instance.depositedMoney = 0;
        instance.totalMoney = 0;
    }

    internal bool IsBakenekoPresent()
    {
        return isBakenekoPresent;
    }

    public void SetBakenekoPresent(bool isCatWithLiza)
    {
        isBakenekoPresent = isCatWithLiza;
    }

    /// <summary>
    /// The parameter hides the field, so this.actor is the player and actor is the dead enemy.
    /// While the transformation is available, each unit of the enemy's moneyToDrop adds 0.001
    /// charge, so 500 adds 0.5.
    /// </summary>
    internal void ResponsibleForEnemyDeath(Actor actor)
    {
        if(this.actor.IsSLizaTransformationAvailable())
        this.actor.AddKillBonusForSlizaCharge(actor.moneyToDrop*0.001f);
    }

    internal void RecoverHealth()
    {
        actor.RecoverHealth();
    }
}
