// Stand-in for InControl's key table: which UnityEngine.KeyCode(s) each Key reads and its display name.
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    internal static class KeyInfo
    {
        private static readonly Dictionary<Key, KeyCode[]> codes = new Dictionary<Key, KeyCode[]>();
        private static readonly Dictionary<Key, string> names = new Dictionary<Key, string>();

        /// <summary>Keys in the order listening checks them; generic modifiers come last.</summary>
        internal static readonly List<Key> ListenOrder = new List<Key>();

        static KeyInfo()
        {
            Add(Key.LeftShift, "Left Shift", KeyCode.LeftShift);
            Add(Key.LeftAlt, "Left Alt", KeyCode.LeftAlt);
            Add(Key.LeftCommand, "Left Command", KeyCode.LeftCommand);
            Add(Key.LeftControl, "Left Control", KeyCode.LeftControl);
            Add(Key.RightShift, "Right Shift", KeyCode.RightShift);
            Add(Key.RightAlt, "Right Alt", KeyCode.RightAlt);
            Add(Key.RightCommand, "Right Command", KeyCode.RightCommand);
            Add(Key.RightControl, "Right Control", KeyCode.RightControl);

            Add(Key.Escape, "Escape", KeyCode.Escape);
            Add(Key.F1, "F1", KeyCode.F1);
            Add(Key.F2, "F2", KeyCode.F2);
            Add(Key.F3, "F3", KeyCode.F3);
            Add(Key.F4, "F4", KeyCode.F4);
            Add(Key.F5, "F5", KeyCode.F5);
            Add(Key.F6, "F6", KeyCode.F6);
            Add(Key.F7, "F7", KeyCode.F7);
            Add(Key.F8, "F8", KeyCode.F8);
            Add(Key.F9, "F9", KeyCode.F9);
            Add(Key.F10, "F10", KeyCode.F10);
            Add(Key.F11, "F11", KeyCode.F11);
            Add(Key.F12, "F12", KeyCode.F12);

            Add(Key.Key0, "0", KeyCode.Alpha0);
            Add(Key.Key1, "1", KeyCode.Alpha1);
            Add(Key.Key2, "2", KeyCode.Alpha2);
            Add(Key.Key3, "3", KeyCode.Alpha3);
            Add(Key.Key4, "4", KeyCode.Alpha4);
            Add(Key.Key5, "5", KeyCode.Alpha5);
            Add(Key.Key6, "6", KeyCode.Alpha6);
            Add(Key.Key7, "7", KeyCode.Alpha7);
            Add(Key.Key8, "8", KeyCode.Alpha8);
            Add(Key.Key9, "9", KeyCode.Alpha9);

            Add(Key.A, "A", KeyCode.A);
            Add(Key.B, "B", KeyCode.B);
            Add(Key.C, "C", KeyCode.C);
            Add(Key.D, "D", KeyCode.D);
            Add(Key.E, "E", KeyCode.E);
            Add(Key.F, "F", KeyCode.F);
            Add(Key.G, "G", KeyCode.G);
            Add(Key.H, "H", KeyCode.H);
            Add(Key.I, "I", KeyCode.I);
            Add(Key.J, "J", KeyCode.J);
            Add(Key.K, "K", KeyCode.K);
            Add(Key.L, "L", KeyCode.L);
            Add(Key.M, "M", KeyCode.M);
            Add(Key.N, "N", KeyCode.N);
            Add(Key.O, "O", KeyCode.O);
            Add(Key.P, "P", KeyCode.P);
            Add(Key.Q, "Q", KeyCode.Q);
            Add(Key.R, "R", KeyCode.R);
            Add(Key.S, "S", KeyCode.S);
            Add(Key.T, "T", KeyCode.T);
            Add(Key.U, "U", KeyCode.U);
            Add(Key.V, "V", KeyCode.V);
            Add(Key.W, "W", KeyCode.W);
            Add(Key.X, "X", KeyCode.X);
            Add(Key.Y, "Y", KeyCode.Y);
            Add(Key.Z, "Z", KeyCode.Z);

            Add(Key.Backquote, "`", KeyCode.BackQuote);
            Add(Key.Minus, "-", KeyCode.Minus);
            Add(Key.Equals, "=", KeyCode.Equals);
            Add(Key.Backspace, "Backspace", KeyCode.Backspace);
            Add(Key.Tab, "Tab", KeyCode.Tab);
            Add(Key.LeftBracket, "[", KeyCode.LeftBracket);
            Add(Key.RightBracket, "]", KeyCode.RightBracket);
            Add(Key.Backslash, "\\", KeyCode.Backslash);
            Add(Key.Semicolon, ";", KeyCode.Semicolon);
            Add(Key.Quote, "'", KeyCode.Quote);
            Add(Key.Return, "Return", KeyCode.Return);
            Add(Key.Comma, ",", KeyCode.Comma);
            Add(Key.Period, ".", KeyCode.Period);
            Add(Key.Slash, "/", KeyCode.Slash);
            Add(Key.Space, "Space", KeyCode.Space);
            Add(Key.CapsLock, "Caps Lock", KeyCode.CapsLock);
            Add(Key.Insert, "Insert", KeyCode.Insert);
            Add(Key.Delete, "Delete", KeyCode.Delete);
            Add(Key.Home, "Home", KeyCode.Home);
            Add(Key.End, "End", KeyCode.End);
            Add(Key.PageUp, "Page Up", KeyCode.PageUp);
            Add(Key.PageDown, "Page Down", KeyCode.PageDown);
            Add(Key.LeftArrow, "Left Arrow", KeyCode.LeftArrow);
            Add(Key.RightArrow, "Right Arrow", KeyCode.RightArrow);
            Add(Key.UpArrow, "Up Arrow", KeyCode.UpArrow);
            Add(Key.DownArrow, "Down Arrow", KeyCode.DownArrow);

            Add(Key.Pad0, "Pad 0", KeyCode.Keypad0);
            Add(Key.Pad1, "Pad 1", KeyCode.Keypad1);
            Add(Key.Pad2, "Pad 2", KeyCode.Keypad2);
            Add(Key.Pad3, "Pad 3", KeyCode.Keypad3);
            Add(Key.Pad4, "Pad 4", KeyCode.Keypad4);
            Add(Key.Pad5, "Pad 5", KeyCode.Keypad5);
            Add(Key.Pad6, "Pad 6", KeyCode.Keypad6);
            Add(Key.Pad7, "Pad 7", KeyCode.Keypad7);
            Add(Key.Pad8, "Pad 8", KeyCode.Keypad8);
            Add(Key.Pad9, "Pad 9", KeyCode.Keypad9);
            Add(Key.PadDivide, "Pad /", KeyCode.KeypadDivide);
            Add(Key.PadMultiply, "Pad *", KeyCode.KeypadMultiply);
            Add(Key.PadMinus, "Pad -", KeyCode.KeypadMinus);
            Add(Key.PadPlus, "Pad +", KeyCode.KeypadPlus);
            Add(Key.PadEnter, "Pad Enter", KeyCode.KeypadEnter);
            Add(Key.PadPeriod, "Pad .", KeyCode.KeypadPeriod);

            // The generic modifiers are added last, so ListenOrder reaches each one-side modifier
            // before the Shift, Alt, Command or Control entry that reads the same codes;
            // InControl's own key list instead starts with None and then the generic modifiers.
            Add(Key.Shift, "Shift", KeyCode.LeftShift, KeyCode.RightShift);
            Add(Key.Alt, "Alt", KeyCode.LeftAlt, KeyCode.RightAlt);
            Add(Key.Command, "Command", KeyCode.LeftCommand, KeyCode.RightCommand);
            Add(Key.Control, "Control", KeyCode.LeftControl, KeyCode.RightControl);
        }

        private static void Add(Key key, string name, params KeyCode[] keyCodes)
        {
            codes[key] = keyCodes;
            names[key] = name;
            ListenOrder.Add(key);
        }

        internal static KeyCode[] GetCodes(Key key)
        {
            KeyCode[] result;
            return codes.TryGetValue(key, out result) ? result : new KeyCode[0];
        }

        /// <summary>
        /// Each key has one display name on every platform here, whereas InControl's key table also
        /// holds a Mac name for some keys (such as "Option" for Alt) and gives it on macOS.
        /// </summary>
        internal static string GetName(Key key)
        {
            string result;
            return names.TryGetValue(key, out result) ? result : key.ToString();
        }

        /// <summary>The side-independent modifier for a one-side modifier, or the key itself.</summary>
        internal static Key GenericModifier(Key key)
        {
            switch (key)
            {
                case Key.LeftShift: case Key.RightShift: return Key.Shift;
                case Key.LeftAlt: case Key.RightAlt: return Key.Alt;
                case Key.LeftCommand: case Key.RightCommand: return Key.Command;
                case Key.LeftControl: case Key.RightControl: return Key.Control;
                default: return key;
            }
        }

        internal static bool IsGenericModifier(Key key)
        {
            return key == Key.Shift || key == Key.Alt || key == Key.Command || key == Key.Control;
        }

        internal static bool AnyHeld(Key key)
        {
            foreach (KeyCode code in GetCodes(key)) { if (Input.GetKey(code)) return true; }
            return false;
        }

        internal static bool AnyDown(Key key)
        {
            foreach (KeyCode code in GetCodes(key)) { if (Input.GetKeyDown(code)) return true; }
            return false;
        }

        /// <summary>Whether a code of the key was held in the previous frame, judged from this frame's Input.</summary>
        internal static bool AnyHeldLastFrame(Key key)
        {
            foreach (KeyCode code in GetCodes(key))
            {
                if (Input.GetKeyUp(code) || (Input.GetKey(code) && !Input.GetKeyDown(code))) return true;
            }
            return false;
        }
    }
}
