using UnityEngine;

public class OnFoot_M6_Land : MonoBehaviour
{
    [Header("OnFoot Land Runtime Info")]
    [ReadOnly]
    public bool isLanding;
    [ReadOnly]
    [SerializeField]
    bool LandingAnimationTriggered;

    [Header("OnFoot Land Runtime Info - Which Land Anim Is Played")]
    [ReadOnly]
    [SerializeField]
    bool NormalLandingToBePerformed;
    [ReadOnly]
    [SerializeField]
    bool RollLandingToBePerformed;
    [ReadOnly]
    [SerializeField]
    bool HardLandingToBePerformed;

    [Header("OnFoot Land Settings")]
    [SerializeField]
    float WeShouldBeFallingFromThisHeightToPerformRollOrHardLanding = 4f;

    [HideInInspector]
    public bool stopAddingForwardForce;

    float fallingYaxisPosition;
    float landingYaxisPosition;
    bool foundFallingPosition;

    /// <summary>
    /// Call once per frame. The fall start height is captured once per fall and kept until a
    /// grounded frame consumes it, so a long fall measures from its first falling frame.
    /// </summary>
    public void PerformLanding(bool isGrounded, bool isFalling, float targetSpeed, Animator characterAnimator, bool isPlayingFallAnimation )
    {
        //Finding the Yaxis position on which we started falling
        if (isFalling && foundFallingPosition == false)
        {
            fallingYaxisPosition = transform.position.y;
            foundFallingPosition = true;
        }

        //Performing Landing animation logic when we are grounded and foundFallingPosition is true
        if (isGrounded && foundFallingPosition)
        {
            landingYaxisPosition = transform.position.y;

            //Based upon particular height that we should ahve been falled to perform roll or hard landing, performing roll or hard landing instead
            if ((fallingYaxisPosition - landingYaxisPosition) >= WeShouldBeFallingFromThisHeightToPerformRollOrHardLanding)
            {
                //Performing Hard Land When Our Player Is Staying Still Or Idle
                if (targetSpeed == 0)
                {
                    HardLandingToBePerformed = true;
                    // Hard landing stops the forward push from movement jumps. Roll and normal
                    // landings clear it so momentum carries on.
                    stopAddingForwardForce = true;
                }
                //Performing Roll Landing When Our Player Is Moving
                else
                {
                    RollLandingToBePerformed = true;
                    stopAddingForwardForce = false;
                }
            }
            //Performing Normal Landing When we land from minor height like From Stairs / Slopes
            else
            {
                NormalLandingToBePerformed = true;
                stopAddingForwardForce = false;
            }

            //Calling Trigger Animation Function
            TriggerAnimation(characterAnimator);


            //Restting Variables Related To Falling And Landing
            foundFallingPosition = false;
            fallingYaxisPosition = 0;
            landingYaxisPosition = 0;
        }

        //In case Land Animation Was Not Performed But We triggered Falling Animation Like From Stairs Then Perform Normal Landing
        else
        {
            // Covers falls where no falling position was recorded but the fall animation played.
            // The isLanding check keeps it from retriggering every frame while landing.
            if((isGrounded & isPlayingFallAnimation) && isLanding == false)
            {
                NormalLandingToBePerformed = true;
                TriggerAnimation(characterAnimator);
            }
        }
    }

    /// <summary>
    /// Clears jump, fall and land state only after the landing animation event fired and the
    /// animator has returned to the movement blend tree. Both are needed, so a landing isn't cut
    /// short on its first frame.
    /// </summary>
    public void ResettingJumpingAndLandingVariablesWhenLandingAnimationEnds(Animator characterAnimator, 
                                                                            ref bool isJumping, ref bool performingInPlaceJump, ref bool performingMovementJump,
                                                                            ref float onFootStateCurrentSpeedBeforeStartingToJump,
                                                                            ref bool isFalling, ref bool isPlayingFallAnimation)
    {
        //Resetting Jumping And Landing Variables
        if (IsAnimatorPlayingAnimation.IsThisCurrentActiveAnimation(characterAnimator, AnimationClipNames.movementBlendTree) &&
                        LandingAnimationTriggered == true)
        {
            //Jump Variables
            isJumping = false;
            performingInPlaceJump = false;
            performingMovementJump = false;
            stopAddingForwardForce = false;
            onFootStateCurrentSpeedBeforeStartingToJump = 0f;

            //Falling Variables
            isFalling = false;
            isPlayingFallAnimation = false;

            //Landing Variables
            isLanding = false;
            LandingAnimationTriggered = false;
            NormalLandingToBePerformed = false;
            RollLandingToBePerformed = false;
            HardLandingToBePerformed = false;
            // Pushes the cleared flags to the animator so the next landing starts from all three
            // bools false.
            characterAnimator.SetBool(AnimatorParameterNames.performNormalLanding, NormalLandingToBePerformed);
            characterAnimator.SetBool(AnimatorParameterNames.performHardLanding, HardLandingToBePerformed);
            characterAnimator.SetBool(AnimatorParameterNames.performRollLanding, RollLandingToBePerformed);
        }
    }

    //While landing this blocks all movement keys input, else it returns false
    public bool BlockAllMovementInputsWhenLanding()
    {
        if (isLanding)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Called by an animation event, which marks that the landing animation has actually started.
    /// </summary>
    public void TriggerLandingAnimation()
    {
        LandingAnimationTriggered = true;
    }

    /// <summary>
    /// Sets all three bools, including the false ones, so that only the chosen landing transition
    /// is open.
    /// </summary>
    void TriggerAnimation(Animator characterAnimator)
    {
        //Passing Value Of bools To Our Animator's Conditonal Transition
        characterAnimator.SetBool(AnimatorParameterNames.performNormalLanding, NormalLandingToBePerformed);
        characterAnimator.SetBool(AnimatorParameterNames.performHardLanding, HardLandingToBePerformed);
        characterAnimator.SetBool(AnimatorParameterNames.performRollLanding, RollLandingToBePerformed);

        isLanding = true;
        StatesTracking.singleton.SetOnFootState(OnFootStates.LANDING);
    }
}
