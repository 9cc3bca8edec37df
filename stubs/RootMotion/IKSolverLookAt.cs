// Stands in for Final IK's RootMotion.FinalIK.IKSolverLookAt: the look target; Update takes IKPosition from the target, no solving.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class IKSolverLookAt : IKSolver
    {
        public Transform target;

        protected override void OnUpdate()
        {
            if (target != null)
                IKPosition = target.position;
        }
    }
}
