/*
 * Passes transformToFollow to the GameCamera on this object during Awake; the per-frame methods
 * are empty.
 */
using UnityEngine;
// camera controller
public class TransformFollow : MonoBehaviour {

    public Transform transformToFollow;
    Vector3 posOffset;

    private void Awake()
    {
        GetComponent<GameCamera>().Initialize(this.transformToFollow);
    }

    void Update() {
    }


    void LateUpdate() {
    }
}
