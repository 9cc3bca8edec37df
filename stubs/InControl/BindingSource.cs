// Stand-in for InControl's BindingSource (and BindingSourceType): one input that an action is bound to; equal when it names the same input.
using System;

namespace InControl
{
    public enum BindingSourceType
    {
        None,
        DeviceBindingSource,
        KeyBindingSource,
        MouseBindingSource
    }

    public abstract class BindingSource : IEquatable<BindingSource>
    {
        public abstract string Name { get; }
        public abstract InputDeviceClass DeviceClass { get; }
        public virtual InputDeviceStyle DeviceStyle { get { return InputDeviceStyle.Unknown; } }
        public abstract BindingSourceType BindingSourceType { get; }

        /// <summary>This frame's value, 0..1.</summary>
        internal abstract float GetValue();

        /// <summary>Whether the input was held in the previous frame, judged from this frame's Input.</summary>
        internal abstract bool WasHeldLastFrame();

        /// <summary>The binding as one token of the saved text: "Key:Name", "Mouse:Name" or "Device:Name".</summary>
        internal abstract string ToToken();

        /// <summary>The binding a token names, or null for a token that names none.</summary>
        internal static BindingSource FromToken(string token)
        {
            int colon = token.IndexOf(':');
            if (colon < 0) return null;
            string kind = token.Substring(0, colon);
            string value = token.Substring(colon + 1);
            if (kind == "Key")
            {
                Key key;
                if (Enum.TryParse(value, false, out key) && Enum.IsDefined(typeof(Key), key) && key != Key.None) return new KeyBindingSource(key);
            }
            else if (kind == "Mouse")
            {
                Mouse button;
                if (Enum.TryParse(value, false, out button) && Enum.IsDefined(typeof(Mouse), button) && button != Mouse.None) return new MouseBindingSource(button);
            }
            else if (kind == "Device")
            {
                InputControlType control;
                if (Enum.TryParse(value, false, out control) && Enum.IsDefined(typeof(InputControlType), control) && control != InputControlType.None) return new DeviceBindingSource(control);
            }
            return null;
        }

        public abstract bool Equals(BindingSource other);

        public override bool Equals(object obj)
        {
            return Equals(obj as BindingSource);
        }

        public override int GetHashCode()
        {
            return ToToken().GetHashCode();
        }

        public static bool operator ==(BindingSource a, BindingSource b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
            return a.Equals(b);
        }

        public static bool operator !=(BindingSource a, BindingSource b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
