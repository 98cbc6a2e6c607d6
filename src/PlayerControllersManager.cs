/*
 * Each frame, reads the shared on-foot and vehicle states and switches the CharacterController and
 * OnFootController on or off together. The ON_VEHICLE on-foot state is checked first, so it wins
 * over OFF_VEHICLE. When neither state holds, the enabled flags stay as they were.
 */
using UnityEngine;

public class PlayerControllersManager : MonoBehaviour
{
    CharacterController characterController;
    OnFootController onFootController;

    void Awake()
    {
        characterController = GetComponent<CharacterController>();
        onFootController = GetComponent<OnFootController>();
    }

    void Update()
    {
        if (StatesTracking.singleton.getCurrentOnFootState() == OnFootStates.ON_VEHICLE)
        {
            EnableOnFootRelatedComponents(false);
        }
        else if (StatesTracking.singleton.getCurrentVehicleState() == VehicleStates.OFF_VEHICLE)
        {
            EnableOnFootRelatedComponents(true);
        }
    }


    private void EnableOnFootRelatedComponents(bool enable)
    {
        characterController.enabled = enable;
        onFootController.enabled = enable;
    }

}
