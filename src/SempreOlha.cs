/*
 * Each late frame turns this object to face the main player's position, then applies eulerFix on
 * top to offset the model's own orientation.
 */
using UnityEngine;

public class SempreOlha : MonoBehaviour
{
    private Vector3 localForward;
    public Vector3 eulerFix;

    void Start ()
    {
        this.localForward = this.transform.forward;
    }

    void LateUpdate ()
    {
        GameObject playerObject = MainPlayer.instance.gameObject;

        if (playerObject != null)
        {
            this.transform.LookAt(playerObject.transform.position);
            this.transform.Rotate(eulerFix);
        }
    }
}
