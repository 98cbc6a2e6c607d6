using UnityEngine;

/// <summary>
/// Two-phase grounding: FixedUpdate raycasts for ground under each foot, then OnAnimatorIK moves
/// the pelvis and feet.
/// </summary>
public class OnFoot_M2_FootIKPlacement : MonoBehaviour
{
    [Header("Feet Grounder Runtime Info")]
    [ReadOnly] public bool enableFeetIK = true;
    [ReadOnly] public bool useProIKFeature = true;

    [Header("Feet Grounder Settings")]
    [SerializeField] private float footToGroundDistance = 0.5f;
    [SerializeField] private float footRaycastYaxisStartOffset = 0.2f;
    [SerializeField] private float pelvisUpAndDownSpeed = 1f;
    [SerializeField] private float pelvisOffset;
    [SerializeField] private float feetToIKPositionSpeed = 1f;

    [Header("Debugging")]
    public bool showSolverDebug = false;

    private Transform leftFootTransform;
    private Transform rightFootTransform;

    private Vector3 rightFootOriginalPosition;
    private Vector3 leftFootOriginalPosition;

    private Vector3 leftFootIKPosition;
    private Vector3 rightFootIKPosition;

    private Quaternion rightFootIKRotation;
    private Quaternion leftFootIKRotation;

    private float lastRightFootPositionY;
    private float lastLeftFootPositionY;
    private float lastPelvisPositionY;

    public void FixedUpdateMethod_IKFeetGrounding(Animator characterAnimator, LayerMask groundCheckingLayers)
    {
        if (!enableFeetIK)
        {
            return;
        }

        // Bones are fetched every call because the animated feet move every frame.
        UpdateOriginalFootPosition(ref leftFootTransform, ref leftFootOriginalPosition, HumanBodyBones.LeftFoot, characterAnimator);
        UpdateOriginalFootPosition(ref rightFootTransform, ref rightFootOriginalPosition, HumanBodyBones.RightFoot, characterAnimator);

        FootPositionSolver(leftFootOriginalPosition, ref leftFootIKPosition, ref leftFootIKRotation, groundCheckingLayers);
        FootPositionSolver(rightFootOriginalPosition, ref rightFootIKPosition, ref rightFootIKRotation, groundCheckingLayers);
    }

    public void OnAnimatorIK_IKFeetGrounding(Animator characterAnimator, float groundAngle)
    {
        if (!enableFeetIK)
        {
            return;
        }

        // Move the pelvis (hips of the character) up or down according to the height of the feet, 
        // this will allow the feet to reach the ground and make it look more realistic...not floating in the air!
        MovePelvisHeight(characterAnimator);

        // Move the left and right feet onto the IK point and correct their rotation to that of the slope/ground they are on
        characterAnimator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 1f);
        if (useProIKFeature)
        {
            characterAnimator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 1f);
        }
        MoveFeetToIKPoint(AvatarIKGoal.LeftFoot, leftFootIKPosition, leftFootIKRotation, ref lastLeftFootPositionY, characterAnimator);

        characterAnimator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1f);
        if (useProIKFeature)
        {
            characterAnimator.SetIKRotationWeight(AvatarIKGoal.RightFoot, 1f);
        }
        MoveFeetToIKPoint(AvatarIKGoal.RightFoot, rightFootIKPosition, rightFootIKRotation, ref lastRightFootPositionY, characterAnimator);
    }


    private void UpdateOriginalFootPosition(ref Transform footTranform, ref Vector3 footOriginalPosition, HumanBodyBones footBone, Animator characterAnimator)
    {
        // We need to update the feet position every frame because the character will be running on the ground or maybe up and down small steps. We 
        // need to keep track of these changes.
        footTranform = characterAnimator.GetBoneTransform(footBone);
        footOriginalPosition = footTranform.position;
    }

    private void FootPositionSolver(Vector3 footOriginalPosition, ref Vector3 footIKPosition, ref Quaternion footIKRotation, LayerMask groundCheckingLayers)
    {
        // Ray to determine if feet are above the ground
        Ray rayToGround = new Ray(footOriginalPosition + new Vector3(0, footRaycastYaxisStartOffset, 0), Vector3.down);

        if (showSolverDebug)
        {
            Debug.DrawRay(rayToGround.origin, rayToGround.direction * footToGroundDistance, Color.red);
        }

        if (Physics.Raycast(rayToGround, out RaycastHit hit, footToGroundDistance, groundCheckingLayers))
        {
            // Keeps the animated x and z and replaces only the height.
            footIKPosition = footOriginalPosition;

            // The position where we hit the ground, this will be the local transform position to where our feet should be positioned on the ground
            footIKPosition.y = hit.point.y + pelvisOffset;

            // Rotation of the ground's surface applied to the character's rotation
            footIKRotation = Quaternion.FromToRotation(Vector3.up, hit.normal) * transform.rotation;
        }
        else
        {
            // Vector3.zero means no ground was hit; a real hit exactly at the world origin is read
            // the same way.
            footIKPosition = Vector3.zero; //it is an indicator that the raycast has missed! no hit
        }
    }

    private void MovePelvisHeight(Animator characterAnimator)
    {
        // If either foot missed, or on the first call, it only records the current body height.
        if ((rightFootIKPosition == Vector3.zero || leftFootIKPosition == Vector3.zero) || lastPelvisPositionY == 0)
        {
            lastPelvisPositionY = characterAnimator.bodyPosition.y;
            return;
        }

        float leftFootOffsetY = leftFootIKPosition.y - transform.position.y;
        float rightFootOffsetY = rightFootIKPosition.y - transform.position.y;

        // If we select the left feet to be on our new pelvis position, the right feet might not reach the ground, and vice versa
        // Therefore, we are only considering the lowest offset of either the right feet or the left feet
        float totalOffset = (leftFootOffsetY < rightFootOffsetY) ? leftFootOffsetY : rightFootOffsetY;

        Vector3 newPelvisPosition = characterAnimator.bodyPosition + Vector3.up * totalOffset;

        // The factor is not multiplied by deltaTime; at the default 1 the new height is applied at
        // once.
        newPelvisPosition.y = Mathf.Lerp(lastPelvisPositionY, newPelvisPosition.y, pelvisUpAndDownSpeed);

        characterAnimator.bodyPosition = newPelvisPosition;

        lastPelvisPositionY = characterAnimator.bodyPosition.y;
    }

    private void MoveFeetToIKPoint(AvatarIKGoal footIKGoal, Vector3 footIKPosition, Quaternion footIKRotation, ref float lastFootPositionY, Animator characterAnimator)
    {
        Vector3 targetIKPosition = characterAnimator.GetIKPosition(footIKGoal);

        if (footIKPosition != Vector3.zero)
        {
            // Works in local space so that the height offset follows the character's up axis.
            targetIKPosition = transform.InverseTransformPoint(targetIKPosition);
            footIKPosition = transform.InverseTransformPoint(footIKPosition);

            // Eases from the previous frame's offset toward the ground height to smooth steps.
            float l_FootPositionYOfIKTarget = Mathf.Lerp(lastFootPositionY, footIKPosition.y, feetToIKPositionSpeed * Time.deltaTime);

            targetIKPosition.y += l_FootPositionYOfIKTarget;

            // Just Assignment for usage in the next update call: If deeper ground collision, Foot should start there from in the next update call.
            lastFootPositionY = l_FootPositionYOfIKTarget;

            targetIKPosition = transform.TransformPoint(targetIKPosition);
            characterAnimator.SetIKRotation(footIKGoal, footIKRotation);
        }

        // We move the feet to where the IK Goals are automatically positioned!
        characterAnimator.SetIKPosition(footIKGoal, targetIKPosition);
    }
}
