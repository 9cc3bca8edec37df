// Stand-in for InControl's InputDevice (with InputDeviceClass and InputDeviceStyle): no gamepad is attached, so every control reads 0.
namespace InControl
{
    public enum InputDeviceClass
    {
        Unknown,
        Keyboard,
        Mouse,
        Controller,
        Remote
    }

    public enum InputDeviceStyle
    {
        Unknown
    }

    public class InputDevice
    {
        /// <summary>The device that stands for "no device attached".</summary>
        internal static readonly InputDevice Null = new InputDevice();

        private InputDevice()
        {
        }

        public InputDeviceClass DeviceClass { get { return InputDeviceClass.Unknown; } }

        // Button presses of the device; with no controls attached nothing is ever pressed.
        public bool MenuWasPressed { get { return false; } }
        public bool CommandWasPressed { get { return false; } }

        /// <summary>The control's value, 0..1; a device without controls reads 0 for all.</summary>
        internal float GetControlValue(InputControlType control)
        {
            return 0f;
        }
    }
}
