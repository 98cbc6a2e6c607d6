/*
 * Drives weapon switching for a character by turning selection input into shared weapon state,
 * animator parameters and layer weights, and by showing the matching weapon objects. SwitchWeapon
 * picks a target from the key flags or the wheel index and hands it to SwitchToThisWeapon. That
 * method records the state in StatesTracking, updates the current and previous indices and their
 * one-hot flags, and starts the switch animation. EnableDisableWeaponHoldLayer must then run to
 * end the switch; until it does, isSwitchingWeapon blocks any new selection.
 * EnableDisableWeaponGameobject reads the same flags to decide which weapon models are active.
 */
using UnityEngine;

public class Action_M2_WeaponSwitching : MonoBehaviour
{
    [Header("Weapons Related GameObjects")]
    [SerializeField] GameObject GO_RightHand;
    [SerializeField] GameObject GO_WeaponsArsenal;
    [SerializeField] GameObject GO_PrimaryWeapon;
    [SerializeField] GameObject GO_SecondaryWeapon;
    [SerializeField] GameObject GO_ExplosiveWeapon;

    [Header("Runtime Info")]
    [ReadOnly] public bool isSwitchingWeapon;
    /// <summary>
    /// In each of the is and was groups, a switch leaves exactly one flag true, including the
    /// NoWeapon flag below. An index outside the four cases leaves its group as it was.
    /// </summary>
    [ReadOnly][SerializeField] bool isHoldingPrimaryWeapon;
    [ReadOnly][SerializeField] bool isHoldingSecondaryWeapon;
    [ReadOnly][SerializeField] bool isHoldingExplosiveWeapon;
    [ReadOnly][SerializeField] bool wasHoldingPrimaryWeapon;
    [ReadOnly][SerializeField] bool wasHoldingSecondaryWeapon;
    [ReadOnly][SerializeField] bool wasHoldingExplosiveWeapon;

    [Header("Weapon Index Number Info (Must be same as we set in weapon wheel)")]
    [ReadOnly][SerializeField] const int unarmedIndex = 0;
    [ReadOnly][SerializeField] const int secondaryWeaponIndex = 1;
    [ReadOnly][SerializeField] const int explosiveWeaponIndex = 2;
    [ReadOnly][SerializeField] const int primaryWeaponIndex = 3;
    [ReadOnly][SerializeField] bool isHoldingNoWeapon = true;
    [ReadOnly][SerializeField] bool wasHoldingNoWeapon = true;
    /// <summary>
    /// Starts at 0, which is unarmed. That matches isHoldingNoWeapon starting true, so the first
    /// switch records unarmed as the previous weapon.
    /// </summary>
    [HideInInspector] public int currentlySelectedWeaponIndex;
    [HideInInspector] public int previouslySelectedWeaponIndex;


    private void Awake()
    {
        // Parents the arsenal to the right hand so that weapon models follow the hand bone during
        // animation.
        GO_WeaponsArsenal.transform.parent = GO_RightHand.transform;
    }


    /// <summary>
    /// Tests the four targets in a fixed priority order: unarmed, primary, secondary, explosive.
    /// Only the first match is switched to in a call. Nothing happens while a switch is already in
    /// progress.
    /// </summary>
    public void SwitchWeapon(Animator characterAnimator, bool input_SelectUnarmed, bool input_SelectPrimaryWeapon, bool input_SelectSecondaryWeapon, bool input_SelectExplosive, int wheelMenuSelectedWeaponIndex)
    {
        if (!isSwitchingWeapon)
        {
            //Switch to no weapon
            if (input_SelectUnarmed || (wheelMenuSelectedWeaponIndex == unarmedIndex && wheelMenuSelectedWeaponIndex != currentlySelectedWeaponIndex))
            {
                SwitchToThisWeapon(WeaponStates.UNARMED, characterAnimator);
            }

            //Switch to primary weapon
            else if (input_SelectPrimaryWeapon || (wheelMenuSelectedWeaponIndex == primaryWeaponIndex && wheelMenuSelectedWeaponIndex != currentlySelectedWeaponIndex))
            {
                SwitchToThisWeapon(WeaponStates.PRIMARY_WEAPON, characterAnimator);
            }

            //Switch to secondary weapon
            else if (input_SelectSecondaryWeapon || (wheelMenuSelectedWeaponIndex == secondaryWeaponIndex && wheelMenuSelectedWeaponIndex != currentlySelectedWeaponIndex))
            {
                SwitchToThisWeapon(WeaponStates.SECONDARY_WEAPON, characterAnimator);
            }

            //Switch to explosive
            else if (input_SelectExplosive || (wheelMenuSelectedWeaponIndex == explosiveWeaponIndex && wheelMenuSelectedWeaponIndex != currentlySelectedWeaponIndex))
            {
                SwitchToThisWeapon(WeaponStates.EXPLOSIVE, characterAnimator);
            }
        }
    }

    private void SwitchToThisWeapon(WeaponStates switchToThisWeaponState, Animator characterAnimator)
    {
        //Checking to see if we try and switch to current weapon state that we are alreay currently in
        //If that's true then just stop it from doing what we wanted to do i.e; playing whatever current animation we were already playing.
        if(switchToThisWeaponState == StatesTracking.singleton.getCurrentWeaponState()) { return; }    

        // The new state is stored before the animation starts. A second request for the same state
        // is therefore rejected by the check above, even if the switch animation has not finished.
        StatesTracking.singleton.SetWeaponState(switchToThisWeaponState);
        isSwitchingWeapon = true;

        // The previous index is saved before the current one is overwritten. Example: switching
        // from primary to secondary gives previous = 3 and current = 1. A WeaponStates value
        // outside these four cases leaves both indices unchanged.
        switch (switchToThisWeaponState)
        {
            case WeaponStates.UNARMED:
                previouslySelectedWeaponIndex = currentlySelectedWeaponIndex;
                currentlySelectedWeaponIndex = unarmedIndex;
                break;

            case WeaponStates.PRIMARY_WEAPON:
                previouslySelectedWeaponIndex = currentlySelectedWeaponIndex;
                currentlySelectedWeaponIndex = primaryWeaponIndex;
                break;

            case WeaponStates.SECONDARY_WEAPON:
                previouslySelectedWeaponIndex = currentlySelectedWeaponIndex;
                currentlySelectedWeaponIndex = secondaryWeaponIndex;
                break;

            case WeaponStates.EXPLOSIVE:
                previouslySelectedWeaponIndex = currentlySelectedWeaponIndex;
                currentlySelectedWeaponIndex = explosiveWeaponIndex;
                break;

            default:
                break;
        }

        // Turns the new index into one-hot holding flags.
        switch (currentlySelectedWeaponIndex)
        {
            case unarmedIndex:
                isHoldingNoWeapon = true;
                isHoldingPrimaryWeapon = false;
                isHoldingSecondaryWeapon = false;
                isHoldingExplosiveWeapon = false;
                break;

            case primaryWeaponIndex:
                isHoldingNoWeapon = false;
                isHoldingPrimaryWeapon = true;
                isHoldingSecondaryWeapon = false;
                isHoldingExplosiveWeapon = false;
                break;

            case secondaryWeaponIndex:
                isHoldingNoWeapon = false;
                isHoldingPrimaryWeapon = false;
                isHoldingSecondaryWeapon = true;
                isHoldingExplosiveWeapon = false;
                break;

            case explosiveWeaponIndex:
                isHoldingNoWeapon = false;
                isHoldingPrimaryWeapon = false;
                isHoldingSecondaryWeapon = false;
                isHoldingExplosiveWeapon = true;
                break;

            default:
                break;
        }

        // Turns the saved index into the was-holding flags, which the animator reads together with
        // the holding flags.
        switch (previouslySelectedWeaponIndex)
        {
            case unarmedIndex:
                wasHoldingNoWeapon = true;
                wasHoldingPrimaryWeapon = false;
                wasHoldingSecondaryWeapon = false;
                wasHoldingExplosiveWeapon = false;
                break;

            case primaryWeaponIndex:
                wasHoldingNoWeapon = false;
                wasHoldingPrimaryWeapon = true;
                wasHoldingSecondaryWeapon = false;
                wasHoldingExplosiveWeapon = false;
                break;

            case secondaryWeaponIndex:
                wasHoldingNoWeapon = false;
                wasHoldingPrimaryWeapon = false;
                wasHoldingSecondaryWeapon = true;
                wasHoldingExplosiveWeapon = false;
                break;

            case explosiveWeaponIndex:
                wasHoldingNoWeapon = false;
                wasHoldingPrimaryWeapon = false;
                wasHoldingSecondaryWeapon = false;
                wasHoldingExplosiveWeapon = true;
                break;

            default:
                break;
        }


        // Both hold layers are set to weight 0 first, so the hold pose does not blend over the
        // switching clip. The hold layer is restored later by EnableDisableWeaponHoldLayer.
        characterAnimator.SetBool(AnimatorParameterNames.switchingWeapon, true);

        //Disabling the weapon hold layers before playing switch weapon animation
        characterAnimator.SetLayerWeight(AnimatorLayerNames.singleHandedWeaponHoldingLayerIndex, 0);
        characterAnimator.SetLayerWeight(AnimatorLayerNames.doubleHandedWeaponHoldingLayerIndex, 0);

        //The secondary weapon is switched with the back hand layer
        if (currentlySelectedWeaponIndex == secondaryWeaponIndex || previouslySelectedWeaponIndex == secondaryWeaponIndex)
        {
            characterAnimator.SetLayerWeight(AnimatorLayerNames.doubleHandedWeaponSwitchingLayerIndex, 1);//M2 Weapon Switching Layer - Back hand
        }

        else
        {
            characterAnimator.SetLayerWeight(AnimatorLayerNames.singleHandedWeaponSwitchingLayerIndex, 1);//M2 Weapon Switching Layer
        }

        // Both the current and previous flag sets are sent, so animator transitions can depend on
        // which weapon is put away as well as which one is drawn.
        characterAnimator.SetBool(AnimatorParameterNames.isHoldingNoWeapon, isHoldingNoWeapon);
        characterAnimator.SetBool(AnimatorParameterNames.isHoldingPrimaryWeapon, isHoldingPrimaryWeapon);
        characterAnimator.SetBool(AnimatorParameterNames.isHoldingSecondaryWeapon, isHoldingSecondaryWeapon);
        characterAnimator.SetBool(AnimatorParameterNames.isHoldingExplosiveWeapon, isHoldingExplosiveWeapon);


        characterAnimator.SetBool(AnimatorParameterNames.wasHoldingNoWeapon, wasHoldingNoWeapon);
        characterAnimator.SetBool(AnimatorParameterNames.wasHoldingPrimaryWeapon, wasHoldingPrimaryWeapon);
        characterAnimator.SetBool(AnimatorParameterNames.wasHoldingSecondaryWeapon, wasHoldingSecondaryWeapon);
        characterAnimator.SetBool(AnimatorParameterNames.wasHoldingExplosiveWeapon, wasHoldingExplosiveWeapon);
    }


    /// <summary>
    /// Ends a switch. It restores the hold layer that fits the new weapon, sets both switching
    /// layers to weight 0, clears the animator switching flag and releases the lock that
    /// SwitchWeapon checks.
    /// </summary>
    public void EnableDisableWeaponHoldLayer(Animator characterAnimator)
    {
        // When unarmed, neither branch runs. Both hold layers keep the weight 0 they were given
        // when the switch started.
        if(isHoldingPrimaryWeapon ||  isHoldingExplosiveWeapon)
        {
            characterAnimator.SetLayerWeight(AnimatorLayerNames.singleHandedWeaponHoldingLayerIndex, 1);//M2 Weapon Switching Layer - Weapon_Hold_Primary
            characterAnimator.SetLayerWeight(AnimatorLayerNames.doubleHandedWeaponHoldingLayerIndex, 0);
        }

        else if(isHoldingSecondaryWeapon)
        {
            characterAnimator.SetLayerWeight(AnimatorLayerNames.doubleHandedWeaponHoldingLayerIndex, 1);//M2 Weapon Switching Layer - Weapon_Hold_Secondary
            characterAnimator.SetLayerWeight(AnimatorLayerNames.singleHandedWeaponHoldingLayerIndex, 0);
        }

        characterAnimator.SetLayerWeight(AnimatorLayerNames.singleHandedWeaponSwitchingLayerIndex, 0);
        characterAnimator.SetLayerWeight(AnimatorLayerNames.doubleHandedWeaponSwitchingLayerIndex, 0);
        characterAnimator.SetBool(AnimatorParameterNames.switchingWeapon, false);
        isSwitchingWeapon = false;
    }

    /// <summary>
    /// Shows only the model whose holding flag is true. When unarmed, all three models are turned
    /// off.
    /// </summary>
    public void EnableDisableWeaponGameobject()
    {
        GO_PrimaryWeapon.SetActive(isHoldingPrimaryWeapon);
        GO_SecondaryWeapon.SetActive(isHoldingSecondaryWeapon);
        GO_ExplosiveWeapon.SetActive(isHoldingExplosiveWeapon);
    }
}
