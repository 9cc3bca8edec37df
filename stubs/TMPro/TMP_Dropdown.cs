// Stands in for TextMeshPro's TMPro.TMP_Dropdown: a selectable that keeps its selected index.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        int m_Value;

        public int value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }
    }
}
