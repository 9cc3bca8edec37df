// Stands in for Post Processing v2's PostProcessVolume: a scene volume of effect settings; blends nothing.
namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : MonoBehaviour
    {
    }
}
