// Stands in for Post Processing v2's PostProcessLayer: the camera component that runs the effects; renders nothing.
namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessLayer : MonoBehaviour
    {
    }
}
