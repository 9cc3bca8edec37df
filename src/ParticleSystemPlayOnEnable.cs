/*
 * Plays the ParticleSystem on the same GameObject each time the component is enabled.
 */
using UnityEngine;

public class ParticleSystemPlayOnEnable : MonoBehaviour
{
    void OnEnable()
    {
        GetComponent<ParticleSystem>().Play();
    }
}
