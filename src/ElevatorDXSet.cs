/*
 * Moves a platform between any of several positions, smoothly blending position and rotation. When
 * a goal is set, the previous stop is remembered and a 0-to-1 lerp restarts. That lerp rises
 * toward a higher index and falls toward a lower one. PressIt cycles through the stops. PressIt1
 * to PressIt3 jump straight to the first three stops. All arrival events fire when the lerp
 * reaches an end.
 */
using UnityEngine;
using UnityEngine.Events;

public class ElevatorDXSet : MonoBehaviour
{
    public Transform[] elevatorPositions;

    private int currentIndex = 0;

    private int lastIndex = 0;

    public Transform elevatorPlatform;

    public float speed = 2f;

    private float currentLerp = 0f;

    public UnityEvent[] elevatorArriveEvents;

    private bool isMoving = false;

    private void Start()
    {
    }

    public void PressIt()
    {
        int nextIndex = currentIndex + 1;
        // Wraps back to the first stop; with 3 stops, pressing at stop 2 goes to stop 0.
        if (nextIndex >= elevatorPositions.Length)
        {
            nextIndex = 0;
        }
        SetNewGoal(nextIndex);
    }

    public void PressIt1()
    {
        SetNewGoal(0);
    }

    public void PressIt2()
    {
        SetNewGoal(1);
    }

    public void PressIt3()
    {
        SetNewGoal(2);
    }

    private void SetNewGoal(int newIndex)
    {
        isMoving = true;
        lastIndex = currentIndex;
        currentIndex = newIndex;
        currentLerp = 0f;
        // When the target index is lower, the lerp starts at 1 and runs down toward 0.
        if (currentIndex < lastIndex)
        {
            currentLerp = 1f;
        }
    }

    private void Update()
    {
        if (currentIndex > lastIndex)
        {
            currentLerp += Time.deltaTime * speed * 0.5f;
        }
        else
        {
            currentLerp -= Time.deltaTime * speed * 0.5f;
        }
        if (isMoving && (currentLerp <= 0f || currentLerp >= 1f))
        {
            for (int i = 0; i < elevatorArriveEvents.Length; i++)
            {
                elevatorArriveEvents[i].Invoke();
            }
            isMoving = false;
        }
        currentLerp = Mathf.Clamp01(currentLerp);
        elevatorPlatform.position = Vector3.Lerp(elevatorPositions[Mathf.Min(lastIndex, currentIndex)].position, elevatorPositions[Mathf.Max(lastIndex, currentIndex)].position, currentLerp);
        elevatorPlatform.rotation = Quaternion.Lerp(elevatorPositions[Mathf.Min(lastIndex, currentIndex)].rotation, elevatorPositions[Mathf.Max(lastIndex, currentIndex)].rotation, currentLerp);
    }
}
