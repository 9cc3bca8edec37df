/*
 * Deactivates its own object once the linked Actor's health falls to zero or below.
 */
using UnityEngine;
using UnityEngine.AI;

public class ReactIfDead : MonoBehaviour
{
    public Actor actorLink;

    void Start()
    {

    }

    void Update()
    {
        if (actorLink.health <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
