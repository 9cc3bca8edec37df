/*
 * One-way secret door: a press disables this collider so it cannot be pressed again, and Update
 * moves the door linearly from the closed to the open pose.
 */
using UnityEngine;

public class Interact_WolfSecret : MonoBehaviour
{

    public Transform closedRef, openRef;
    public Transform doorTransform;

    public float lerpSpeed = 0.2f;

    bool isOpen;
    float currentLerp;


    public void PressIt()
    {
        isOpen = !isOpen;
        this.GetComponent<Collider>().enabled = false;
        Debug.Log("Pressed it!!!!");
    }

    void Update()
    {
        if (isOpen)
        {
            currentLerp += Time.deltaTime * lerpSpeed;

            // At lerpSpeed 0.2 the move takes five seconds; clearing isOpen then parks the door at
            // the open pose.
            if(currentLerp > 1f)
            {
                isOpen = false;
                currentLerp = 1f;
                
            }

            doorTransform.position = Vector3.Lerp(closedRef.position, openRef.position, currentLerp);
            doorTransform.rotation = Quaternion.Lerp(closedRef.rotation, openRef.rotation, currentLerp);
        }
    }
}
