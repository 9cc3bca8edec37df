// Stands in for Post Processing v2's RuntimeUtilities: the fullscreen blit, recorded on the command buffer; draws nothing.
namespace UnityEngine.Rendering.PostProcessing
{
    public static class RuntimeUtilities
    {
        public static void BlitFullscreenTriangle(this CommandBuffer cmd, RenderTargetIdentifier source, RenderTargetIdentifier destination, PropertySheet propertySheet, int pass)
        {
            cmd.blits.Add((source, destination, propertySheet, pass));
        }
    }
}
