/*
 * Activates enableIt and deactivates disableIt when a save key is unlocked, and does the reverse
 * otherwise.
 */
using UnityEngine;
using UnityEngine.Events;
using zl;

public class SwapByPlayerData : EnableByPlayerData
{
    public string unlockKey = "";
    public GameObject[] enableIt;
    public GameObject[] disableIt;
    public bool cheatable = true;
    protected override string Key => unlockKey;

	void Awake () {
		// With no key set, the object's own name is used as the key.
		if(unlockKey == "")
        {
            unlockKey = this.name;
        }
	}
	
    public override void UpdateCheck()
    {
        // With cheats on, a cheatable switch always shows as unlocked. Otherwise any non-empty
        // saved string under the key counts as unlocked.
        if (cheatable && MainCore.AllCheat())
        {
            bool shouldGet = true;
            foreach (var item in enableIt)
            {
                item.SetActive(shouldGet);
            }
            foreach (var item in disableIt)
            {
                item.SetActive(!shouldGet);
            }
            return;
        }

        bool unlocked = CurrentSaveData.GetString(unlockKey, "") != "" ;
        foreach (var item in enableIt)
        {
            item.SetActive(unlocked);
        }
        foreach (var item in disableIt)
        {
            item.SetActive(!unlocked);
        }
    }
}
