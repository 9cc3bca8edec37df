// Stand-in for InControl's MouseBindingSource: a binding to a mouse button, read through UnityEngine.Input.GetMouseButton.
using UnityEngine;

namespace InControl
{
    public class MouseBindingSource : BindingSource
    {
        internal Mouse Control { get; private set; }

        public MouseBindingSource(Mouse mouseControl)
        {
            Control = mouseControl;
        }

        /// <summary>Unity's mouse button index of a Mouse value (LeftButton 0, RightButton 1, MiddleButton 2 …).</summary>
        internal static int ButtonIndex(Mouse button)
        {
            return (int)button - (int)Mouse.LeftButton;
        }

        public override string Name
        {
            get
            {
                switch (Control)
                {
                    case Mouse.LeftButton: return "Left Mouse Button";
                    case Mouse.RightButton: return "Right Mouse Button";
                    case Mouse.MiddleButton: return "Middle Mouse Button";
                    default: return "Mouse Button " + (ButtonIndex(Control) + 1);
                }
            }
        }

        public override InputDeviceClass DeviceClass { get { return InputDeviceClass.Mouse; } }
        public override BindingSourceType BindingSourceType { get { return BindingSourceType.MouseBindingSource; } }

        internal override float GetValue()
        {
            return Control != Mouse.None && Input.GetMouseButton(ButtonIndex(Control)) ? 1f : 0f;
        }

        internal override bool WasHeldLastFrame()
        {
            if (Control == Mouse.None) return false;
            int index = ButtonIndex(Control);
            return Input.GetMouseButtonUp(index) || (Input.GetMouseButton(index) && !Input.GetMouseButtonDown(index));
        }

        internal override string ToToken() { return "Mouse:" + Control; }

        public override bool Equals(BindingSource other)
        {
            MouseBindingSource mouse = other as MouseBindingSource;
            return !ReferenceEquals(mouse, null) && mouse.Control == Control;
        }
    }
}
