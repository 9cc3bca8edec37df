// Stands in for Post Processing v2's PostProcessEffectRenderer<T>: the base of an effect's renderer, holding its settings; draws nothing.
namespace UnityEngine.Rendering.PostProcessing
{
    public abstract class PostProcessEffectRenderer<T> where T : PostProcessEffectSettings
    {
        public T settings { get; set; }

        public abstract void Render(PostProcessRenderContext context);
    }
}
