/*
 * A base component with empty virtual hooks for alerted, damaged and dead, so a derived class can
 * react to each.
 */
using UnityEngine;

public class ControllerReactionComponent : MonoBehaviour
{
    public virtual void SetAlerted()
    {
    }

    public virtual void SetDamaged()
    {
    }

    public virtual void SetDead()
    {
    }
}
