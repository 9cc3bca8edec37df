// Stands in for Post Processing v2's PostProcessEvent: where in the frame a custom effect is injected.
namespace UnityEngine.Rendering.PostProcessing
{
    public enum PostProcessEvent
    {
        BeforeTransparent = 0,
        BeforeStack = 1,
        AfterStack = 2,
    }
}
