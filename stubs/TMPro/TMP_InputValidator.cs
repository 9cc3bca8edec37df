// Stands in for TextMeshPro's TMPro.TMP_InputValidator: the base of custom input field validators.
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_InputValidator : ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
