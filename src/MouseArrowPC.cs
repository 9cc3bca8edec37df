using UnityEngine;

public class MouseArrowPC : MonoBehaviour
{
    public Camera camera;
    public float moveSpeed = 5.0f;
    void Update()
    {
        Vector2 mps = Input.mousePosition;
        mps = camera.ScreenToWorldPoint(mps);
        transform.position = mps;
    }
}
