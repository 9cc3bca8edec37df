// Stands in for Final IK's RootMotion.FinalIK.IKSolverAim: the aimed transform, its axis and the target; Update takes IKPosition from the target, no solving.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class IKSolverAim : IKSolver
    {
        public Transform transform;
        public Transform target;
        public Vector3 axis = Vector3.forward;

        protected override void OnUpdate()
        {
            if (target != null)
                IKPosition = target.position;
        }
    }
}
