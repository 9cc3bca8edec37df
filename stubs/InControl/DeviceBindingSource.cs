// Stand-in for InControl's DeviceBindingSource: a binding to a gamepad control of InputManager.ActiveDevice (none attached, so it reads 0).
namespace InControl
{
    public class DeviceBindingSource : BindingSource
    {
        internal InputControlType Control { get; private set; }

        public DeviceBindingSource(InputControlType control)
        {
            Control = control;
        }

        public override string Name { get { return Control.ToString(); } }
        public override InputDeviceClass DeviceClass { get { return InputDeviceClass.Controller; } }
        public override BindingSourceType BindingSourceType { get { return BindingSourceType.DeviceBindingSource; } }

        internal override float GetValue() { return InputManager.ActiveDevice.GetControlValue(Control); }

        // The null device has no history: a control never was held.
        internal override bool WasHeldLastFrame() { return false; }

        internal override string ToToken() { return "Device:" + Control; }

        public override bool Equals(BindingSource other)
        {
            DeviceBindingSource device = other as DeviceBindingSource;
            return !ReferenceEquals(device, null) && device.Control == Control;
        }
    }
}
