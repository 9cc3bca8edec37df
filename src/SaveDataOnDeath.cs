/*
 * Counts player kills of this actor under savedatakey. The default key is the one Piramid_Chapter3
 * reads to pick its ambush stage.
 */
using UnityEngine;

public class SaveDataOnDeath : MonoBehaviour
{
    public string savedatakey = "C3AK";

    void Start()
    {
        GetComponent<Actor>().KilledByPlayer += SaveDataOnDeath_KilledByPlayer;
    }

    private void SaveDataOnDeath_KilledByPlayer()
    {
        int cur =    CurrentSaveData.GetInt(savedatakey,0);
        cur++;
        CurrentSaveData.AddInt(savedatakey,cur);
    }
}
