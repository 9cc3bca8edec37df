// Stands in for Final IK's RootMotion.FinalIK.RagdollUtility: switches a ragdoll flag on and off; simulates nothing.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class RagdollUtility : MonoBehaviour
    {
        bool isRagdoll;

        public void EnableRagdoll()
        {
            isRagdoll = true;
        }

        public void DisableRagdoll()
        {
            isRagdoll = false;
        }
    }
}
