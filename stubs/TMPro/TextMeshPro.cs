// Stands in for TextMeshPro's TMPro.TextMeshPro (world-space text component): keeps the text set on it.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshPro : MaskableGraphic
    {
        string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value; }
        }
    }
}
