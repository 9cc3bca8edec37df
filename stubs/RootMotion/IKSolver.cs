// Stands in for Final IK's RootMotion.FinalIK.IKSolver: the base of the solvers; Update solves nothing and then raises OnPostUpdate.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public abstract class IKSolver
    {
        public delegate void UpdateDelegate();

        public Vector3 IKPosition;
        public UpdateDelegate OnPostUpdate;

        public void Update()
        {
            OnUpdate();
            if (OnPostUpdate != null)
                OnPostUpdate();
        }

        protected virtual void OnUpdate()
        {
        }
    }
}
