using UnityEngine;

public class ParticleSystemAnimatorHelper : MonoBehaviour
{
    public ParticleSystem[] particleSystems;

    public void PlayParticleSystem() {
        bool first = true;
        foreach (ParticleSystem ps in particleSystems) {
            if (first) {
                ps.Play();
            }
            else {
                ps.Stop();
            }
        }
    }

    public void StopParticleSystem() {
        bool first = false;
        foreach (ParticleSystem ps in particleSystems) {
            if (first) {
                ps.Play();
            }
            else {
                ps.Stop();
            }
        }
    }
}
