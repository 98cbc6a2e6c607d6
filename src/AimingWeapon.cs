using UnityEngine;

/// <summary>
/// Sets the AIMING action state while the Aim key is held and aiming is not blocked.
/// </summary>
public class AimingWeapon : MonoBehaviour
{
    public Animator anim;

    public bool isAimBlocked;


    void Update()
    {
        BlockOrUnblockAimingDependingOnSituation();
        
        // Maps the camera pitch onto the AimAngle animator parameter, and the 0.5 s damping
        // smooths changes in the blend. The pitch is read as -180 to 180, so crossing the
        // horizontal does not wrap from 0 to 360.
        float angle = 180 - Mathf.DeltaAngle(0, Camera.main.transform.eulerAngles.x);
        anim.SetFloat("AimAngle", angle, 0.5f, Time.deltaTime);

        if (CustomInputSystem.singleton.GetKey("Aim") && !isAimBlocked)
        {
            StatesTracking.singleton.SetActionState(ActionStates.AIMING);
        }
        else if (isAimBlocked || StatesTracking.singleton.getCurrentActionState() == ActionStates.AIMING)
        {
            StatesTracking.singleton.SetActionState(ActionStates.NONE);
            StatesTracking.singleton.isInShootingMeleeMode = false;
        }
    }

    // Blocking or unblocking use of character's aiming depending on StatesTracking.singleton's (ex: plaver is currently jumping etc).
    private void BlockOrUnblockAimingDependingOnSituation()
    {
        // Aiming is blocked while the character is in the air or landing.
        if (StatesTracking.singleton.getCurrentOnFootState() == OnFootStates.JUMPING ||
            StatesTracking.singleton.getCurrentOnFootState() == OnFootStates.FALLING ||
            StatesTracking.singleton.getCurrentOnFootState() == OnFootStates.LANDING)
        {
            isAimBlocked = true;
        }
        else
        {
            isAimBlocked = false;
        }
    }
}
