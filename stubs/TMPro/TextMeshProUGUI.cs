// Stands in for TextMeshPro's TMPro.TextMeshProUGUI (UI text component): keeps the text set on it.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : MaskableGraphic
    {
        string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value; }
        }
    }
}
