using UnityEngine;

/// <summary>
/// Polls the named inputs once per frame and sends their values to subscribers by event.
/// </summary>
public class InputManager : MonoBehaviour
{
    public static InputManager singleton;   // A single instance of current script.

    // Input variables.
    private float horizontalFoot_inputVal;
    private float verticalFoot_inputVal;

    private bool walk_isKeyBeingPressed;
    private bool walk_isKeyPressed;
    private bool sprint_isKeyBeingPressed;
    private bool sprint_isKeyPressed;
    private bool crouch_isKeyBeingPressed;
    private bool crouch_isKeyPressed;
    private bool jump_isKeyPressed;
    private bool weaponWheel_isKeyBeingPressed;
    private bool meleeShoot_isKeyBeingPressed;
    private bool aim_isKeyBeingPressed;
    private bool reload_isKeyPressed;
    private bool unarmed_isKeyPressed;
    private bool primaryWeapon_isKeyPressed;
    private bool secondaryWeapon_isKeyPressed;
    private bool selectExplosive_isKeyPressed;
    
    // Event delegates.
    public delegate void EventDelegate_OnInputPressed_CheckIfKeyIsPressedAndIfItIsBeingPressed(bool isKeyBeingPressed, bool isKeyPressed);

    public delegate void EventDelegate_OnInputPressed_GetAxisOrRawAxisFloatVal(float inputVal);

    public delegate void EventDelegate_OnInputPressed_CheckIfKeyIsBeingPressed(bool isKeyBeingPressed);

    public delegate void EventDelegate_OnInputPressed_CheckIfKeyIsPressed(bool isKeyPressed);

    // Event declarations.
    public event EventDelegate_OnInputPressed_GetAxisOrRawAxisFloatVal OnHorizontalFootPressed;
    public event EventDelegate_OnInputPressed_GetAxisOrRawAxisFloatVal OnVerticalFootPressed;

    public event EventDelegate_OnInputPressed_CheckIfKeyIsPressedAndIfItIsBeingPressed OnWalkPressed;
    public event EventDelegate_OnInputPressed_CheckIfKeyIsPressedAndIfItIsBeingPressed OnSprintPressed;
    public event EventDelegate_OnInputPressed_CheckIfKeyIsPressedAndIfItIsBeingPressed OnCrouchPressed;
    public event EventDelegate_OnInputPressed_CheckIfKeyIsPressed OnJumpPressed;

    public event EventDelegate_OnInputPressed_CheckIfKeyIsBeingPressed OnWeaponWheelPressed;
    public event EventDelegate_OnInputPressed_CheckIfKeyIsBeingPressed OnMeleeShootPressed;
    public event EventDelegate_OnInputPressed_CheckIfKeyIsBeingPressed OnAimPressed;
    public event EventDelegate_OnInputPressed_CheckIfKeyIsPressed OnReloadPressed;
    public event EventDelegate_OnInputPressed_CheckIfKeyIsPressed OnUnarmedPressed;
    public event EventDelegate_OnInputPressed_CheckIfKeyIsPressed OnPrimaryWeaponPressed;
    public event EventDelegate_OnInputPressed_CheckIfKeyIsPressed OnSecondaryWeaponPressed;
    public event EventDelegate_OnInputPressed_CheckIfKeyIsPressed OnSelectExplosivePressed;


    void Awake()
    {
        // Create a singleton instance (of current script) if it doesn't exist (of if it is == null),
        // or if a singleton already already exists (that isn't equal to 'this'),
        // destroy this instance in order to maintain one instance only.
        if (singleton == null)
            singleton = this;
        else if (singleton != this)
            Destroy(this);
    }

    /// <summary>
    /// Reading must come before firing so every event carries this frame's values.
    /// </summary>
    void Update()
    {
        ConstantlyCheckingVariousInputsToRecieveTheirValue();

        FireEvents();
    }

    // Each of below mentioned key-information contains the value of various input keys, compartively detecting them.
    private void ConstantlyCheckingVariousInputsToRecieveTheirValue()
    {
        // * If the input key anything (ex: Horizontal_Foot) hasn't gotten assigned a wait value, there is a high chance that
        //   the assigned value you want to retrieve will be '0' or 'null' or something else that is unsatisfactory, so
        //   first make sure that the axis you are trying to retrieve is properly defined in 'ControlsSettings.cs' script.
        horizontalFoot_inputVal = CustomInputSystem.singleton.GetAxisRaw("Horizontal_Foot");
        verticalFoot_inputVal = CustomInputSystem.singleton.GetAxisRaw("Vertical_Foot");

        walk_isKeyBeingPressed = CustomInputSystem.singleton.GetKey("Walk");
        // Each binary action is read twice. GetKey gives the held state and GetKeyDown is true
        // only on the frame the key goes down.
        walk_isKeyPressed = CustomInputSystem.singleton.GetKeyDown("Walk");
        sprint_isKeyBeingPressed = CustomInputSystem.singleton.GetKey("Sprint");
        sprint_isKeyPressed = CustomInputSystem.singleton.GetKeyDown("Sprint");
        crouch_isKeyBeingPressed = CustomInputSystem.singleton.GetKey("Crouch");
        crouch_isKeyPressed = CustomInputSystem.singleton.GetKeyDown("Crouch");
        jump_isKeyPressed = CustomInputSystem.singleton.GetKeyDown("Jump");
        weaponWheel_isKeyBeingPressed = CustomInputSystem.singleton.GetKey("WeaponWheel");
        meleeShoot_isKeyBeingPressed = CustomInputSystem.singleton.GetKey("MeleeShoot");
        aim_isKeyBeingPressed = CustomInputSystem.singleton.GetKey("Aim");
        reload_isKeyPressed = CustomInputSystem.singleton.GetKeyDown("Reload");
        unarmed_isKeyPressed = CustomInputSystem.singleton.GetKeyDown("Unarmed");
        primaryWeapon_isKeyPressed = CustomInputSystem.singleton.GetKeyDown("PrimaryWeapon");
        secondaryWeapon_isKeyPressed = CustomInputSystem.singleton.GetKeyDown("SecondaryWeapon");
        selectExplosive_isKeyPressed = CustomInputSystem.singleton.GetKeyDown("Explosive");
    }

    // Firing various events, each carrying the current value of its input.
    // * The events are fired here, they are handled in other classes.
    // * To handle an event in another class, first you need to subscribe to that event, which can be done from another class
    //   by using the "subscription-operator" (which is: "+=" ,this operator will allow you to subscribe to an event) like below:
    //        — "InputManager.singleton.OnAimPressed += new InputManager.EventDelegate_OnInputPressed_CheckIfKeyIsBeingPressed(InputManagerEvent_OnAimPressed);"
    //          As you can see, we are using the "+=" operator to subscribe to the event (OnAimPressed); which accepts the assigned bool value (ex: isKeyBeingPressed);
    //          which will then be accepted by method (InputManagerEvent_OnAimPressed).
    private void FireEvents()
    {
        // Movement uses the raw axis, so subscribers get -1, 0 or 1 with no smoothing.
        OnHorizontalFootPressed?.Invoke(horizontalFoot_inputVal);

        OnVerticalFootPressed?.Invoke(verticalFoot_inputVal);

        OnWalkPressed?.Invoke(walk_isKeyBeingPressed, walk_isKeyPressed);

        OnSprintPressed?.Invoke(sprint_isKeyBeingPressed, sprint_isKeyPressed);

        OnCrouchPressed?.Invoke(crouch_isKeyBeingPressed, crouch_isKeyPressed);

        OnJumpPressed?.Invoke(jump_isKeyPressed);

        OnWeaponWheelPressed?.Invoke(weaponWheel_isKeyBeingPressed);

        OnMeleeShootPressed?.Invoke(meleeShoot_isKeyBeingPressed);

        OnAimPressed?.Invoke(aim_isKeyBeingPressed);

        OnReloadPressed?.Invoke(reload_isKeyPressed);

        OnUnarmedPressed?.Invoke(unarmed_isKeyPressed);

        OnPrimaryWeaponPressed?.Invoke(primaryWeapon_isKeyPressed);

        OnSecondaryWeaponPressed?.Invoke(secondaryWeapon_isKeyPressed);

        OnSelectExplosivePressed?.Invoke(selectExplosive_isKeyPressed);
    }
}
