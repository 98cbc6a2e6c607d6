/*
 * Maps Animator layer positions to named constants, and eases a layer's weight toward a target
 * when called once per frame.
 */
using UnityEngine;

public class AnimatorLayerNames : MonoBehaviour
{
    public const int baseLayerIndex = 0;
    public const int strafingLayerIndex = 1;
    public const int aimingLayerIndex = 2;
    public const int singleHandedWeaponSwitchingLayerIndex = 3;
    public const int doubleHandedWeaponSwitchingLayerIndex = 4;
    public const int singleHandedWeaponHoldingLayerIndex = 5;
    public const int doubleHandedWeaponHoldingLayerIndex = 6;

    public static void UpdateLayerWeightSmoothly(Animator anim, int layerIndex, float targetWeight, bool isIncreasingWeight, float smoothTime = 1f)
    {
        // Each call covers a fraction of the remaining gap equal to smoothTime × deltaTime, and
        // Lerp clamps that fraction to 1. Going from 0 toward 1 with deltaTime 0.02, the weight
        // becomes 0.02; once it is within 0.05 of the target (0.96 ≥ 0.95, say), it snaps exactly
        // onto the target.
        anim.SetLayerWeight(layerIndex, Mathf.Lerp(anim.GetLayerWeight(layerIndex), targetWeight, smoothTime * Time.deltaTime));

        if (isIncreasingWeight)
        {
            if (anim.GetLayerWeight(layerIndex) >= targetWeight - 0.05f)
            {
                anim.SetLayerWeight(layerIndex, targetWeight);
            }
        }
        else
        {
            if (anim.GetLayerWeight(layerIndex) <= targetWeight + 0.05f)
            {
                anim.SetLayerWeight(layerIndex, targetWeight);
            }
        }
    }
}
