/*
 * Handles ground detection, falling gravity and freeing the character from ledges for a
 * CharacterController-driven character. UpdateIsGrounded casts a middle ray and two foot rays
 * downward. Before those casts it measures the slope under the character and lengthens the rays on
 * steeper ground. The isGrounded result it stores is then used by ApplyCharacterFallingGravity to
 * decide whether to reset vertical speed. It is also used by the edge check, which only runs while
 * falling. Each frame, UpdateIsGrounded should therefore run before the other two.
 */
using UnityEngine;

public class OnFoot_M1_GroundCheckAndGravity : MonoBehaviour
{
    [Header("Ground Checking Info")]
    [ReadOnly] public bool isGrounded;
    [ReadOnly][SerializeField] bool isPlayerMiddleGrounded;
    [ReadOnly][SerializeField] bool isLeftFootGrounded;
    [ReadOnly][SerializeField] bool isRightFootGrounded;
    [ReadOnly] public float groundAngle;

    [Header("Gravity Info")]
    [ReadOnly] public Vector3 gravitationalVelocity;

    [Header("Checking If Player Is Stuck On Edge Info")]
    [ReadOnly][SerializeField] bool stuckOnFront;
    [ReadOnly][SerializeField] bool stuckOnBack;
    [ReadOnly][SerializeField] bool stuckOnLeft;
    [ReadOnly][SerializeField] bool stuckOnRight;

    [Header("Ground Checking Settings")]
    public LayerMask groundCheckingLayers;
    [SerializeField] private float footRayToGroundCheckDistance = 0.4f;
    [SerializeField] private float middleRayToGroundCheckDistance = 0.6f;
    [SerializeField] private Vector3 middleRayOriginOffset = new Vector3(0, 0.2f, 0);
    [SerializeField] private Transform leftFootTransform;
    [SerializeField] private Transform rightFootTransform;

    /// <summary>
    /// Multiplied by characterMass, so with the default mass of 2 the fall speed grows by 19.62
    /// units per second each second.
    /// </summary>
    public const float GRAVITY = -9.81f;
    [Header("Gravity Settings")]
    [SerializeField] private float characterMass = 2f;

    [Header("Checking If Player Is Stuck On Edge Settings")]
    [SerializeField] private float stuckCheckingRadius = 0.05f;
    [SerializeField] private float stuckCheckingDistance = 0.7f;
    [SerializeField] private float movePlayerThisDistanceToGetOutOfStuck = 0.07f;

    [Header("For Debugging")]
    [SerializeField] bool DebugGroundCheckingRays;
    [SerializeField] bool DebugOnEdgeStuckCheckingRays;
    /// <summary>
    /// Base ray lengths captured in Awake. The slope code rescales from these, so the scaling does
    /// not compound from frame to frame.
    /// </summary>
    float original_footRayToGroundCheckDistance;
    float original_middleRayToGroundCheckDistance;


    private void Awake()
    {
        original_footRayToGroundCheckDistance = footRayToGroundCheckDistance;
        original_middleRayToGroundCheckDistance = middleRayToGroundCheckDistance;
    }

    public void ApplyCharacterFallingGravity(CharacterController characterController, bool isJumping)
    {
        // Adds this frame's gravity to the vertical speed. Example: with mass 2 and a delta time
        // of 0.02, y drops by 0.3924 per frame. Only y is changed here.
        gravitationalVelocity.y += characterMass * GRAVITY * Time.deltaTime;

        // Runs after the accumulation, so a grounded frame throws away any fall speed and keeps a
        // steady downward pull that holds the controller against the ground. While isJumping is
        // true the reset is skipped, so the current y value keeps decreasing.
        if (isGrounded && !isJumping)
        {
            gravitationalVelocity.y = GRAVITY;
        }

        // The velocity is multiplied by delta time again to get this frame's displacement.
        // Example: the grounded value of -9.81 moves the character about 0.196 down per frame at a
        // delta time of 0.02.
        characterController.Move(gravitationalVelocity * Time.deltaTime);
    }

    public void UpdateIsGrounded(Animator characterAnimator)
    {
        Ray middleRay = new Ray(transform.position + middleRayOriginOffset, -transform.up);
        Ray leftFootRay = new Ray(leftFootTransform.position, -transform.up);
        Ray rightFootRay = new Ray(rightFootTransform.position, -transform.up);

        // Runs before the three casts below, so they use ray lengths adjusted for the slope found
        // this frame.
        FindGroundAngleAndUpdateGroundCheckDistanceAccordingly(middleRay);

        isLeftFootGrounded = Physics.Raycast(leftFootRay, footRayToGroundCheckDistance, groundCheckingLayers);
        isRightFootGrounded = Physics.Raycast(rightFootRay, footRayToGroundCheckDistance, groundCheckingLayers);
        isPlayerMiddleGrounded = Physics.Raycast(middleRay, middleRayToGroundCheckDistance, groundCheckingLayers);



        // Together the clauses reduce to: grounded when the middle ray hits, or when both foot
        // rays hit. A single foot hit without the middle ray counts as not grounded.
        if ((isPlayerMiddleGrounded == true && isLeftFootGrounded == false && isRightFootGrounded == false) ||
            (isPlayerMiddleGrounded == false && isLeftFootGrounded == true && isRightFootGrounded == true) ||
            (isPlayerMiddleGrounded == true && (isLeftFootGrounded || isRightFootGrounded) == true) ||
            (isPlayerMiddleGrounded == true && isLeftFootGrounded == true && isRightFootGrounded == true))
        {
            isGrounded = true;
        }

        else
        {
            isGrounded = false;
        }


        characterAnimator.SetBool(AnimatorParameterNames.isGrounded, isGrounded);


        //For in Sceneview debugging
        if (DebugGroundCheckingRays)
        {
            Debug.DrawRay(middleRay.origin, middleRay.direction * middleRayToGroundCheckDistance, Color.green);
            Debug.DrawRay(leftFootRay.origin, leftFootRay.direction * footRayToGroundCheckDistance, Color.green);
            Debug.DrawRay(rightFootRay.origin, rightFootRay.direction * footRayToGroundCheckDistance, Color.green);
        }
    }

    /// <summary>
    /// Only runs while the character is falling and not grounded. Four downward rays are placed
    /// just outside the capsule, and any ray that hits ground nudges the character 0.07 units away
    /// from that side.
    /// </summary>
    public void CheckIfPlayerCapsuleColliderIsStuckOnEdgeThenUnstuckingHim(bool isFalling)
    {
        // The offsets are added in world axes and do not rotate with the character. Each ray
        // starts 0.6 above the pivot and, at the default length of 0.7, reaches 0.1 below it.
        // Example: the front ray sits at z = -(0.3 + 0.05) = -0.35.
        Ray rayFront = new Ray(transform.position + new Vector3(0, 0.6f, -(0.3f + stuckCheckingRadius)), -transform.up);
        Ray rayBack = new Ray(transform.position + new Vector3(0, 0.6f, 0.2f + stuckCheckingRadius), -transform.up);
        Ray rayLeft = new Ray(transform.position + new Vector3(0.25f + stuckCheckingRadius, 0.6f, -0.05f), -transform.up);
        Ray rayRight = new Ray(transform.position + new Vector3(-(0.25f + stuckCheckingRadius), 0.6f, -0.05f), -transform.up);


        if (isFalling && isGrounded == false)
        {
            stuckOnFront = Physics.Raycast(rayFront, stuckCheckingDistance, groundCheckingLayers);
            stuckOnBack = Physics.Raycast(rayBack, stuckCheckingDistance, groundCheckingLayers);
            stuckOnLeft = Physics.Raycast(rayLeft, stuckCheckingDistance, groundCheckingLayers);
            stuckOnRight = Physics.Raycast(rayRight, stuckCheckingDistance, groundCheckingLayers);

            if (stuckOnFront)
            {
                // Each hit ray pushes toward the opposite side; for example, a hit at negative z
                // moves the character toward positive z. Several hits can apply in one frame, so
                // front and back hitting together cancel out on z.
                transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + movePlayerThisDistanceToGetOutOfStuck);
            }

            if (stuckOnBack)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - movePlayerThisDistanceToGetOutOfStuck);
            }

            if (stuckOnLeft)
            {
                transform.position = new Vector3(transform.position.x - movePlayerThisDistanceToGetOutOfStuck, transform.position.y, transform.position.z);
            }

            if (stuckOnRight)
            {
                transform.position = new Vector3(transform.position.x + movePlayerThisDistanceToGetOutOfStuck, transform.position.y, transform.position.z);
            }
        }

        else
        {
            // The flags are cleared here so they show only results from frames where the check
            // actually ran.
            stuckOnFront = false;
            stuckOnBack = false;
            stuckOnLeft = false;
            stuckOnRight = false;
        }

        //For in Sceneview debugging
        if (DebugOnEdgeStuckCheckingRays)
        {
            Debug.DrawRay(rayFront.origin, rayFront.direction * stuckCheckingDistance, Color.yellow);
            Debug.DrawRay(rayBack.origin, rayBack.direction * stuckCheckingDistance, Color.yellow);
            Debug.DrawRay(rayLeft.origin, rayLeft.direction * stuckCheckingDistance, Color.yellow);
            Debug.DrawRay(rayRight.origin, rayRight.direction * stuckCheckingDistance, Color.yellow);
        }
    }

    private void FindGroundAngleAndUpdateGroundCheckDistanceAccordingly(Ray ray)
    {
        // Uses its own 10-unit cast, longer than the ground-check rays. If nothing is hit, the ray
        // lengths keep the values from the last frame that did hit.
        if (Physics.Raycast(ray.origin, ray.direction, out RaycastHit hit, 10.0f, groundCheckingLayers))
        {
            // Vector3.Angle between the hit normal and straight down is 180 on flat ground, so
            // groundAngle is 0 there. Example: on a 30 degree slope the angle to down is 150,
            // giving 30.
            groundAngle = 180 - Vector3.Angle(hit.normal, Vector3.down);

            // At 10 degrees the scale factor is 1, at 20 degrees it is 2, and at 30 degrees the
            // foot ray becomes 1.2, so the rays never drop below their base length.
            if (groundAngle >= 10)
            {
                footRayToGroundCheckDistance = groundAngle / 10 * original_footRayToGroundCheckDistance;
                middleRayToGroundCheckDistance = groundAngle / 10 * original_middleRayToGroundCheckDistance;
            }

            else
            {
                footRayToGroundCheckDistance = original_footRayToGroundCheckDistance;
                middleRayToGroundCheckDistance = original_middleRayToGroundCheckDistance;
            }
        }
    }
}
