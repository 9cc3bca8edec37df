/*
 * Hides the teleporter until the boss is gone or dead. It then stores the unlock key as ok when
 * one is set, shows the teleporter and disables itself so this runs once.
 */
using UnityEngine;
using zl;

public class BossTrigger : MonoBehaviour
{
    public GameObject teleporter;
    public Actor boss;
    public string playerDataKeyToUnlock = "";

    void Awake()
    {
        teleporter.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        
        if (boss == null || !boss.IsAlive())
        {
            if (playerDataKeyToUnlock != "")
            {
                CurrentSaveData.AddString(playerDataKeyToUnlock, "ok");
            }
            teleporter.SetActive(true);
            enabled = false;
        }
    }
}
