// Stand-in for InControl's KeyBindingSource: a binding to a keyboard key, read through UnityEngine.Input.GetKey.
namespace InControl
{
    /// <summary>
    /// Holds one Key and never a combination, unlike InControl's KeyBindingSource, which holds a
    /// KeyCombo of several keys.
    /// </summary>
    public class KeyBindingSource : BindingSource
    {
        internal Key Control { get; private set; }

        public KeyBindingSource(Key key)
        {
            Control = key;
        }

        public override string Name { get { return KeyInfo.GetName(Control); } }
        public override InputDeviceClass DeviceClass { get { return InputDeviceClass.Keyboard; } }
        public override BindingSourceType BindingSourceType { get { return BindingSourceType.KeyBindingSource; } }

        internal override float GetValue() { return KeyInfo.AnyHeld(Control) ? 1f : 0f; }
        internal override bool WasHeldLastFrame() { return KeyInfo.AnyHeldLastFrame(Control); }
        internal override string ToToken() { return "Key:" + Control; }

        public override bool Equals(BindingSource other)
        {
            KeyBindingSource key = other as KeyBindingSource;
            return !ReferenceEquals(key, null) && key.Control == Control;
        }
    }
}
