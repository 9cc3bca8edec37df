// Stands in for Final IK's RootMotion.FinalIK.AimIK: the component holding the aim solver.
namespace RootMotion.FinalIK
{
    public class AimIK : SolverManager
    {
        public IKSolverAim solver = new IKSolverAim();

        protected override void UpdateSolver()
        {
            solver.Update();
        }
    }
}
