/*
 * Spins the object around its local axes, with rotateAxis giving the degrees per second for each
 * axis.
 */
using UnityEngine;

public class RotateAround : MonoBehaviour
{
    public Vector3 rotateAxis;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(rotateAxis * Time.deltaTime,Space.Self);
    }
}
