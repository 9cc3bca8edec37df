/*
 * A component that exposes an InteractableObject reference for a resume button.
 */
using UnityEngine;
using UnityEngine.Profiling;

public class CheckpointSelector : MonoBehaviour
{
    public InteractableObject resumeButton;

    void OnEnable()
    {
    }
}
