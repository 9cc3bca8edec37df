/*
 * Moves a platform between the first two positions only. The lerp rises while currentIndex is 1
 * and falls for any other index. PressIt cycles the index through every entry in
 * elevatorPositions. PressIt1 and PressIt2 pick the low and high ends directly. All arrival events
 * fire when the lerp reaches an end.
 */
using UnityEngine;
using UnityEngine.Events;

public class ElevatorSet : MonoBehaviour
{
    public Transform[] elevatorPositions;

    private int currentIndex = 0;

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
        // With 3 positions, index 2 also lowers the platform, because only index 1 raises it.
        currentIndex++;
        if (currentIndex >= elevatorPositions.Length)
        {
            currentIndex = 0;
        }
        SetNewGoal(currentIndex);
    }

    public void PressIt1()
    {
        SetNewGoal(0);
    }

    public void PressIt2()
    {
        SetNewGoal(1);
    }

    private void SetNewGoal(int newIndex)
    {
        isMoving = true;
        currentIndex = newIndex;
    }

    private void Update()
    {
        if (currentIndex == 1)
        {
            // Progress changes by speed × 0.5 per second; at the default speed of 2, a full trip
            // takes one second.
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
        // Only entries 0 and 1 are used for placement, whatever the current index.
        elevatorPlatform.position = Vector3.Lerp(elevatorPositions[0].position, elevatorPositions[1].position, currentLerp);
    }
}
