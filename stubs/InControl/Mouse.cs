// Stand-in for InControl's Mouse enum: mouse buttons, read as UnityEngine mouse button indices.
namespace InControl
{
    public enum Mouse
    {
        None,
        LeftButton,
        RightButton,
        MiddleButton,
        Button4,
        Button5,
        Button6,
        Button7
    }
}
