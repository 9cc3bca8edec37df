/*
 * Moves this object each frame to the character's mirror image across the plane, along one chosen
 * axis.
 */
using UnityEngine;

public class ReflectController : MonoBehaviour
{
    public Direction1 directionFaced;
    public enum Direction1
    {
        X,
        Y,
        Z
    }

    public GameObject plane;
    public GameObject character;

    private float offset;
    private Vector3 newPos;

    void Update()
    {
        if (directionFaced == Direction1.X)
        {
            // Example: plane x 10, character x 7, offset 3, so the mirror x is 13. The other two
            // axes copy the character.
            offset = plane.transform.position.x - character.transform.position.x;
            newPos.x = plane.transform.position.x + offset;
            newPos.y = character.transform.position.y;
            newPos.z = character.transform.position.z;
        }

        if (directionFaced == Direction1.Y)
        {
            offset = plane.transform.position.y - character.transform.position.y;
            newPos.x = character.transform.position.x;
            newPos.y = plane.transform.position.y + offset;
            newPos.z = character.transform.position.z;
        }

        if (directionFaced == Direction1.Z)
        {
            offset = plane.transform.position.z - character.transform.position.z;
            newPos.x = character.transform.position.x;
            newPos.y = character.transform.position.y;
            newPos.z = plane.transform.position.z + offset;
        }

        // Each branch sets all three components, so newPos never keeps values from another axis.
        transform.position = newPos;
    }
}
