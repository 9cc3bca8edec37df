// Stands in for Post Processing v2's PostProcessEffectSettings: the base of an effect's settings asset.
namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessEffectSettings : ScriptableObject
    {
    }
}
