// Stands in for Post Processing v2's ParameterOverride<T> and FloatParameter: an effect parameter that keeps its value.
namespace UnityEngine.Rendering.PostProcessing
{
    public class ParameterOverride<T>
    {
        public T value;

        public static implicit operator T(ParameterOverride<T> prop)
        {
            return prop.value;
        }
    }

    public sealed class FloatParameter : ParameterOverride<float>
    {
    }
}
