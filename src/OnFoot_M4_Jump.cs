using UnityEngine;

public class OnFoot_M4_Jump : MonoBehaviour
{
    [Header("OnFoot Jump Settings")]
    [SerializeField] float inPlaceJumpHeight = 1.2f;
    [SerializeField] float RunMovementJumpHeight = 2f;
    [SerializeField] float SprintMovementJumpHeight = 2.5f;

    [Header("OnFoot Jump Runtime Info")]
    [SerializeField][ReadOnly] bool applyJumpForce = false;
    [ReadOnly] public bool isJumping = false;
    [SerializeField] [ReadOnly] bool isJumpingBlocked = false;
    [Header("OnFoot Jump Runtime Info - Which Jump Anim is Played")]

    [ReadOnly] public bool performingInPlaceJump;
    [ReadOnly] public bool performingMovementJump;
    [HideInInspector] public OnFootStates onFootStateBeforeWeStartedJumping;
    [HideInInspector] public float onFootStateCurrentSpeedBeforeStartingToJump;

    bool pressedJumpWhileCrouching;
    /// <summary>
    /// Turns a jump press while crouching into a stand-up only; the flag makes the next
    /// TriggerJumpTakeOffAnimation call skip the jump.
    /// </summary>
    public void StandUpIfPressedJumpKeyWhileCrouching(bool input_JumpNow, ref bool input_IsCrouching)
    {
        if (input_JumpNow && input_IsCrouching)
        {
            input_IsCrouching = false;
            pressedJumpWhileCrouching = true;
        }

    }


    public void BlockOrUnblockJumpingDependingOnSituation()
    {
        if (StatesTracking.singleton.getCurrentOnFootState() == OnFootStates.WALKING 
            || StatesTracking.singleton.getCurrentActionState() == ActionStates.AIMING)
        {
            isJumpingBlocked = true;
        }
        else
        {
            isJumpingBlocked = false;
        }

    }


    public void TriggerJumpTakeOffAnimation(bool input_JumpNow, Animator characterAnimator, float onFootStateCurrentSpeed, bool isStrafing)
    {
        // A Check to see if the Player was Crouching and just pressed Jump, if So 
        //  Make them only Standup, but Don't do Jump Animations;
        if (pressedJumpWhileCrouching)
        {
            pressedJumpWhileCrouching = false;
            return;
        }
        // Proceed with Performing Jumping Animations, when Space is pressed
        if (input_JumpNow && !isJumping && !isJumpingBlocked)
        {
            // Saved so SmoothlyUpdatingCurrentSpeedToTargetSpeed can hold this speed through the
            // air.
            onFootStateCurrentSpeedBeforeStartingToJump = onFootStateCurrentSpeed;

            onFootStateBeforeWeStartedJumping = StatesTracking.singleton.getCurrentOnFootState();

            StatesTracking.singleton.SetOnFootState(OnFootStates.JUMPING);

            isJumping = true;

            // Play a Movement Jump when moving at a Speed
            if ( characterAnimator.GetFloat(AnimatorParameterNames.movementSpeed) > 2.7f
                || ( isStrafing && characterAnimator.GetFloat(AnimatorParameterNames.horizontalStrafing) > 3f ) 
                || ( isStrafing && characterAnimator.GetFloat(AnimatorParameterNames.verticalStrafing) > 3f ) 
                )
            {
                characterAnimator.SetTrigger(AnimatorParameterNames.movementJump);
                performingMovementJump = true;
            }
            // Play an In-Place Jump when Idle
            else
            {
                // When strafing slower than these limits, neither trigger fires, but isJumping and
                // the JUMPING state are still set.
                if (!isStrafing)
                {
                    characterAnimator.SetTrigger(AnimatorParameterNames.inPlaceJump);
                    performingInPlaceJump = true;
                }
            }
        }
    }


    /// <summary>
    /// The force is applied only after checkIfAnimationReachesCorrectPointThenApplyJumpForce sets
    /// the flag, so the upward push matches the take-off frame of the animation.
    /// </summary>
    public void ApplyJumpForce(ref Vector3 gravitationalVelocity)
    {
        // Set Jump Height, depending on the Animation to play
        if (applyJumpForce)
        {
            float jumpHeight;

            if (performingInPlaceJump)
            {
                jumpHeight = inPlaceJumpHeight;
            }
            else if (onFootStateBeforeWeStartedJumping == OnFootStates.RUNNING)
            {
                jumpHeight = RunMovementJumpHeight;
            }
            else
            {
                jumpHeight = SprintMovementJumpHeight;
            }

            gravitationalVelocity.y = 0;
            // v = sqrt(2gh): height 2 gives sqrt(39.24) ≈ 6.26 upward. The y velocity is reset
            // first so downward speed already built up does not take away from the jump.
            gravitationalVelocity.y += Mathf.Sqrt(jumpHeight * -2f * OnFoot_M1_GroundCheckAndGravity.GRAVITY);

            applyJumpForce = false;
        }
    }


    public bool BlockAllMovementInputsWhenPerforminInPlaceJump()
    {
        //  * Block Walking, Running, Sprinting, Crouching,  Strafing / Aims / ShootingMeleeMode Toggling
        if (performingInPlaceJump)
        {
            return true;
        }

        return false;
    }

    public bool AddForwardForceWhenPerfromingMovementJump(bool stopAddingForwardForce, Animator characterAnimator)
    {
        //  * Add Complete Forward Force to the Character When Performing a Movement-Jump
        //  - in such a way that the Force is Removed Gradually once the character Starts Falling, or hits the Ground
        // while maintaing the forward tangent to the Players body;
        if (performingMovementJump && !stopAddingForwardForce && !IsAnimatorPlayingAnimation.IsThisCurrentActiveAnimation(characterAnimator, AnimationClipNames.movementBlendTree))
        {
                return true;
        }

        return false;
    }

    /// <summary>
    /// Sets a one-shot flag that ApplyJumpForce uses up on its next call.
    /// </summary>
    public void checkIfAnimationReachesCorrectPointThenApplyJumpForce()
    {
        applyJumpForce = true;
    }
}
