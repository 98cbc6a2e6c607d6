using UnityEngine;

/// <summary>
/// Splits on-foot movement into separately called steps (input and turning, target speed and state,
/// speed smoothing, moving and animating, collider size, headroom); the caller supplies the input
/// flags by ref so these steps can clear them.
/// </summary>
public class OnFoot_M2_NormalMovement : MonoBehaviour
{
    [Header("On-Foot Movement Speed")]
    [SerializeField] [ReadOnly] public float walkSpeed = 3f;
    [SerializeField] [ReadOnly] float runSpeed = 6f;
    [SerializeField] [ReadOnly] float sprintSpeed = 10f;
    [SerializeField] [ReadOnly] float crouchSpeed = 3f;

    [Header("On-Foot Movement Player Control InAir")]
    [SerializeField] [Range(0, 1)] float airControlPercent = 0.2f;

    [ReadOnly] public float targetSpeed;
    [ReadOnly] public float previousTargetSpeed;
    [ReadOnly] public float currentSpeed;
    Vector2 input;
    Vector2 inputDir;
    [Header("For Debugging")]
    [SerializeField] bool drawRoofDetectionRaysWhileCrouching;
    [SerializeField][ReadOnly] bool cannotStandUpFromCrouching;
    public void HandlingMovementInputAndRotation(float input_HorizontalFoot, float input_VerticalFoot, Transform cameraTransform, Transform characterTransform, Animator characterAnimator, bool isGrounded)
    {
        // Only proceed with HandlingMovementInputAndRotation, if the Player's is NOT Playing the Animation: "Sprint To Stop".
        if (IsSprintToStopAnimationBeingPlayed(characterAnimator))
        {
            return;
        }

        // Raw input is kept unnormalized so the idle check and the pressed keys stay separate from
        // inputDir, which is the unit direction used for turning and speed scaling.
        input = new Vector2(input_HorizontalFoot, input_VerticalFoot);
        inputDir = input.normalized;

        if (inputDir != Vector2.zero)
        {
            // Atan2(x, y) gives the angle measured from forward, so input (1, 0) adds 90 degrees
            // to the camera yaw and the character faces camera-right.
            float targetRotation = Mathf.Atan2(inputDir.x, inputDir.y) * Mathf.Rad2Deg + cameraTransform.eulerAngles.y;
            // Only yaw is written, so any pitch or roll on the character is cleared each turn;
            // airborne turning slows down through GetModifiedSmoothTime.
            characterTransform.eulerAngles = Vector3.up * Mathf.SmoothDampAngle(characterTransform.eulerAngles.y, targetRotation, ref directionChangeSmoothVelocity, GetModifiedSmoothTime(isGrounded, directionChangeSmoothTime));
        }
    }
    [Header("On-Foot Movement Rotation Smoothness")]
    [SerializeField] float directionChangeSmoothTime = 0.2f;
    float directionChangeSmoothVelocity;


    public void IfNoMovementInputThenUpdateTargetSpeedAndStatesToIdleState(ref bool input_IsCrouching, ref bool input_IsWalking, ref bool input_IsSprinting)
    {
        // Handle the Initial Update whenever NO movement input is detected.
        if (input == Vector2.zero )
        {
            // Passing 0 keeps the speed that was reached as previousTargetSpeed, which the
            // animator and the jump code read afterwards.
            UpdateTargetSpeed(0);
            input_IsWalking = false;
            input_IsSprinting = false;

            // Crouching is left unchanged here, so a crouch still held while idle picks
            // CROUCHING_IDLE.
            if (input_IsCrouching)
            {
                StatesTracking.singleton.SetOnFootState(OnFootStates.CROUCHING_IDLE);
            }
            else
            {
                StatesTracking.singleton.SetOnFootState(OnFootStates.IDLE);
            }

        }
    }


    /// <summary>
    /// Checks run in the order crouch, walk, sprint, and each later block can overwrite the target
    /// speed of an earlier one; running is the fallback only when all three flags end up false.
    /// </summary>
    public void IfThereIsAnyMovementInputThenUpdateTargetSpeedAndStatesAccordingly(ref bool input_IsCrouching, ref bool input_IsWalking, ref bool input_IsSprinting)
    {
        // This detects when the Player is Moving and If so, finds which Speed it should be moving at; 

        if (input != Vector2.zero)
        {
            ///////// Handle First Priority Inputs and States (Crouching) /////////

            if (input_IsCrouching)
            {
                //If we are Already doing these options at a higher priority case, Disable this case;
                if (input_IsWalking && StatesTracking.singleton.getCurrentOnFootState() != OnFootStates.WALKING)
                {
                    // A walk request that arrives while crouching turns crouch off and leaves for
                    // this frame, and the walk block sets the speed on the next call.
                    StatesTracking.singleton.SetOnFootState(OnFootStates.WALKING);
                    input_IsCrouching = false;
                    return;
                }
                if (input_IsSprinting && StatesTracking.singleton.getCurrentOnFootState() != OnFootStates.SPRINTING)
                {
                    StatesTracking.singleton.SetOnFootState(OnFootStates.SPRINTING);
                    input_IsCrouching = false;
                    return;
                }

                //If we Don't need to Hold down any Keys to do certain actions in this case, Don't Hold them down, Don't Save them;
                if (!ControlsSettings.singleton
                        .getIsWalkTypeHold())
                {
                    // A toggle-type walk or sprint press is used up here, so it does not carry
                    // into the next frame.
                    input_IsWalking = false;
                }
                if (!ControlsSettings.singleton
                        .getIsSprintTypeHold())
                {
                    input_IsSprinting = false;
                }

                //Continue with the rest of the Code Specific to this Case;
                UpdateTargetSpeed(crouchSpeed * inputDir.magnitude);
                StatesTracking.singleton.SetOnFootState(OnFootStates.CROUCHING);

            }

            ///////// Handle Second Priority Inputs and States (Walking) /////////

            if (input_IsWalking)
            {
                //If we are Already doing these options at a higher priority case, Disable this case;
                if (input_IsSprinting && StatesTracking.singleton.getCurrentOnFootState() != OnFootStates.SPRINTING)
                {
                    StatesTracking.singleton.SetOnFootState(OnFootStates.SPRINTING);
                    input_IsWalking = false;
                    return;
                }
                if (input_IsCrouching && StatesTracking.singleton.getCurrentOnFootState() != OnFootStates.CROUCHING)
                {
                    StatesTracking.singleton.SetOnFootState(OnFootStates.CROUCHING);
                    input_IsWalking = false;
                    return;
                }
                
                //If we Don't need to Hold down any Keys to do certain actions in this case, Don't Hold them down, Don't Save them;
                if (!ControlsSettings.singleton.getIsSprintTypeHold())
                {
                    input_IsSprinting = false;
                }
                if (!ControlsSettings.singleton.getIsCrouchTypeHold())
                {
                    input_IsCrouching = false;
                }

                //Continue with the rest of the Code Specific to this Case;
                UpdateTargetSpeed(walkSpeed * inputDir.magnitude);
                StatesTracking.singleton.SetOnFootState(OnFootStates.WALKING);

            }

            ///////// Handle Third Priority Inputs and States (Sprinting) /////////

            if (input_IsSprinting)
            {
                //If we are Already doing these options at a higher priority case, Disable this case;
                if (input_IsWalking && StatesTracking.singleton.getCurrentOnFootState() != OnFootStates.WALKING)
                {
                    StatesTracking.singleton.SetOnFootState(OnFootStates.WALKING);
                    input_IsSprinting = false;
                    return;
                }
                if (input_IsCrouching && StatesTracking.singleton.getCurrentOnFootState() != OnFootStates.CROUCHING)
                {
                    StatesTracking.singleton.SetOnFootState(OnFootStates.CROUCHING);
                    input_IsSprinting = false;
                    return;
                }
                
                //If we Don't need to Hold down any Keys to do certain actions in this case, Don't Hold them down, Don't Save them;
                if (!ControlsSettings.singleton.getIsWalkTypeHold())
                {
                    input_IsWalking = false;
                }
                if (!ControlsSettings.singleton.getIsCrouchTypeHold())
                {
                    input_IsCrouching = false;
                }

                //Continue with the rest of the Code Specific to this Case;
                UpdateTargetSpeed(sprintSpeed * inputDir.magnitude);
                StatesTracking.singleton.SetOnFootState(OnFootStates.SPRINTING);

            }

            ///////// If there is Movement Input, But no other Movement Input Keys are being Pressed or Held Down, 
            /////////  Then Just Run as the Default Movement Speed - Last Priority                              /////////
            if (!input_IsCrouching && !input_IsWalking && !input_IsSprinting)
            {
                // With an analog stick, magnitude can be below 1, so a half push gives half of
                // runSpeed, for example 6 * 0.5 = 3.
                UpdateTargetSpeed(runSpeed * inputDir.magnitude);
                StatesTracking.singleton.SetOnFootState(OnFootStates.RUNNING);
            }

        }
    }


    /// <summary>
    /// Exact float comparison: previousTargetSpeed changes only on a real change, so calling this
    /// again with the same value every frame keeps the older previous speed.
    /// </summary>
    private void UpdateTargetSpeed(float newTargetSpeed)
    {
        if (newTargetSpeed != targetSpeed)
        { 
            // Update what the Target Speed was the Previous Target Speed
            previousTargetSpeed = targetSpeed;
            
            // Update the Target Speed to the New Target Speed - the Parameter that this method took on.
            targetSpeed = newTargetSpeed;
        }

    }


    [Header("On-Foot Movement Speed Smoothness")]
    [SerializeField] float idleToWalkSpeedSmoothTime = 30f;
    [SerializeField] float idleToCrouchSpeedSmoothTime = 30f;
    [SerializeField] float movementSpeedSmoothTime = 5f;
    [SerializeField] float WalkToIdleSpeedSmoothTime = 8f;
    [SerializeField] float CrouchToIdleSpeedSmoothTime = 8f;
    [SerializeField] float RunToIdleSpeedSmoothTime = 1.2f;
    [SerializeField] float SprintToIdleSpeedSmoothTime = 10f;
    [SerializeField] float HigherSpeedToCrouchSpeedSmoothTime = 3f;
    /// <summary>
    /// Order matters: the jump carry-over comes first, then the idle decay or acceleration
    /// branches, and the crouch clamp at the end runs after any of them.
    /// </summary>
    public void SmoothlyUpdatingCurrentSpeedToTargetSpeed(ref bool input_IsCrouching, bool isGrounded, float onFootStateCurrentSpeedBeforeStartingToJump, bool stopAddingForwardForce)
    {
        // Updating the Current Speed of the State based on a Smoothstep function.
        if (onFootStateCurrentSpeedBeforeStartingToJump > 0 && !stopAddingForwardForce)
        {
            // While the jump carries momentum, speed is pinned to the take-off speed, and the
            // previous target is held equal to the target, so no speed change reaches the animator.
            currentSpeed = onFootStateCurrentSpeedBeforeStartingToJump;
            previousTargetSpeed = targetSpeed;

        }
        else
        {
            // This If Statement Updates the current Movement Speed With a Smoothstep Function when the player is Idle.
            if (targetSpeed == 0)
            {
                // Bands are picked by the current speed, so a stop from a sprint decays with the
                // sprint rate until the speed falls under runSpeed, then uses the run rate.
                if (currentSpeed <= crouchSpeed && input_IsCrouching)
                {
                    currentSpeed = Mathf.Lerp(currentSpeed, targetSpeed, GetModifiedSmoothRate(isGrounded, CrouchToIdleSpeedSmoothTime) * Time.deltaTime);
                } 
                else if (currentSpeed <= walkSpeed)
                {
                    currentSpeed = Mathf.Lerp(currentSpeed, targetSpeed, GetModifiedSmoothRate(isGrounded, WalkToIdleSpeedSmoothTime) * Time.deltaTime);

                }
                else if (currentSpeed <= runSpeed)
                {
                    currentSpeed = Mathf.Lerp(currentSpeed, targetSpeed, GetModifiedSmoothRate(isGrounded, RunToIdleSpeedSmoothTime) * Time.deltaTime);
                }
                else if (currentSpeed <= sprintSpeed)
                {
                    currentSpeed = Mathf.Lerp(currentSpeed, targetSpeed, GetModifiedSmoothRate(isGrounded, SprintToIdleSpeedSmoothTime) * Time.deltaTime);
                }

            }
            // This If Statement Updates the current Crouch Speed With a Lerp Function when the player is Crouching and Trying to Move.
            else if (input_IsCrouching && currentSpeed < crouchSpeed - 0.1f)
            {
                currentSpeed = Mathf.Lerp(currentSpeed, crouchSpeed, GetModifiedSmoothRate(isGrounded, idleToCrouchSpeedSmoothTime) * Time.deltaTime);
            }
            // This If Statement Updates the current Walk/Run Speed With a Lerp Function when the player is Walking and Trying to Run.
            else if (currentSpeed < walkSpeed - 0.1f)
            {
                currentSpeed = Mathf.Lerp(currentSpeed, walkSpeed, GetModifiedSmoothRate(isGrounded, idleToWalkSpeedSmoothTime) * Time.deltaTime);

            }
            // This If Statement Updates the Current Speed With a SmoothStep Function when the player is Walking or Running or Sprinting and Trying to change speed.
            else if (targetSpeed >= walkSpeed)
            {
                // SmoothStep with t = 5 * 0.016 ≈ 0.08 moves only about 2% of the gap per frame,
                // because its eased curve is very flat near 0.
                currentSpeed = Mathf.SmoothStep(currentSpeed, targetSpeed, GetModifiedSmoothRate(isGrounded, movementSpeedSmoothTime) * Time.deltaTime);

            }
            // Make sure the Crouch Speed doesn't exceed the Allowed Crouch Speed, if the Player Wants to Crouch either before or while moving.
            if (input_IsCrouching && currentSpeed > crouchSpeed)
            {
                // This runs after any acceleration branch, so a crouch started at run speed is
                // pulled down toward crouchSpeed instead of being cut off at once.
                currentSpeed = Mathf.Lerp(currentSpeed, crouchSpeed, GetModifiedSmoothRate(isGrounded, HigherSpeedToCrouchSpeedSmoothTime) * Time.deltaTime);

            }
        }
    }

    
    public void HandlingActualMovementAndAnimation(CharacterController characterController, Animator characterAnimator, Transform characterTransform, ref bool input_IsCrouching)
    {
        // Movement always goes along the character's forward axis; direction comes only from the
        // rotation set in HandlingMovementInputAndRotation.
        characterController.Move(characterTransform.forward * currentSpeed * Time.deltaTime);

        // Communicating the Correct Values to the Animator so it can update the correct animations.
        characterAnimator.SetFloat(AnimatorParameterNames.movementSpeed, currentSpeed);
        // The cast to int truncates, so a stick-scaled speed of 4.5 reaches the animator as 4.
        characterAnimator.SetInteger(AnimatorParameterNames.targetSpeed, (int)targetSpeed);
        characterAnimator.SetInteger(AnimatorParameterNames.previousTargetSpeed, (int)previousTargetSpeed);
        characterAnimator.SetBool(AnimatorParameterNames.isCrouching, input_IsCrouching);

        // Update the Blending Tree Speed value to be equal to RunSpeed when the Current Speed is equal or greater than RunSpeed
        //    - so as to avoid Blending Between stuttered Jog Animations as the Player Accelerates (speeds above Run).
        if (currentSpeed > runSpeed)
        {
            characterAnimator.SetFloat(AnimatorParameterNames.verticalStrafing, runSpeed);
        }
        else
        {
            characterAnimator.SetFloat(AnimatorParameterNames.verticalStrafing, currentSpeed);
        }
    }



    public void UpdatePlayerColliderSizeSmoothly(CharacterController characterController, ref bool input_IsCrouching)
    {
        // When Crouching, make the Collider shorter so the Character is able to fit under obstacles such as Walls or Roofs;
        if (input_IsCrouching)
        {
            // Height minus the center gives the bottom: 0.8 - 1.3/2 = 0.15 when crouched and 1 -
            // 1.7/2 = 0.15 when standing, so the feet stay at the same level in both sizes.
            characterController.height = 1.3f;
            characterController.center = new Vector3(0, 0.8f, 0.05f);
        }
        else
        {
            characterController.height = 1.7f;
            characterController.center = new Vector3(0, 1f, 0.05f );
        }
    }


    public void OnlyStandupFromCrouchWhenHaveEnoughSpaceAbovePlayer(ref bool input_IsCrouching)
    {
        if (input_IsCrouching)
        {
            // Detect for any objects above the player;
            Vector3 rayOrigin = new Vector3(transform.position.x, transform.position.y + 0.9f, transform.position.z);
            Vector3 rayDirection = transform.up;
            // The ray is cast 0.25 forward from a point 0.9 above the feet and reaches 1 unit, a
            // little above the standing collider's top, so only a collider that close blocks standing.
            cannotStandUpFromCrouching = Physics.Raycast(rayOrigin + transform.forward * 0.25f, rayDirection, 1f); 

            if (drawRoofDetectionRaysWhileCrouching)
            {
                // DrawRay draws a line as long as the direction vector, 1 unit, as the cast reaches.
                Debug.DrawRay(rayOrigin + transform.forward * 0.25f, rayDirection, Color.cyan); 
            }

        }

    }


    public void IfNotGroundedThenResetAllCrouchInputTogglesToFalse(bool isGrounded, ref bool input_IsCrouching)
    {
        if (!isGrounded)
        {
            input_IsCrouching = false;
        }
    }


    /// <summary>
    /// Returns the result of the latest headroom raycast; that result is only updated while
    /// crouching.
    /// </summary>
    public bool CannotStandupFromCrouching()
    {
        // if we detect roof above the player, we are not told not to not stand up even though the hold down crouch key might be let go.
        // This is where we check for this detection. 
        if (cannotStandUpFromCrouching)
        {
            return true;
        }
        return false;
    }


    /////////////////////////////// HELPER METHODS ///////////////////////////////
    ////IsSprintToStopAnimationBeingPlayed
    private bool IsSprintToStopAnimationBeingPlayed(Animator characterAnimator)
    {
        // Blocks turning and input for the whole stop animation, including the blends into it and
        // back out of it.
        if (
               IsAnimatorPlayingAnimation.IsAnimatorPlayingThisAnimation(characterAnimator, AnimationClipNames.sprintToStop)
            || IsAnimatorPlayingAnimation.IsAnimatorTransitioningFromThisStateToThatState(characterAnimator, AnimationClipNames.movementBlendTree, AnimationClipNames.sprintToStop)
            || IsAnimatorPlayingAnimation.IsAnimatorTransitioningFromThisStateToThatState(characterAnimator, AnimationClipNames.sprintToStop, AnimationClipNames.movementBlendTree)
            )
        {
            return true;
        }

        return false;
    }


    //A function to Make Sure that we only affect the Air Control when we are Airborne;
    private float GetModifiedSmoothTime(bool isGrounded, float smoothTime)
    {
        if (isGrounded)
        {
            return smoothTime;
        }


        // A zero percent would divide by zero; MaxValue as the SmoothDampAngle time means no
        // turning in the air.
        if (airControlPercent == 0)
        {
            return float.MaxValue;
        }
        
        // Example: 0.2 / 0.2 = 1 s of SmoothDamp time in the air.
        return smoothTime / airControlPercent;
    }

    // The Lerp and SmoothStep callers pass a rate, not a time, so air control scales it down
    // instead, for example 8 * 0.2 = 1.6.
    private float GetModifiedSmoothRate(bool isGrounded, float smoothRate)
    {
        if (isGrounded)
        {
            return smoothRate;
        }

        return smoothRate * airControlPercent;
    }



}
