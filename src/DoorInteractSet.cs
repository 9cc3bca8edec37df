/*
 * Animates a door between a closed pose and the first opened pose when PressIt is called. It
 * closes the door automatically four seconds after the press. Update drives a 0-to-1 lerp over
 * both position and rotation. CloseDoor restarts that lerp with the endpoints swapped.
 */
using UnityEngine;

public class DoorInteractSet : MonoBehaviour
{
    public Transform doorRef;

    public Transform doorClosedRef;

    public Transform[] doorOpenedRef;

    public float speed = 2f;

    private float currentLerp = 0f;

    private bool isOpen = false;

    private bool isMoving = false;

    private float openTime = 0f;

    public void PressIt()
    {
        // Presses are ignored while the door is moving or already open.
        if (!isMoving && !isOpen)
        {
            isOpen = true;
            isMoving = true;
            // The countdown starts at the press, so the opening motion counts toward the four
            // seconds.
            openTime = 4f;
            currentLerp = 0f;
        }
    }

    private void Update()
    {
        if (isMoving)
        {
            // Progress grows by speed × 0.5 per second; at the default speed of 2, a full swing
            // takes one second.
            currentLerp += Time.deltaTime * speed * 0.5f;
            if (currentLerp >= 1f || currentLerp <= 0f)
            {
                isMoving = false;
            }
            currentLerp = Mathf.Clamp01(currentLerp);
            Transform a = doorClosedRef;
            Transform b = doorOpenedRef[0];
            // Closing reuses the same rising lerp with the endpoints swapped.
            if (!isOpen)
            {
                a = doorOpenedRef[0];
                b = doorClosedRef;
            }
            doorRef.position = Vector3.Lerp(a.position, b.position, currentLerp);
            doorRef.rotation = Quaternion.Lerp(a.rotation, b.rotation, currentLerp);
        }
        if (openTime > 0f)
        {
            openTime -= Time.deltaTime;
            if (openTime < 0f)
            {
                CloseDoor();
            }
        }
    }

    private void CloseDoor()
    {
        isMoving = true;
        currentLerp = 0f;
        isOpen = false;
        openTime = 0f;
    }
}
