// Stands in for Post Processing v2's PropertySheet and PropertySheetFactory: one sheet per shader whose properties keep the values set.
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PropertySheet
    {
        public MaterialPropertyBlock properties { get; } = new MaterialPropertyBlock();
    }

    public sealed class PropertySheetFactory
    {
        readonly Dictionary<Shader, PropertySheet> sheets = new Dictionary<Shader, PropertySheet>();
        PropertySheet nullShaderSheet;

        // The same sheet each time for the same shader (a missing shader gets a sheet of its own).
        public PropertySheet Get(Shader shader)
        {
            if (ReferenceEquals(shader, null))
                return nullShaderSheet ??= new PropertySheet();
            if (!sheets.TryGetValue(shader, out PropertySheet sheet))
            {
                sheet = new PropertySheet();
                sheets.Add(shader, sheet);
            }
            return sheet;
        }
    }
}
