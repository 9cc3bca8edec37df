/*
 * Exposes two public methods that play or stop every particle system in particleSystems, in array
 * order.
 */
using UnityEngine;

public class ParticleSystemAnimatorHelper : MonoBehaviour
{
    public ParticleSystem[] particleSystems;

    public void PlayParticleSystem() {
        // play is fixed to true here, so each system is played.
        bool play = true;
        foreach (ParticleSystem ps in particleSystems) {
            if (play) {
                ps.Play();
            }
            else {
                ps.Stop();
            }
        }
    }

    public void StopParticleSystem() {
        // play is fixed to false here, so each system is stopped.
        bool play = false;
        foreach (ParticleSystem ps in particleSystems) {
            if (play) {
                ps.Play();
            }
            else {
                ps.Stop();
            }
        }
    }
}
