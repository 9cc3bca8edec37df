/*
 * Shows or hides the first child depending on whether the save data holds a non-empty string under
 * Key, which defaults to the object's name. Each instance rechecks after its own enable and after
 * any FlagUpdate call, but only once MainCore.instance exists.
 */
using UnityEngine;

public class EnableByPlayerData : MonoBehaviour
{
    public GameObject target;
    private bool updateMee;
    public bool unlockedAtStartup;
    /// <summary>
    /// A shared change counter. Each instance compares it to its own lastUpdate, so one FlagUpdate
    /// call makes every instance recheck on its next Update.
    /// </summary>
    private static int currentUpdate;
    int lastUpdate;
    protected virtual string Key => name;
    private void OnEnable()
    {
        updateMee = true;

        if (unlockedAtStartup)
        {
            CurrentSaveData.AddString(Key, "true");
        }
    }

    public static void FlagUpdate()
    {
        currentUpdate++;
    }

    void Update()
    {
        if(lastUpdate != currentUpdate)
        {
            lastUpdate = currentUpdate;
            updateMee = true;
        }

        if (updateMee && MainCore.instance)
        {
            UpdateCheck();
            updateMee = false;
        }
    }

    public virtual void UpdateCheck()
    {
        // When AllCheat is true, the child keeps whatever state it already has.
        if (MainCore.AllCheat())
            return;
        bool unlocked = CurrentSaveData.GetString(Key, "") != "";
        transform.GetChild(0).gameObject.SetActive(unlocked);
    }
}
