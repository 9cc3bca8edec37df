// Stand-in for InControl's InputManager: only ActiveDevice, which is the null device since no gamepad is attached.
namespace InControl
{
    public static class InputManager
    {
        public static InputDevice ActiveDevice { get { return InputDevice.Null; } }
    }
}
