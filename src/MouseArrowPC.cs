/*
 * Each frame, moves this object to the world point under the mouse cursor. Assigning the Vector2
 * result sets z to 0.
 */
using UnityEngine;

public class MouseArrowPC : MonoBehaviour
{
    public Camera camera;
    public float moveSpeed = 5.0f;
    void Update()
    {
        Vector2 mousePos = Input.mousePosition;
        mousePos = camera.ScreenToWorldPoint(mousePos);
        transform.position = mousePos;
    }
}
