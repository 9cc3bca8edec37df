// Stands in for PuppetMaster's RootMotion.Dynamics namespace, which src/ imports but takes no type from.
namespace RootMotion.Dynamics
{
    internal static class NamespaceMarker
    {
    }
}
