// Stands in for Final IK's RootMotion.FinalIK.GenericPoser: keeps the pose root and weight; poses nothing.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class GenericPoser : SolverManager
    {
        public Transform poseRoot;
        public float weight = 1f;
    }
}
