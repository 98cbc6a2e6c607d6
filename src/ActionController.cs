using UnityEngine;
using System.Linq;
using System;
using Random = UnityEngine.Random;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.PostProcessing;
using Cinemachine;

/// <summary>
/// Stores input pushed by InputManager events, then runs the weapon wheel and then weapon switching
/// every frame.
/// </summary>
public class ActionController : MonoBehaviour
{
    [Header("Action Modules")]
    [SerializeField] private Action_M1_WheelMenu actionWheelMenu;
    [SerializeField] private Action_M2_WeaponSwitching actionWeaponSwitching;
    [SerializeField] private Action_M3_Aiming actionAiming;
    [SerializeField] private Action_M4_Shooting actionShooting;
    
    // Input variables.
    // * We will not be getting input straight from player here in this public class, instead "input information" is transmitted
    //   to this class from another script.
    private bool input_OpenWeaponWheel;
    private bool input_MeleeShoot;
    private bool input_Aim;
    private bool input_Reload;
    private bool input_SelectUnarmed;
    private bool input_SelectPrimaryWeapon;
    private bool input_SelectSecondaryWeapon;
    private bool input_SelectExplosive;
    
    [Header("References")]
    private Animator characterAnimator;

    void Awake()
    {
        characterAnimator = gameObject.GetComponent<Animator>();
    }

    /// <summary>
    /// Subscribing in Start rather than Awake relies on InputManager.singleton having been set in
    /// its own Awake.
    /// </summary>
    void Start()
    {
        StatesTracking.singleton.SetWeaponState(WeaponStates.UNARMED);
        StatesTracking.singleton.SetActionState(ActionStates.NONE);

        // Subscribe all current methods of this script to their respective InputManager events.
        SubscribeInputManagerEvents();
    }

    /// <summary>
    /// The wheel runs first so that SwitchWeapon receives the item chosen by the wheel in this same
    /// frame.
    /// </summary>
    void Update()
    {
        OpenWeaponWheel();
        PerformWeaponSwitching();
    }

    private void OpenWeaponWheel()
    {
        // This method has to be placed right after the "Update()" method, ex: otherwise actions such as "weapon-switching" will not work
        // for a single update-cycle.
        actionWheelMenu.SelectThisItemFromWheelMenu(actionWeaponSwitching.currentlySelectedWeaponIndex);
        actionWheelMenu.OpenAndNavigateAndSelectItemFromWheelMenu(input_OpenWeaponWheel, true);
        // Blocking applies from the next frame, because the wheel has already been handled this
        // frame.
        actionWheelMenu.BlockOrUnblockWheelMenuDependingOnSituation(actionWeaponSwitching.isSwitchingWeapon);
    }

    private void PerformWeaponSwitching()
    {
        // This method has to be placed right after the "OpenWeaponWheel()" method, ex: otherwise actions such as "weapon-switching" will not work
        // for a single update-cycle.
        actionWeaponSwitching.SwitchWeapon(characterAnimator, input_SelectUnarmed, input_SelectPrimaryWeapon, input_SelectSecondaryWeapon,
                                           input_SelectExplosive, actionWheelMenu.currentlySelectedMenuItem);
    }

    // Below methods subcribed to InputManager events, input events are used to keep up-to-date on any input key's status;
    // and grabbing that knowledge to store within "input_variables".
    private void SubscribeInputManagerEvents()
    {
        InputManager.singleton.OnWeaponWheelPressed += InputManagerEvent_OnWeaponWheelPressed;
        InputManager.singleton.OnMeleeShootPressed += InputManagerEvent_OnMeleeShootPressed;
        InputManager.singleton.OnAimPressed += InputManagerEvent_OnAimPressed;
        InputManager.singleton.OnReloadPressed += InputManagerEvent_OnReloadPressed;
        InputManager.singleton.OnUnarmedPressed += InputManagerEvent_OnUnarmedPressed;
        InputManager.singleton.OnPrimaryWeaponPressed += InputManagerEvent_OnPrimaryWeaponPressed;
        InputManager.singleton.OnSecondaryWeaponPressed += InputManagerEvent_OnSecondaryWeaponPressed;
        InputManager.singleton.OnSelectExplosivePressed += InputManagerEvent_OnSelectExplosivePressed;
    }

    /// <summary>
    /// These handlers only store the latest value, and InputManager fires every frame, so the
    /// fields are never more than one frame old.
    /// </summary>
    private void InputManagerEvent_OnWeaponWheelPressed(bool isKeyBeingPressed)
    {
        input_OpenWeaponWheel = isKeyBeingPressed;
    }

    private void InputManagerEvent_OnMeleeShootPressed(bool isKeyBeingPressed)
    {
        input_MeleeShoot = isKeyBeingPressed;
    }

    private void InputManagerEvent_OnAimPressed(bool isKeyBeingPressed)
    {
        input_Aim = isKeyBeingPressed;
    }

    private void InputManagerEvent_OnReloadPressed(bool isKeyPressed)
    {
        input_Reload = isKeyPressed;
    }

    private void InputManagerEvent_OnUnarmedPressed(bool isKeyPressed)
    {
        input_SelectUnarmed = isKeyPressed;
    }

    private void InputManagerEvent_OnPrimaryWeaponPressed(bool isKeyPressed)
    {
        input_SelectPrimaryWeapon = isKeyPressed;
    }

    private void InputManagerEvent_OnSecondaryWeaponPressed(bool isKeyPressed)
    {
        input_SelectSecondaryWeapon = isKeyPressed;
    }

    private void InputManagerEvent_OnSelectExplosivePressed(bool isKeyPressed)
    {
        input_SelectExplosive = isKeyPressed;
    }

    // Animation events.
    public void AnimEvent_EnableDisableWeaponHoldLayer()
    {
        actionWeaponSwitching.EnableDisableWeaponHoldLayer(characterAnimator);
    }

    public void AnimEvent_EnableDisableWeaponGameobject()
    {
        actionWeaponSwitching.EnableDisableWeaponGameobject();
    }
}
