/*
 * Forwards Unity's Awake, Start, Update and LateUpdate messages to virtual AwakeZL, StartZL,
 * UpdateZL and LateUpdateZL, which subclasses override instead; the base versions do nothing.
 */
using UnityEngine;

namespace zl
{
    public class ObjectZL : MonoBehaviour
    {
        void Awake()
        {
            AwakeZL();
        }

        void Start()
        {
            StartZL();
        }

        void Update()
        {
            UpdateZL();
        }

        void LateUpdate()
        {
            LateUpdateZL();
        }

        public virtual void AwakeZL()
        {
        }

        public virtual void UpdateZL()
        {
        }

        public virtual void LateUpdateZL()
        {
        }

        public virtual void StartZL()
        {
        }
    }
}
