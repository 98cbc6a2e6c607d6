/*
 * Tracks falling: while airborne with downward velocity it records the prior on-foot state,
 * switches to FALLING and sets the jump flag; landing clears only isFalling.
 */
using UnityEngine;

public class OnFoot_M5_Fall : MonoBehaviour
{
    [Header("OnFoot Fall Runtime Info")]
    [ReadOnly] public bool isFalling = false;
    [ReadOnly] public bool isPlayingFallAnimation = false;
    [HideInInspector] public OnFootStates onFootStateBeforeWeStartedFalling;

    public void UpdateIsFalling(Vector3 gravitationalVelocity, bool isGrounded, ref bool isJumping)
    {
        if (isGrounded)
        {
            isFalling = false;
        }
        else if (gravitationalVelocity.y < 0)
        {
            onFootStateBeforeWeStartedFalling = StatesTracking.singleton.getCurrentOnFootState();
            StatesTracking.singleton.SetOnFootState(OnFootStates.FALLING);

            isFalling = true;

            // If the caller passes OnFoot_M4_Jump.isJumping here, TriggerJumpTakeOffAnimation
            // cannot start a jump mid-fall.
            isJumping = true;
        }

    }
}
