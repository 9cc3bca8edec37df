// Stands in for Camera Filter Pack's CameraFilterPack_Noise_TV_2 camera effect: keeps the fade of the TV noise effect; renders nothing.
using UnityEngine;

public class CameraFilterPack_Noise_TV_2 : MonoBehaviour
{
    public float Fade;
}
