/*
 * Accepts only the ASCII digits 0 to 9. Each digit is appended to the end of the text whatever the
 * caret position, and the caret moves on by one. Any other character returns (char)0 and leaves
 * the text unchanged.
 */
using UnityEngine;
using System;
using TMPro;

namespace TMPro
{
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        #region inherited
        // Custom text input validation function for numbers
        public override char Validate(ref string text, ref int pos, char ch)
        {
            if (ch >= '0' && ch <= '9')
            {
                text += ch;
                pos += 1;
                return ch;
            }
            else
            {
                return (char)0;
            }
        }
        #endregion
    }
}
