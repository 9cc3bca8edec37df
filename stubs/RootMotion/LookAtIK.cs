// Stands in for Final IK's RootMotion.FinalIK.LookAtIK: the component holding the look-at solver.
namespace RootMotion.FinalIK
{
    public class LookAtIK : SolverManager
    {
        public IKSolverLookAt solver = new IKSolverLookAt();

        protected override void UpdateSolver()
        {
            solver.Update();
        }
    }
}
