// Stand-in for InControl's InputControlType enum: the gamepad controls that the game binds.
namespace InControl
{
    public enum InputControlType
    {
        None,
        LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight, LeftStickButton,
        RightStickUp, RightStickDown, RightStickLeft, RightStickRight, RightStickButton,
        DPadLeft,
        LeftTrigger, RightTrigger,
        LeftBumper, RightBumper,
        Action1, Action2, Action3, Action4,
        Back, Select, System, Menu, Share, View, Home, Power, Capture, Command, Minus
    }
}
