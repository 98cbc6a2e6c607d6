/*
 * Keeps one scene-wide record of the current and previous state for each category: game, general,
 * on-foot, vehicle, action and weapon. Other code writes through the Set methods and reads back
 * through the getters; TimeManager, for example, sets the game state. Each category is tracked on
 * its own, so changing one never touches another. The fields are serialized and shown read-only,
 * so the values can be watched in the inspector during play.
 */
using UnityEngine;

public class StatesTracking : MonoBehaviour
{
    public static StatesTracking singleton;

    [Header("Game States Tracking")]
    [ReadOnly] [SerializeField] private GameStates currentGameState;
    [ReadOnly] [SerializeField] private GameStates previousGameState;

    [Header("General States Tracking")]
    [ReadOnly] [SerializeField] private GeneralStates currentGeneralState;
    [ReadOnly] [SerializeField] private GeneralStates previousGeneralState;

    [Header("OnFoot States Tracking")]
    [ReadOnly] [SerializeField] private OnFootStates currentOnFootState;
    [ReadOnly] [SerializeField] private OnFootStates previousOnFootState;

    [Header("Vehicle States Tracking")]
    [ReadOnly] [SerializeField] private VehicleStates currentVehicleState;
    [ReadOnly] [SerializeField] private VehicleStates previousVehicleState;

    [Header("Action States Tracking")]
    [ReadOnly] public bool isInShootingMeleeMode;

    [ReadOnly] [SerializeField] private ActionStates currentActionState;
    [ReadOnly] [SerializeField] private ActionStates previousActionState;

    [Header("Weapon States Tracking")]
    [ReadOnly] [SerializeField] private WeaponStates currentWeaponState;
    [ReadOnly] [SerializeField] private WeaponStates previousWeaponState;

    private void Awake()
    {
        // if singleton instance is already instantiated, then destroy this instance.
        // else, set this/the first instance as the singleton instance.s
        if(singleton == null)
        {
            singleton = this;
        }
        else
        {
            if(singleton != this)
            {
                // Only this component is removed; its GameObject and any other components on it
                // stay.
                Destroy(this);
            }
        }
    }

    /// <summary>
    /// previous is overwritten only on a real change, so setting the same state again keeps the
    /// older previous value. For example, RESUMED, then PAUSED, then PAUSED leaves previous at
    /// RESUMED rather than PAUSED.
    /// </summary>
    public void SetGameState(GameStates newGameState)
    {
        if (newGameState != currentGameState)
        {
            previousGameState = currentGameState;
        }

        currentGameState = newGameState;
    }

    /// <summary>
    /// Follows the same rule as SetGameState, applied only to this category's pair of fields.
    /// </summary>
    public void SetGeneralState(GeneralStates newGeneralState)
    {
        if (newGeneralState != currentGeneralState)
        {
            previousGeneralState = currentGeneralState;
        }

        currentGeneralState = newGeneralState;
    }

    public void SetOnFootState(OnFootStates newOnFootState)
    {
        if (newOnFootState != currentOnFootState)
        {
            previousOnFootState = currentOnFootState;
        }

        currentOnFootState = newOnFootState;
    }

    public void SetVehicleState(VehicleStates newVehicleState)
    {
        if (newVehicleState != currentVehicleState)
        {
            previousVehicleState = currentVehicleState;
        }

        currentVehicleState = newVehicleState;
    }

    public void SetActionState(ActionStates newActionState)
    {
        if (newActionState != currentActionState)
        {
            previousActionState = currentActionState;
        }

        currentActionState = newActionState;
    }

    public void SetWeaponState(WeaponStates newWeaponState)
    {
        if (newWeaponState != currentWeaponState)
        {
            previousWeaponState = currentWeaponState;
        }

        currentWeaponState = newWeaponState;
    }

    // Getters
    public GameStates getCurrentGameState() { return currentGameState; }
    public GeneralStates getCurrentGeneralState() { return currentGeneralState; }
    public OnFootStates getCurrentOnFootState() { return currentOnFootState; }
    public VehicleStates getCurrentVehicleState() { return currentVehicleState; }
    public ActionStates getCurrentActionState() { return currentActionState; }
    public WeaponStates getCurrentWeaponState() { return currentWeaponState; }

    public GameStates getPreviousGameState() { return previousGameState; }
    public GeneralStates getPreviousGeneralState() { return previousGeneralState; }
    public OnFootStates getPreviousOnFootState() { return previousOnFootState; }
    public VehicleStates getPreviousVehicleState() { return previousVehicleState; }
    public ActionStates getPreviousActionState() { return previousActionState; }
    public WeaponStates getPreviousWeaponState() { return previousWeaponState; }
}

/// <summary>
/// TimeManager sets each of these three values through SetGameState.
/// </summary>
public enum GameStates { RESUMED, PAUSED, IN_SLOWMOTION }

public enum GeneralStates { NONE, WEAPON_WHEEL_OPENED }

public enum OnFootStates { IDLE, CROUCHING_IDLE, WALKING, RUNNING, SPRINTING, CROUCHING, JUMPING, FALLING, LANDING, ON_VEHICLE }

/// <summary>
/// This enum has a single member, so SetVehicleState can never record a change and previous always
/// equals current.
/// </summary>
public enum VehicleStates { OFF_VEHICLE }

public enum ActionStates { NONE, AIMING }

/// <summary>
/// The four weapon kinds here match the four pairs of holding parameter names in
/// AnimatorParameterNames.
/// </summary>
public enum WeaponStates { UNARMED, PRIMARY_WEAPON, SECONDARY_WEAPON, EXPLOSIVE }
