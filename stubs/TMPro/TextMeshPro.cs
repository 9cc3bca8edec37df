// Stands in for TextMeshPro's TMPro.TextMeshPro (world-space text component).
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}
