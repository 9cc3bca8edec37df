/*
 * Public hooks that set idle or walk triggers on an animator, or hide the animator's object.
 */
using UnityEngine;

public class HurryAnimator : MonoBehaviour
{
    public Animator animator;

    public void PlayIddle()
    {
        animator.SetTrigger("SetIddle");
    }

    public void PlayWalk()
    {
        animator.SetTrigger("SetWalk");
    }

    public void HideCat()
    {
        animator.gameObject.SetActive(false);
    }
}
