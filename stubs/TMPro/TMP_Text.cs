// Stands in for TextMeshPro's TMPro.TMP_Text (the base of its text components): keeps the text set on it.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value; }
        }
    }
}
