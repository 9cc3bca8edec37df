/*
 * Debug camera driven by keys each frame. Arrow keys turn it, WASD and Q/E move it along its own
 * axes, and holding left Shift switches to the faster speed.
 */
using UnityEngine;

public class FreeCamera : MonoBehaviour
{
    public float moveSpeed = 5f;
    public float moveSpeedUp = 20f;
    public float turnSpeed = 75f;

    // Utility function to return -1, 0 or +1, depending on which keys are pressed.
    float GetAxis(KeyCode pos, KeyCode neg) {
        // Holding both keys at once cancels out to 0.
        float result = 0;
        if (Input.GetKey(pos)) result++;
        if (Input.GetKey(neg)) result--;
        return result;
    }

    // Make sure an angle is in the range -180..+180
    float ClampAngle(float angle, float min, float max)
    {
        // eulerAngles gives values from 0 to 360, so 350 becomes (530 % 360) - 180 = -10 before
        // clamping. Pitch is held within ±89 so the camera never points straight up or down.
        return Mathf.Clamp((angle + 180) % 360 - 180, min, max);
    }

    void Update()
    {
        // Update rotation
        float rotationAmount = turnSpeed * Time.deltaTime;
        Vector3 angles = transform.rotation.eulerAngles;
        angles.x = ClampAngle(angles.x + GetAxis(KeyCode.UpArrow    , KeyCode.DownArrow) * rotationAmount, -89, 89);
        angles.y +=                     GetAxis(KeyCode.RightArrow  , KeyCode.LeftArrow) * rotationAmount;
        angles.z = 0; //no roll!
        transform.rotation = Quaternion.Euler(angles);

        // Update position
        Vector3 dir = 
            transform.right * GetAxis(KeyCode.D, KeyCode.A) +
            transform.up * GetAxis(KeyCode.E, KeyCode.Q) +
            transform.forward * GetAxis(KeyCode.W, KeyCode.S);
        // Scaling by deltaTime makes the speed per second regardless of frame rate.
        float moveAmount = (Input.GetKey(KeyCode.LeftShift) ? moveSpeedUp : moveSpeed) * Time.deltaTime;
        transform.position += dir * moveAmount;
    }
}
