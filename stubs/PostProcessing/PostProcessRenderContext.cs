// Stands in for Post Processing v2's PostProcessRenderContext: what a renderer is given (target height, property sheets).
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessRenderContext
    {
        public int height { get; set; }
        public PropertySheetFactory propertySheets { get; set; } = new PropertySheetFactory();
    }
}
