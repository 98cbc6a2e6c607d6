/*
 * Holds Animator parameter names as string constants, so every lookup by name uses the same
 * spelling. Unity finds a parameter only when the string equals its name in the controller
 * exactly. The holding names come in current and previous sets of four, one per weapon kind.
 */
using UnityEngine;

public class AnimatorParameterNames
{
    public const string movementSpeed = "Movement Speed";
    public const string targetSpeed = "Target Speed";
    public const string previousTargetSpeed = "Previous Target Speed";

    public const string isGrounded = "isGrounded";
    public const string isCrouching = "isCrouching";
    public const string inPlaceJump = "inPlace Jump";
    public const string movementJump = "Movement Jump";
    public const string performNormalLanding = "Perform Normal Landing";
    public const string performHardLanding = "Perform Hard Landing";
    public const string performRollLanding = "Perform Roll Landing";

    public const string switchingWeapon = "Switching Weapon";
    public const string isHoldingNoWeapon = "Is Holding No Weapon";
    public const string isHoldingPrimaryWeapon = "Is Holding Primary Weapon";
    public const string isHoldingSecondaryWeapon = "Is Holding Secondary Weapon";
    /// <summary>
    /// This string has two spaces between Explosive and Weapon, as does the one at 76. A lookup
    /// succeeds only if the controller's parameter name has the same spacing.
    /// </summary>
    public const string isHoldingExplosiveWeapon = "Is Holding Explosive  Weapon";
    public const string wasHoldingNoWeapon = "Was Holding No Weapon";
    public const string wasHoldingPrimaryWeapon = "Was Holding Primary Weapon";
    public const string wasHoldingSecondaryWeapon = "Was Holding Secondary Weapon";
    public const string wasHoldingExplosiveWeapon = "Was Holding Explosive  Weapon";
    public const string horizontalStrafing = "Horizontal Strafing";
    public const string verticalStrafing = "Vertical Strafing";
}
