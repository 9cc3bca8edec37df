// Stands in for Final IK's RootMotion.FinalIK.SolverManager: the component base of the IK and poser components.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public abstract class SolverManager : MonoBehaviour
    {
        // Turns the component off so that its solver is only updated by the caller.
        public void Disable()
        {
            enabled = false;
        }

        // Updates the solver once, at the caller's time.
        public void UpdateSolverExternal()
        {
            UpdateSolver();
        }

        protected virtual void UpdateSolver()
        {
        }
    }
}
