// Stands in for Final IK's RootMotion.FinalIK.IKEffector: one end point of the full-body solver; keeps its values.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class IKEffector
    {
        public Transform bone;
        public Transform target;
        public float positionWeight;
        public float rotationWeight;
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        // Copies the target's position and rotation, when there is a target.
        public void SetToTarget()
        {
            if (target == null)
                return;
            position = target.position;
            rotation = target.rotation;
        }
    }
}
