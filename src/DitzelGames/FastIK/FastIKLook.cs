/*
 * Turns this transform toward Target. Awake records the direction to Target and the starting
 * rotation, and Update applies the rotation from that direction to the current one on top of the
 * starting rotation.
 */
using UnityEngine;

namespace DitzelGames.FastIK
{
    public class FastIKLook : MonoBehaviour
    {
        public Transform Target;

        protected Vector3 StartDirection;
        protected Quaternion StartRotation;

        void Awake()
        {
            if (Target == null)
            {
                return;
            }

            StartDirection = Target.position - transform.position;
            StartRotation = transform.rotation;
        }

        void Update()
        {
            if (Target == null)
            {
                return;
            }

            transform.rotation = Quaternion.FromToRotation(StartDirection, Target.position - transform.position) * StartRotation;
        }
    }
}
