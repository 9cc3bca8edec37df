// Stands in for Post Processing v2's PostProcessRenderContext: what a renderer is given (height, sheets, command buffer, targets).
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessRenderContext
    {
        public int height { get; set; }
        public PropertySheetFactory propertySheets { get; set; } = new PropertySheetFactory();
        public CommandBuffer command { get; set; } = new CommandBuffer();
        public RenderTargetIdentifier source { get; set; }
        public RenderTargetIdentifier destination { get; set; }
    }
}
