using UnityEngine;

/// <summary>
/// While strafing, the character keeps facing the camera and moves along its local X and Z, with
/// separate smoothed speeds per axis that feed the strafe blend parameters.
/// </summary>
public class OnFoot_M3_StrafeMovement : MonoBehaviour
{



    [Header("On-Foot Strafe Movement Speed")]
    [SerializeField] [ReadOnly] int strafeWalkSpeed = 3;
    [SerializeField] [ReadOnly] int strafeRunSpeed = 6;



    [Header("On-Foot Strafe Movement Rotation Smoothness")]
    [SerializeField] [ReadOnly] float directionChangeSmoothTime = 0.05f;

    [Header("On-Foot Strafe Movement Speed Smoothness")]
    [SerializeField] [ReadOnly] float idleToWalkSpeedSmoothTime = 10f;
    [SerializeField] [ReadOnly] float walkToRunSpeedSmoothTime = 5f;
    [SerializeField] [ReadOnly] float WalkToIdleSpeedSmoothTime = 8f;
    [SerializeField] [ReadOnly] float RunToIdleSpeedSmoothTime = 1.2f;

    [Header("On-Foot Strafe Movement Enable / Disable Smoothness")]
    [SerializeField] float enableDisableStrafeAnimationSmoothTime = 8f;

    [Header("On-Foot Strafing Info")]
    [SerializeField] [ReadOnly] bool isStrafing = false;
    [SerializeField] [ReadOnly] float currentHorSpeed = 0;
    [SerializeField] [ReadOnly] float currentVerSpeed = 0;
    [SerializeField] [ReadOnly] int targetSpeed;
    /// <summary>
    /// Strafing has no sprint or crouch; speed is only 0, walk or run.
    /// </summary>
    public void StrafeMovement_UpdateTargetSpeedAndOnFootState(float input_HorizontalFoot, float input_VerticalFoot, bool input_IsWalking)
    {

        // If there is no Movement Input from Player: Keyboard: WSAD & Cursor Key. Controller: Left Joystick
        if (input_HorizontalFoot == 0 && input_VerticalFoot == 0)
        {
            // Set target Movement Speed to Idle
            targetSpeed = 0;

            // Activate the Idle state in OnFootStates Enum / Set it as Active Onfoot State to Track
            StatesTracking.singleton.SetOnFootState(OnFootStates.IDLE);
        }
        // If there IS Movement Input from Player: Keyboard: WSAD & Cursor Key. Controller: Left Joystick
        else
        {

            // If the Player wants to Walk, Set Walk as Targetspeed; Else Set Run as Targetspeed;
            if (input_IsWalking)
            {
                targetSpeed = strafeWalkSpeed;

                // Activate the Walk state in OnFootStates Enum / Set it as Active Onfoot State to Track
                StatesTracking.singleton.SetOnFootState(OnFootStates.WALKING);
            }
            else
            {
                targetSpeed = strafeRunSpeed;

                // Activate the Run state in OnFootStates Enum / Set it as Active Onfoot State to Track
                StatesTracking.singleton.SetOnFootState(OnFootStates.RUNNING);
            }

        }
    }


    public void StrafeMovement_HandlingMovementInput(float input_HorizontalFoot, float input_VerticalFoot, Animator characterAnimator)
    {

        //////////////////// Smoothing Movement Speed on Horizontal and Vertical Axis' ////////////////////
        /// Smoothing Movement on the Horizontal(Right & Left)
        // When there is no Player Horizontal Movenment Input
        if (input_HorizontalFoot == 0)
        {
            // When there was Right Hor. Input, but now there is no input
            if (currentHorSpeed > 0)
            {
                // When Walking
                if (currentHorSpeed <= strafeWalkSpeed)
                {
                    // Smoothing starts from the animator's current value, not from
                    // currentHorSpeed, so anything else that writes this parameter also moves the
                    // start point.
                    currentHorSpeed = Mathf.Lerp(characterAnimator.GetFloat(AnimatorParameterNames.horizontalStrafing), targetSpeed * input_HorizontalFoot, WalkToIdleSpeedSmoothTime * Time.deltaTime);
                }
                // When Running
                else if (currentHorSpeed <= strafeRunSpeed)
                {
                    // A speed past strafeRunSpeed falls in no band and stays where it is; with
                    // targetSpeed at 6 this is never reached.
                    currentHorSpeed = Mathf.Lerp(characterAnimator.GetFloat(AnimatorParameterNames.horizontalStrafing), targetSpeed * input_HorizontalFoot, RunToIdleSpeedSmoothTime * Time.deltaTime);
                }
            } 
            // When there was Left Hor. Input, but now there is no input
            else if (currentHorSpeed < 0)
            {
                // When Walking
                if (currentHorSpeed >= -strafeWalkSpeed)
                {
                    currentHorSpeed = Mathf.Lerp(characterAnimator.GetFloat(AnimatorParameterNames.horizontalStrafing), targetSpeed * input_HorizontalFoot, WalkToIdleSpeedSmoothTime * Time.deltaTime);
                }
                // When Running
                else if (currentHorSpeed >= -strafeRunSpeed)
                {
                    currentHorSpeed = Mathf.Lerp(characterAnimator.GetFloat(AnimatorParameterNames.horizontalStrafing), targetSpeed * input_HorizontalFoot, RunToIdleSpeedSmoothTime * Time.deltaTime);
                }
            }
        }
        // When There is Horizontal Input 
        // Smooth it Out when Optaining the Right Hor. Input, + the Walk Speed is Lower
        else if (input_HorizontalFoot > 0)
        {
            if (currentHorSpeed < strafeWalkSpeed)
            {
                // Below walk speed a plain Lerp is used; at walk speed and above, SmoothStep eases
                // the rest of the way to the run speed.
                currentHorSpeed = Mathf.Lerp(characterAnimator.GetFloat(AnimatorParameterNames.horizontalStrafing), targetSpeed * input_HorizontalFoot, idleToWalkSpeedSmoothTime * Time.deltaTime);
            }
            else if (currentHorSpeed >= strafeWalkSpeed)
            {
                currentHorSpeed = Mathf.SmoothStep(characterAnimator.GetFloat(AnimatorParameterNames.horizontalStrafing), targetSpeed * input_HorizontalFoot, walkToRunSpeedSmoothTime * Time.deltaTime);
            }
        }
        // When There is Horizontal Input 
        // Smooth it Out when Optaining the Left Hor. Input, + the Walk Speed is Higher
        else if (input_HorizontalFoot < 0)
        {
            // Mirror of the right-hand case with the signs flipped; a negative target comes from
            // the negative input.
            if (currentHorSpeed > -strafeWalkSpeed)
            {
                currentHorSpeed = Mathf.Lerp(characterAnimator.GetFloat(AnimatorParameterNames.horizontalStrafing), targetSpeed * input_HorizontalFoot, idleToWalkSpeedSmoothTime * Time.deltaTime);
            }
            else if (currentHorSpeed <= -strafeWalkSpeed)
            {
                currentHorSpeed = Mathf.SmoothStep(characterAnimator.GetFloat(AnimatorParameterNames.horizontalStrafing), targetSpeed * input_HorizontalFoot, walkToRunSpeedSmoothTime * Time.deltaTime);
            }
        }


        /// Smoothing Movement on the Vertical(Front & Back)
        // When there is no Player Verizontal Movenment Input
        if (input_VerticalFoot == 0)
        {
            // When there was Frontal Ver. Input, but now there is no input
            if (currentVerSpeed > 0)
            {
                // When Walking
                if (currentVerSpeed <= strafeWalkSpeed)
                {
                    // The vertical axis shares the animator parameter that normal movement also
                    // writes, so switching modes continues from whatever value was left there.
                    currentVerSpeed = Mathf.Lerp(characterAnimator.GetFloat(AnimatorParameterNames.verticalStrafing), targetSpeed * input_VerticalFoot, WalkToIdleSpeedSmoothTime * Time.deltaTime);
                }
                // When Running
                else if (currentVerSpeed <= strafeRunSpeed)
                {
                    currentVerSpeed = Mathf.Lerp(characterAnimator.GetFloat(AnimatorParameterNames.verticalStrafing), targetSpeed * input_VerticalFoot, RunToIdleSpeedSmoothTime * Time.deltaTime);
                }
            }
            // When there was Back Ver. Input, but now there is no input
            else if (currentVerSpeed < 0)
            {
                // When Walking
                if (currentVerSpeed >= -strafeWalkSpeed)
                {
                    currentVerSpeed = Mathf.Lerp(characterAnimator.GetFloat(AnimatorParameterNames.verticalStrafing), targetSpeed * input_VerticalFoot, WalkToIdleSpeedSmoothTime * Time.deltaTime);
                }
                // When Running
                else if (currentVerSpeed >= -strafeRunSpeed)
                {
                    currentVerSpeed = Mathf.Lerp(characterAnimator.GetFloat(AnimatorParameterNames.verticalStrafing), targetSpeed * input_VerticalFoot, RunToIdleSpeedSmoothTime * Time.deltaTime);
                }
            }
        }
        // When There is Verizontal Input
        // Smooth it Out when Optaining the Forward Ver. Input, + the Walk Speed is Lower
        else if (input_VerticalFoot > 0)
        {
            if (currentVerSpeed < strafeWalkSpeed)
            {
                currentVerSpeed = Mathf.Lerp(characterAnimator.GetFloat(AnimatorParameterNames.verticalStrafing), targetSpeed * input_VerticalFoot, idleToWalkSpeedSmoothTime * Time.deltaTime);
            }
            else if (currentVerSpeed >= strafeWalkSpeed)
            {
                currentVerSpeed = Mathf.SmoothStep(characterAnimator.GetFloat(AnimatorParameterNames.verticalStrafing), targetSpeed * input_VerticalFoot, walkToRunSpeedSmoothTime * Time.deltaTime);
            }

        }
        // When There is Verizontal Input
        // Smooth it Out when Optaining the Backward Ver. Input, + the Walk Speed is Higher
        else if (input_VerticalFoot < 0)
        {
            if (currentVerSpeed > -strafeWalkSpeed)
            {
                currentVerSpeed = Mathf.Lerp(characterAnimator.GetFloat(AnimatorParameterNames.verticalStrafing), targetSpeed * input_VerticalFoot, idleToWalkSpeedSmoothTime * Time.deltaTime);
            }
            else if (currentVerSpeed <= -strafeWalkSpeed)
            {
                currentVerSpeed = Mathf.SmoothStep(characterAnimator.GetFloat(AnimatorParameterNames.verticalStrafing), targetSpeed * input_VerticalFoot, walkToRunSpeedSmoothTime * Time.deltaTime);
            }
        }


    }
    float directionChangeSmoothVelocity;
    public void StrafeMovement_HandlingMovementRotation(Transform cameraTransform, Transform characterTransform)
    {
        // Calculating the Rotation Angle of the Character from the Camera
        float targetRotation = cameraTransform.eulerAngles.y;

        // Applying the Rotation to the Character Body itself (Capsule / Cylinder) in such a way that
        // When In the Strafing State / Stays Forward Facing all the time even when moving front or moving back
        characterTransform.eulerAngles = Vector3.up * Mathf.SmoothDampAngle(characterTransform.eulerAngles.y, targetRotation, ref directionChangeSmoothVelocity, directionChangeSmoothTime);

    }



    public void StrafeMovement_HandlingActualMovementAndAnimation(Animator characterAnimator, CharacterController characterController)
    {

        //// Getting different Velocities
        Vector3 movementVelocity = new Vector3(currentHorSpeed, 0, currentVerSpeed);
        // TransformDirection turns the local (horizontal, vertical) speeds into world space using
        // this object's rotation, so the script needs to sit on the rotated character.
        movementVelocity = transform.TransformDirection(movementVelocity);

        characterController.Move(movementVelocity * Time.deltaTime);

        //// Changing the Horizontal and Vertical Strafing Animations
        characterAnimator.SetFloat(AnimatorParameterNames.horizontalStrafing, currentHorSpeed);
        characterAnimator.SetFloat(AnimatorParameterNames.verticalStrafing, currentVerSpeed);

    }


    public bool IsStrafingEnabled()
    {
        // Refreshes the cached flag that EnableDisableStrafingAnimationLayer reads, so call this
        // first in a frame.
        isStrafing = StatesTracking.singleton.isInShootingMeleeMode || StatesTracking.singleton.getCurrentActionState() == ActionStates.AIMING;

        return isStrafing;
    }    
    

    public void EnableDisableStrafingAnimationLayer(Animator characterAnimator)
    {
        if (isStrafing)
        {
            EnableStrafingAnimationLayer(characterAnimator);
        }
        else
        {
            // Resetting The Animator
            characterAnimator.SetFloat(AnimatorParameterNames.movementSpeed, Mathf.Abs(currentVerSpeed));
            characterAnimator.SetInteger(AnimatorParameterNames.targetSpeed, targetSpeed);
            characterAnimator.SetInteger(AnimatorParameterNames.previousTargetSpeed, 0);

            characterAnimator.SetFloat(AnimatorParameterNames.horizontalStrafing, 0);

            DisableStrafingAnimationLayer(characterAnimator);
        }
    }


    private void EnableStrafingAnimationLayer(Animator characterAnimator)
    {
        // Only the strafing layer is checked, but the strafing and aiming layers are changed
        // together.
        if (characterAnimator.GetLayerWeight(AnimatorLayerNames.strafingLayerIndex) != 1)
        {
            AnimatorLayerNames.UpdateLayerWeightSmoothly(characterAnimator, AnimatorLayerNames.strafingLayerIndex, 1f, true, enableDisableStrafeAnimationSmoothTime);
            AnimatorLayerNames.UpdateLayerWeightSmoothly(characterAnimator, AnimatorLayerNames.aimingLayerIndex, 1f, true, enableDisableStrafeAnimationSmoothTime);
        }
    }

    private void DisableStrafingAnimationLayer(Animator characterAnimator)
    {
        if (characterAnimator.GetLayerWeight(AnimatorLayerNames.strafingLayerIndex) != 0)
        {
            AnimatorLayerNames.UpdateLayerWeightSmoothly(characterAnimator, AnimatorLayerNames.strafingLayerIndex, 0f, false, enableDisableStrafeAnimationSmoothTime);
            AnimatorLayerNames.UpdateLayerWeightSmoothly(characterAnimator, AnimatorLayerNames.aimingLayerIndex, 0f, false, enableDisableStrafeAnimationSmoothTime);
        }
    }
}
