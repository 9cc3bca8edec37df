/*
 * Toggle door that renames its object to "Open door" or "Close door" and each frame eases the door
 * toward the matching reference pose.
 */
using UnityEngine;
using zl;

public class Interact_OpenDoor : MonoBehaviour
{
    public Transform closedRef, openRef;
    public Transform doorTransform;

    public float lerpSpeed = 10;

    public bool isOpen;

    public void PressIt()
    {
        isOpen = !isOpen;

        UpdateNaming();
    }

    private void OnEnable()
    {
        UpdateNaming();
    }

    void UpdateNaming()
    {
        if (isOpen)
        {
            gameObject.name = "Close door";
        }
        else
        {
            gameObject.name = "Open door";
        }
    }

    void Update()
    {
        if (isOpen)
        {
            // Each frame covers deltaTime*lerpSpeed of the remaining gap: at 60 fps and speed 10
            // that is about a sixth, so motion slows near the target; a fraction over 1 clamps and
            // snaps.
            doorTransform.position = Vector3.Lerp(doorTransform.position, openRef.position, Time.deltaTime * lerpSpeed);
            doorTransform.rotation = Quaternion.Lerp(doorTransform.rotation, openRef.rotation, Time.deltaTime * lerpSpeed);
        }
        else
        {
            doorTransform.position = Vector3.Lerp(doorTransform.position, closedRef.position, Time.deltaTime * lerpSpeed);
            doorTransform.rotation = Quaternion.Lerp(doorTransform.rotation, closedRef.rotation, Time.deltaTime * lerpSpeed);
        }
    }
}
