// Stands in for TextMeshPro's TMPro.TextMeshProUGUI (UI text component).
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
