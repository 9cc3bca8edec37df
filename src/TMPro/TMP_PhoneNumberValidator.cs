/*
 * Builds a masked phone number as the user types digits. Each accepted digit is appended together
 * with any bracket, space or dash the mask needs at that length, and the caret is moved past them.
 * Non-digits return (char)0 and leave the text untouched.
 */
using UnityEngine;
using System;

namespace TMPro
{
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        #region inherited methods
        // Custom text input validation function for phone numbers
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");
            if (ch >= '0' && ch <= '9')
            {
                int initialTextLenght = text.Length;
                // Only the iteration whose index equals the starting length appends text, but
                // every iteration sets pos, so the last one decides it. For example, starting from
                // "(12", the i = 3 case gives "(123) " with pos 6.
                for (int i = 0; i < initialTextLenght + 1; i++)
                {
                    //(##) #####-#### 
                    switch (i)
                    {
                        // An empty field gets the opening bracket before the first digit: '1'
                        // gives "(1" and pos 2.
                        case 0:
                            if (i == initialTextLenght)
                                text += "(" + ch;
                            pos = 2;
                            break;
                        case 1:
                            if (i == initialTextLenght)
                                text += "" + ch;

                            pos = 2;
                            break;
                        case 2:
                            if (i == initialTextLenght)
                                text += "" + ch;

                            pos = 3;
                            break;
                        case 3:
                            if (i == initialTextLenght)
                                text += ch + ") ";

                            pos = 6;
                            break;
                        // Reached only when the text is four characters long, such as "(123" after
                        // the ") " suffix is deleted; the closing bracket and space are then added
                        // before the digit.
                        case 4:
                            if (i == initialTextLenght)
                                text += ") " + ch;
                            pos = 7;
                            break;
                        case 5:
                            if (i == initialTextLenght)
                                text += " " + ch;
                            pos = 7;
                            break;
                        case 6:
                            if (i == initialTextLenght)
                                text += "" + ch;
                            pos = 7;
                            break;
                        case 7:
                            if (i == initialTextLenght)
                                text += "" + ch;
                            pos = 8;
                            break;
                        // At length 8 the digit is followed by a dash, e.g. "(123) 45" plus '6'
                        // becomes "(123) 456-" with pos 10.
                        case 8:
                            if (i == initialTextLenght)
                                text += ch + "-";
                            pos = 10;
                            break;
                        case 9:
                            if (i == initialTextLenght)
                                text += "-" + ch;
                            pos = 11;
                            break;
                        case 10:
                            if (i == initialTextLenght)
                                text += "" + ch;
                            pos = 11;
                            break;
                        case 11:
                            if (i == initialTextLenght)
                                text += "" + ch;
                            pos = 12;
                            break;
                        case 12:
                            if (i == initialTextLenght)
                                text += "" + ch;
                            pos = 13;
                            break;
                        // With 14 or more characters no case matches the later indices, so nothing
                        // is appended, yet ch is still returned and pos ends at 14.
                        case 13:
                            if (i == initialTextLenght)
                                text += "" + ch;
                            pos = 14;

                            break;

                    }
                }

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
