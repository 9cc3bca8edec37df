/*
 * Turns a pickup into a timed grenade. Throwing it pulls the pin when IgniteOnThrow is set, and
 * Update counts down ticksToExplode in seconds. At zero it deals more damage than the pickup has
 * health, which triggers its destroy event. OnDestroyThis then spawns the assigned prefab and
 * removes the grenade.
 */
using UnityEngine;

public class GrenadePickupBehaviour : MonoBehaviour
{
    PickupBase pickup;
    public GameObject g;
    public float ticksToExplode = 3;
    bool pinIsOn = true;

    public bool IgniteOnThrow = true;
    private void Awake()
    {
        pickup = GetComponent<PickupBase>();
        pickup.OnDestroyEvent += OnDestroyThis;
        pickup.OnThrown += OnThrown;
    }

    private void OnThrown()
    {
        if (IgniteOnThrow)
        {
            pinIsOn = false;
        }
    }

    private void Update()
    {
        if (pinIsOn == false)
        {
            ticksToExplode -= Time.deltaTime;
            if (ticksToExplode <= 0)
            {
                // Damage of health + 1 always exceeds the remaining health, which forces the
                // pickup's destroy path and its OnDestroyEvent.
                pickup.ApplyDamage(pickup.health + 1, false);
            }
        }
    }

    private void OnDestroyThis()
    {
        // The spawn is raised 0.2 units. When the prefab has an Explosion, it inherits the last
        // owner and the player-touched flag for damage credit.
        GameObject spawned = Instantiate(g, transform.position + Vector3.up * 0.2f, transform.rotation);
        Explosion explosion = spawned.GetComponent<Explosion>();
        if(explosion)
        {
            explosion.owner = pickup.lastOwner;
            if (pickup.touchedByPlayer)
                explosion.SetAsTouchedByPlayer();
        }
        Destroy(this.gameObject);
    }
}
