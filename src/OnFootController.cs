using UnityEngine;

/// <summary>
/// Drives the on-foot modules in a fixed order. Physics-rate checks run in FixedUpdate and
/// per-frame movement in Update. Input arrives through InputManager events.
/// </summary>
public class OnFootController : MonoBehaviour
{
    #region Declaration of Input Variables
    private float input_HorizontalFoot;
    private float input_VerticalFoot;
    private bool input_IsWalking;
    private bool input_IsSprinting;
    private bool input_IsCrouching;
    private bool input_JumpNow;

    #endregion

    //Character Controller Controling Transform Of The Player
    #region Declaring And Assigning References

    [Header("References")]
    Transform characterTransform;
    Transform cameraTransform;
    Animator characterAnimator;
    CharacterController characterController;

    #endregion

    #region OnFoot Modules
    /*
     * We will be managing the On-Foot Character using the following Modules:
     * Module 1 OnFoot_M1_GroundCheckAndGravity
     * Module 2 OnFoot_M2_NormalMovement
     * Module 3 OnFoot_M3_StrafeMovement
     * Module 4 OnFoot_M4_Jump
     * Module 5 OnFoot_M5_Fall
     * Module 6 OnFoot_M6_Land
     */
    [Header("On Foot Modules")]

    [SerializeField]
    OnFoot_M1_GroundCheckAndGravity onFootGroundCheckAndGravity;

    [SerializeField]
    OnFoot_M2_NormalMovement onFootNormalMovement;

    [SerializeField]
    OnFoot_M3_StrafeMovement onFootStrafeMovement;

    [SerializeField]
    OnFoot_M4_Jump onFootJump;

    [SerializeField]
    OnFoot_M5_Fall onFootFall;

    [SerializeField]
    OnFoot_M6_Land onFootLand;

    [SerializeField]
    OnFoot_M2_FootIKPlacement onFootIKPlacement;

    #endregion

    //We use these to update the on-foot and vehicle states when this controller is switched off or on
    private void OnDisable()
    {
        StatesTracking.singleton.SetOnFootState(OnFootStates.ON_VEHICLE);
    }
    private void OnEnable()
    {
        StatesTracking.singleton.SetVehicleState(VehicleStates.OFF_VEHICLE);
    }

    void Awake()
    {
        cameraTransform = Camera.main.transform;
        characterTransform = transform;
        characterAnimator = GetComponent<Animator>();
        characterController = GetComponent<CharacterController>();
    }

    void Start()
    {
        StatesTracking.singleton.SetOnFootState(OnFootStates.IDLE);
        SubscribeInputManagerEvents();
    }

    /// <summary>
    /// Grounding, edge unsticking and the headroom check for standing up run at the physics rate.
    /// Update reads their latest results.
    /// </summary>
    void FixedUpdate()
    {
        onFootGroundCheckAndGravity.UpdateIsGrounded(characterAnimator);

        onFootGroundCheckAndGravity.CheckIfPlayerCapsuleColliderIsStuckOnEdgeThenUnstuckingHim(onFootFall.isFalling);

        onFootNormalMovement.OnlyStandupFromCrouchWhenHaveEnoughSpaceAbovePlayer(ref input_IsCrouching);

        onFootIKPlacement.FixedUpdateMethod_IKFeetGrounding(characterAnimator, onFootGroundCheckAndGravity.groundCheckingLayers);
    }

    void OnAnimatorIK(int layerIndex)
    {
        onFootIKPlacement.OnAnimatorIK_IKFeetGrounding(characterAnimator, onFootGroundCheckAndGravity.groundAngle);
    }

    /// <summary>
    /// Order matters. Gravity comes first so movement uses the current vertical velocity. Fall is
    /// checked before Land so a fall started this frame is seen by the landing logic.
    /// </summary>
    void Update()
    {
        ApplyGravity();

        Movement();

        Jump();

        Fall();

        Land();
    }

    void ApplyGravity()
    {
        onFootGroundCheckAndGravity.ApplyCharacterFallingGravity(characterController, onFootJump.isJumping);
    }

    void Movement()
    {
        //If Strafing Is Active Then Perform Strafe Movement Else Perform Normal Movement
        onFootStrafeMovement.EnableDisableStrafingAnimationLayer(characterAnimator);

        // Strafing and normal movement are exclusive each frame. Only normal movement handles
        // crouch, colliders and jump-speed carryover.
        if (onFootStrafeMovement.IsStrafingEnabled())
        {
            //Getting Controls Input Info And Updating Target Speed According To It
            onFootStrafeMovement.StrafeMovement_UpdateTargetSpeedAndOnFootState(input_HorizontalFoot, input_VerticalFoot, input_IsWalking);

            //Handling Movement Input By Running Animation Of Strafe Movement Blend Tree Same As Normal Movement
            onFootStrafeMovement.StrafeMovement_HandlingMovementInput(input_HorizontalFoot, input_VerticalFoot, characterAnimator);

            //Handling Movement Rotation Of Player A bit Different From Calling Player To Aim In Direction Of Movement
            onFootStrafeMovement.StrafeMovement_HandlingMovementRotation(cameraTransform, characterTransform);

            //Actually Using Character Controller's Move Function With Velocity + Gravity To Move Player
            onFootStrafeMovement.StrafeMovement_HandlingActualMovementAndAnimation(characterAnimator, characterController);
        }
        else
        {
            //Handling Normal Movement Input In Different Animation Different From How Strafing Movement Works
            onFootNormalMovement.HandlingMovementInputAndRotation(input_HorizontalFoot, input_VerticalFoot, cameraTransform, characterTransform, characterAnimator, onFootGroundCheckAndGravity.isGrounded);

            //If There's Any Input Then Update targetSpeed Accordingly
            onFootNormalMovement.IfThereIsAnyMovementInputThenUpdateTargetSpeedAndStatesAccordingly(ref input_IsCrouching, ref input_IsWalking, ref input_IsSprinting);

            //If There's Any No Movement Input Then Update targetSpeed To 0 And Go Back To IDLE New State
            onFootNormalMovement.IfNoMovementInputThenUpdateTargetSpeedAndStatesToIdleState(ref input_IsCrouching, ref input_IsWalking, ref input_IsSprinting);

            //Smoothly Updating currentSpeed To targetSpeed
            onFootNormalMovement.SmoothlyUpdatingCurrentSpeedToTargetSpeed(ref input_IsCrouching, onFootGroundCheckAndGravity.isGrounded, 
                                                                                onFootJump.onFootStateCurrentSpeedBeforeStartingToJump, onFootLand.stopAddingForwardForce);

            //Actually Using Character Controller's MOve Function With Velocity + Gravity To Move Player In Input Direction + Facing In Mouse Direction
            onFootNormalMovement.HandlingActualMovementAndAnimation(characterController, characterAnimator, characterTransform, ref input_IsCrouching);

            //Updating Player Colldier Size And Position When Crouching Smoothly + Checking If We Have Enough Distance Between Stand / Collider To Standup From Crouch To Not Just Forcefully Snap Player To Standing Up
            onFootNormalMovement.UpdatePlayerColliderSizeSmoothly(characterController, ref input_IsCrouching);

            //If We Are Not Grounded Then Set Input_IsCrouching To False So We Don't Continue Crouching After Landing If We were Holding Crouch When Falling
            onFootNormalMovement.IfNotGroundedThenResetAllCrouchInputTogglesToFalse(onFootGroundCheckAndGravity.isGrounded, ref input_IsCrouching);
        }
    }

    void Jump()
    {
        //Standup Immediately When Pressed Jump Before Crouching
        onFootJump.StandUpIfPressedJumpKeyWhileCrouching(input_JumpNow, ref input_IsCrouching);

        //If We Are Landing Block Jumping Otherwise Check For Jumping Input And Perform Jump
        onFootJump.BlockOrUnblockJumpingDependingOnSituation();

        //Triggering Jump Take Off Animation After We Have Actually Jumped
        onFootJump.TriggerJumpTakeOffAnimation(input_JumpNow, characterAnimator, onFootNormalMovement.currentSpeed, onFootStrafeMovement.IsStrafingEnabled());

        //Applying Jump Force - Applying back inital velocity plus actual jump force to maintain player's velocity
        onFootJump.ApplyJumpForce(ref onFootGroundCheckAndGravity.gravitationalVelocity);

    }

    void Fall()
    {
        //Checks If Character State - Either Grounded For On Sloped Mesh or Falling After Jumping Or Walking Over Unstable Mesh 
        /* When Falling, Use AnimEvent_Falling() & AnimEvent_IsPlayingFallAnimation() On Falling_Idle Animation
         * And Use AnimEvent_ApplyJumpForce() Animation So That We Don't Fall Immediately, We Only Fall After Event From Animation When Player Is About To Fall
         */
        onFootFall.UpdateIsFalling(onFootGroundCheckAndGravity.gravitationalVelocity, onFootGroundCheckAndGravity.isGrounded, ref onFootJump.isJumping);
    }

    void Land()
    {
        //Performs Landing If We Are Grounded And Not Move Landing In Slope 
        onFootLand.PerformLanding(onFootGroundCheckAndGravity.isGrounded, onFootFall.isFalling, onFootNormalMovement.targetSpeed, characterAnimator, onFootFall.isPlayingFallAnimation);

        //Basically Resetting Jumping And Landing Stuffs When We Are Done Landing
        onFootLand.ResettingJumpingAndLandingVariablesWhenLandingAnimationEnds(characterAnimator, ref onFootJump.isJumping, ref onFootJump.performingInPlaceJump, ref onFootJump.performingMovementJump,
            ref onFootJump.onFootStateCurrentSpeedBeforeStartingToJump, ref onFootFall.isFalling, ref onFootFall.isPlayingFallAnimation);
    }


    /// <summary>
    /// Subscribed in Start and never removed here.
    /// </summary>
    void SubscribeInputManagerEvents()
    {
        InputManager.singleton.OnHorizontalFootPressed += InputManagerEvent_OnHorizontalFootPressed;
        InputManager.singleton.OnVerticalFootPressed += InputManagerEvent_OnVerticalFootPressed;

        InputManager.singleton.OnWalkPressed += InputManagerEvent_OnWalkPressed;
        InputManager.singleton.OnSprintPressed += InputManagerEvent_OnSprintPressed;
        InputManager.singleton.OnCrouchPressed += InputManagerEvent_OnCrouchPressed;

        InputManager.singleton.OnJumpPressed += InputManagerEvent_OnJumpPressed;
    }

    #region InputManagerEvents

    //A or D
    void InputManagerEvent_OnHorizontalFootPressed(float inputVal)
    {
        // Both axes are zeroed while an in-place jump or a landing is active, so movement stops
        // instead of keeping the last value.
        if (onFootJump.BlockAllMovementInputsWhenPerforminInPlaceJump() || onFootLand.BlockAllMovementInputsWhenLanding())
        {
            input_HorizontalFoot = 0f;
        }
        else
        {
            input_HorizontalFoot = inputVal;
        }
    }

    //W or S
    void InputManagerEvent_OnVerticalFootPressed(float inputVal)
    {
        if (onFootJump.BlockAllMovementInputsWhenPerforminInPlaceJump() || onFootLand.BlockAllMovementInputsWhenLanding())
        {
            input_VerticalFoot = 0f;
        }
        else
        {
            // During a movement jump, forward input is forced to 1 so the character keeps going
            // even if W is released.
            if (onFootJump.AddForwardForceWhenPerfromingMovementJump(onFootLand.stopAddingForwardForce, characterAnimator))
            {
                input_VerticalFoot = 1f;
            }
            else
            {
                input_VerticalFoot = inputVal;
            }
        }

    }

    //Clicking Walk Key
    void InputManagerEvent_OnWalkPressed(bool isKeyBeingPressed, bool isKeyPressed)
    {
        //If We Are Unable To Stand Up To Cancel Crouch Then Keep Player Crouch Else Perform Walk
        if (onFootNormalMovement.CannotStandupFromCrouching())
        {
            input_IsWalking = false;
            return;
        }
        else
        {
            //IF Walk Key Is Hold - Constant if m holding, continue walking else stop walking.
            if (ControlsSettings.singleton.getIsWalkTypeHold())
            {
                input_IsWalking = isKeyBeingPressed;
            }
            else
            {
                // - Toggle - If I Didn't Walk, Walk. If I Walked, Stop Walking After Every Click.
                if (isKeyPressed == true)
                {
                    input_IsWalking = !input_IsWalking;
                }
            }
        }
    }

    //Clicking Sprint Key
    void InputManagerEvent_OnSprintPressed(bool isKeyBeingPressed, bool isKeyPressed)
    {
        //If We Are Unable To Stand Up To Cancel Crouch Then Keep Player Crouch Else Perform Sprint
        if (onFootNormalMovement.CannotStandupFromCrouching())
        {
            input_IsSprinting = false;
            return;
        }
        else
        {
            //IF Sprint Key Is Hold - Constant if m holding, continue running else stop running.
            if (ControlsSettings.singleton.getIsSprintTypeHold())
            {
                input_IsSprinting = isKeyBeingPressed;
            }
            else
            {
                // - Toggle - If I Didn't Sprint, Sprint. If I Sprinted, Stop Sprinting After Every Click.
                if (isKeyPressed == true)
                {
                    input_IsSprinting = !input_IsSprinting;
                }
            }
        }
    }

    void InputManagerEvent_OnCrouchPressed(bool isKeyBeingPressed, bool isKeyPressed)
    {
        //If We Are Unable To Stand Up To Cancel Crouch Then Keep Player Crouch
        if (onFootNormalMovement.CannotStandupFromCrouching())
        {
            input_IsCrouching = true;
        }
        else
        {
            //IF Crouch Key Is Hold - Constant if I'm holding, continue crouched
            if (ControlsSettings.singleton.getIsCrouchTypeHold())
            {
                input_IsCrouching = isKeyBeingPressed;
            }
            else
            {
                // - Toggle - If I Didn't Crouch, Crouch. If I Crouched, Don't Crouch After Every Click.
                if (isKeyPressed == true)
                {
                    input_IsCrouching = !input_IsCrouching;
                }
            }
        }
    }

    //Clicking Jump Key
    void InputManagerEvent_OnJumpPressed(bool isKeyPressed)
    {
        //If We Are Unable To Stand Up To Cancel Crouch Then Can't Jump Else Perform Jump
        if (onFootNormalMovement.CannotStandupFromCrouching())
        {
            input_JumpNow = false;
        }
        else
        {
            input_JumpNow = isKeyPressed;
        }
    }


    /// <summary>
    /// Animation event handlers below are called by name from animation clips, so renaming them
    /// breaks those events.
    /// </summary>
    public void AnimEvent_ApplyJumpForce()
    {
        onFootJump.checkIfAnimationReachesCorrectPointThenApplyJumpForce();
    }

    /// <summary>
    /// Falling is set by the clip, not by physics, so the fall starts at the chosen animation
    /// point.
    /// </summary>
    public void AnimEvent_Falling()
    {
        onFootFall.isFalling = true;
    }

    public void AnimEvent_IsPlayingFallAnimation()
    {
        onFootFall.isPlayingFallAnimation = true;
    }

    public void AnimEvent_LandingAnimationTriggered()
    {
        onFootLand.TriggerLandingAnimation();
    }

    #endregion
}
