// Stands in for Final IK's RootMotion.FinalIK.FullBodyBipedIK: the component holding the full-body solver.
namespace RootMotion.FinalIK
{
    public class FullBodyBipedIK : SolverManager
    {
        public IKSolverFullBodyBiped solver = new IKSolverFullBodyBiped();

        protected override void UpdateSolver()
        {
            solver.Update();
        }
    }
}
