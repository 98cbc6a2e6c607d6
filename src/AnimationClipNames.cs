/*
 * Holds animator state names as string constants, so name comparisons such as
 * AnimatorStateInfo.IsName use a single spelling. A state matches only when the string equals its
 * name in the controller exactly, with the same spaces and case.
 */
using UnityEngine;

public class AnimationClipNames : MonoBehaviour
{
    public const string movementBlendTree = "Movement Blend Tree";
    public const string crouchingBlendTree = "Crouching Blend Tree";
    public const string sprintToStop = "Sprint To Stop";
    public const string inPlaceJumpTakeOff = "InPlace Jump TakeOff";
    public const string movementJumpTakeOff = "Movement Jump TakeOff";
    public const string inPlaceJumpInAir = "InPlace Jump InAir";
    public const string movementJumpInAir = "Movement Jump InAir";
    public const string inPlaceJumpLand = "InPlace Jump Land";
    public const string movementJumpLand = "Movement Jump Land";
    public const string hardLanding = "Hard Landing";
    public const string rollLanding = "Roll Landing";
}
