// Stands in for Camera Filter Pack's CameraFilterPack_Gradients_Ansi camera effect: keeps the fade of the ANSI gradient effect; renders nothing.
using UnityEngine;

public class CameraFilterPack_Gradients_Ansi : MonoBehaviour
{
    public float Fade;
}
