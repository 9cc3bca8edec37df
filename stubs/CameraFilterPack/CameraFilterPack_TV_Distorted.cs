// Stands in for Camera Filter Pack's CameraFilterPack_TV_Distorted camera effect: keeps the distortion of the TV screen effect; renders nothing.
using UnityEngine;

public class CameraFilterPack_TV_Distorted : MonoBehaviour
{
    public float Distortion;
}
