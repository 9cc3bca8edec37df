/*
 * Watches the final boss and runs the ending once the boss is gone or dead.
 */
using UnityEngine;

public class EndBattleScript_A : MonoBehaviour
{
    public Animator afterBossAnimation;

    public Actor finalBossActor;

    private bool triggeredEnding;

    public string playerDataKeyToUnlock = "CLEARED_END_A";

    private bool endTriggered = false;

    private void Start()
    {
    }

    private void Update()
    {
        // A boss reference that is unassigned or destroyed triggers the ending as well.
        if (!triggeredEnding && (finalBossActor == null || !finalBossActor.IsAlive()))
        {
            TriggerEnding();
        }
    }

    private void TriggerEnding()
    {
        // Guarded so that the save key is written and the animator is enabled only once.
        if (!endTriggered)
        {
            endTriggered = true;
            Debug.Log("END A TRIGGERED!");
            CurrentSaveData.AddString(playerDataKeyToUnlock, "ok");
            triggeredEnding = true;
            // The player stays invincible until FlagPortalBreached is called.
            MainPlayer.SetInvencible(true);
            afterBossAnimation.enabled = true;
        }
    }

    public void FlagPortalBreached()
    {
        MainPlayer.SetInvencible(false);
    }
}
