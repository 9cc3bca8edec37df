// Stands in for Camera Filter Pack's CameraFilterPack_TV_LED camera effect: keeps the LED size of the TV screen effect; renders nothing.
using UnityEngine;

public class CameraFilterPack_TV_LED : MonoBehaviour
{
    public int Size;
}
