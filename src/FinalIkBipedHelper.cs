/*
 * Drives three Final IK solvers by hand in a fixed order. Start disables the AimIK,
 * FullBodyBipedIK and LookAtIK components so their solvers run only when LateUpdate calls them:
 * aim, then full body, then look. Before the full-body pass, it records the left hand's rotation
 * relative to the right and may pin both hands. It also moves the hand effectors to targets on the
 * held item. After the full-body solve, OnPostFBBIK restores the recorded left-hand rotation
 * relative to the right.
 */
using RootMotion.FinalIK;
using UnityEngine;

public class FinalIkBipedHelper : MonoBehaviour
{
    public AimIK aim;
    public FullBodyBipedIK ik;
    public LookAtIK look;

    public GameObject onHandsItem;
    IKEffector leftHand { get { return ik.solver.leftHandEffector; } }
    IKEffector rightHand { get { return ik.solver.rightHandEffector; } }
    /// <summary>
    /// Left-hand rotation in the right hand's frame. It is recorded before solving and reapplied in
    /// OnPostFBBIK, so the full-body pass does not change the hands' relative rotation.
    /// </summary>
    private Quaternion leftHandRotationRelative;

    public HandPoser testHandPoser;
    public Transform testHandPoserRoot;
    public Transform rightHandTarget;
    public Transform leftHandTarget;
    public HandPoser rightHandPoser;

    public bool peido;
    public Transform aimTransform;

    private Vector3 oldMouse;
    bool bobRising;
    float bobProgress;

    void Start()
    {
        aim.Disable();
        ik.Disable();
        look.Disable();
        ik.solver.OnPostUpdate += OnPostFBBIK;

        if(testHandPoser!=null)
        {
            testHandPoser.Disable();
        }

        if(rightHandPoser!=null)
        {
            rightHandPoser.Disable();
        }
    }


    void LateUpdate()
    {
        // Sampled from the bone pose before any solver runs this frame.
        Vector3 leftHandOffsetFromRight = rightHand.bone.InverseTransformPoint(leftHand.bone.position);
        leftHandRotationRelative = Quaternion.Inverse(rightHand.bone.rotation) * leftHand.bone.rotation;
        // Aim uses the LookAt solver's target position.
        aim.solver.IKPosition = look.solver.IKPosition;
        aim.solver.Update();

        // When peido is set, both hand effectors are pinned. The right hand stays at its current
        // bone position, and the left keeps its recorded offset from the right.
        if(peido)
        {

            leftHand.position = rightHand.bone.TransformPoint(leftHandOffsetFromRight);
            leftHand.positionWeight = 1;

            rightHand.position = rightHand.bone.position;
            rightHand.positionWeight = 1;
        }
        // Must run before ik.solver.Update, so the hand targets it sets are used in this frame's
        // solve.
        UpdateItemInHands();
        ik.solver.Update();
        look.solver.Update();
    }

    void ReattachNeededHands()
    {
        if (rightHandTarget != null)
        {
            ik.solver.rightHandEffector.position = rightHandTarget.transform.position;
            ik.solver.rightHandEffector.rotation = rightHandTarget.transform.rotation;
            ik.solver.rightHandEffector.positionWeight = 1;
            ik.solver.rightHandEffector.rotationWeight = 1;
        }
    }

    void UpdateItemInHands()
    {
        if (onHandsItem != null)
        {
            Vector3 upWeapon = aimTransform.transform.up;
            
            Vector3 weaponStart = onHandsItem.transform.position;

            Vector3 originalPosition = weaponStart;
            Quaternion quatOld = onHandsItem.transform.rotation;

            Vector3 mouseDelta = (Input.mousePosition - oldMouse);
            oldMouse = Input.mousePosition;
            float pow = 1f;
            
            // The bob offset slides between -1 and +1 units along aimTransform's up axis over one
            // second, then reverses. For example, bobProgress 0.25 while rising gives -0.5 times
            // up.
            if(bobRising)
                weaponStart += Vector3.Lerp(upWeapon * -pow, upWeapon * pow, bobProgress);
            else
                weaponStart += Vector3.Lerp(upWeapon * -pow, upWeapon * pow, 1-bobProgress);

            bobProgress += Time.deltaTime;
            if(bobProgress>1)
            {
                bobProgress = 0;
                bobRising = !bobRising;
            }

            // The item is moved and turned only temporarily, so the hand targets can be read in
            // that pose.
            onHandsItem.transform.position = weaponStart;

            Vector3 lookHere = onHandsItem.transform.forward;
            lookHere.x += mouseDelta.x * 0.005f;
            lookHere.y += mouseDelta.z * 0.005f;

            onHandsItem.transform.LookAt(weaponStart + lookHere * 16);


            //relocate hands
            Vector3 rightHandPos = rightHandTarget.transform.position;
            Quaternion rightHandRotation = rightHandTarget.transform.rotation;

            Vector3 leftHandPos = leftHandTarget.transform.position;
            Quaternion leftHandRotation = leftHandTarget.transform.rotation;

            // Restores the item's real pose, so only the hand effectors carry the bob and sway.
            // Both hand targets must be assigned whenever onHandsItem is set.
            onHandsItem.transform.position = originalPosition;
            onHandsItem.transform.rotation = quatOld;

            ik.solver.rightHandEffector.position = rightHandPos;
            ik.solver.rightHandEffector.rotation = rightHandRotation;
            ik.solver.rightHandEffector.positionWeight = 1;
            ik.solver.rightHandEffector.rotationWeight = 1;

            ik.solver.leftHandEffector.position = leftHandPos;
            ik.solver.leftHandEffector.rotation = leftHandRotation;
            ik.solver.leftHandEffector.positionWeight = 1;
            ik.solver.leftHandEffector.rotationWeight = 1;
        }
    }



    /// <summary>
    /// Registered on the full-body solver's post-update in Start, so it runs right after
    /// ik.solver.Update in LateUpdate.
    /// </summary>
    void OnPostFBBIK()
    {
        leftHand.bone.rotation = rightHand.bone.rotation * leftHandRotationRelative;
    }
}
