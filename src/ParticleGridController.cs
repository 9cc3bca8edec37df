/*
 * Declares the Unity Start and Update hooks with empty bodies, so the component has no behavior of
 * its own.
 */
using UnityEngine;

public class ParticleGridController : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
