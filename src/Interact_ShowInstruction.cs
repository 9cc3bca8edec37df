/*
 * After one second, renames its object every frame to a kick prompt naming the current melee
 * interact button.
 */
using UnityEngine;

public class Interact_ShowInstruction : MonoBehaviour
{
    public void PressIt()
    {
    }

    float timerr;
    private void Update()
    {
        timerr += Time.deltaTime;
        if (timerr > 1f)
            name = "PRESS " + PlayerSystem.player.GetMeleeInteractButtonString().ToUpper() + " TO KICK";
    }
}
