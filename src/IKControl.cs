using UnityEngine;

public class IKControl : MonoBehaviour
{
    //The animator of the model
    protected Animator animator;

    //Flag to toggle between the ik on or off.  Disable this to turn off ik and return character instantly to animation
    public bool ikActive = false;
    //The object we want the right hand to track
    public Transform rightHandObj = null;
    //The object we want the head to look at
    public Transform lookObj = null;

    //Initialise the animator variable for use with ik
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    //Function to update the animation with ik
    void OnAnimatorIK()
    {
        if (animator)
        {

            //if the ik is active
            if (ikActive)
            {
                //Set where the look object should be
                if (lookObj != null)
                {

                    animator.SetLookAtWeight(1);
                    animator.SetLookAtPosition(lookObj.position);
                }

                //Set where the right hand should be if the right hand ik object is assigned
                if (rightHandObj != null)
                {

                    //Set the right hand ik position and rotation weight to 1
                    animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
                    animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);

                    //Set ik position and rotation to the rightHandObj's position and rotation
                    animator.SetIKPosition(AvatarIKGoal.RightHand, rightHandObj.position);
                    animator.SetIKRotation(AvatarIKGoal.RightHand, rightHandObj.rotation);
                }
            }
            else
            {
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0);
                animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);
                animator.SetLookAtWeight(0);
            }

        }
    }
}
