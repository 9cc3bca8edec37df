/*
 * Once a second, checks whether this actor is alive and within 32 units of the main player. The
 * first time both hold, it hands the actor to the enemy health HUD, starts boss music number
 * bossMusicIndex, and disables itself, so this happens only once.
 */
using UnityEngine;

public class BossBarCaller : MonoBehaviour
{
    Actor actor;
    float checkTimer;

    public int bossMusicIndex;

    void Start()
    {
        actor = GetComponent<Actor>();
    }

    void Update()
    {
        checkTimer -= Time.deltaTime;

        if (checkTimer < 0)
        {
            checkTimer = 1;

            if (actor.health > 0 && Vector3.Distance(actor.transform.position, MainPlayer.instance.transform.position) < 32)
            {
                EnemyHealthHud.instance.GetThisBoss(actor);
                MusicPlayerIngame.PlayBossMusic(bossMusicIndex);
                enabled = false;
            }
        }
    }
}
