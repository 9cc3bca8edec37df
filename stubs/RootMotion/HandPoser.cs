// Stands in for Final IK's RootMotion.FinalIK.HandPoser: a hand pose component; poses nothing.
namespace RootMotion.FinalIK
{
    public class HandPoser : SolverManager
    {
    }
}
