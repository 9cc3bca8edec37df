// Stands in for Final IK's RootMotion.FinalIK.IKSolverFullBodyBiped: holds the hand and foot effectors; no solving.
namespace RootMotion.FinalIK
{
    public class IKSolverFullBodyBiped : IKSolver
    {
        public IKEffector leftHandEffector = new IKEffector();
        public IKEffector rightHandEffector = new IKEffector();
        public IKEffector leftFootEffector = new IKEffector();
    }
}
