using UnityEngine;

/// <summary>
/// Holds shooting mode on for a short time after the last fire input.
/// </summary>
public class ShootingWeapon : MonoBehaviour
{
    /// <summary>
    /// Fire input refreshes this timer each frame it is held, so the mode lasts this many seconds
    /// after release.
    /// </summary>
    public float stayInShootingModeTimeLength = 0.75f;

    public float timeLeft;


    // Update is called once per frame
    void Update()
    {
        //Checking for the override keys before firing so that if we are pressing both then we stay out of shooting mode
        if (CustomInputSystem.singleton.GetKey("Sprint") || CustomInputSystem.singleton.GetKey("Jump"))
        {
            StatesTracking.singleton.isInShootingMeleeMode = false;

            timeLeft = 0;
        }
        else if (CustomInputSystem.singleton.GetKey("MeleeShoot"))
        {
            StatesTracking.singleton.isInShootingMeleeMode = true;

            timeLeft = stayInShootingModeTimeLength;
        }

        GetOutOfShootingModeTimer();
    }

    /// <summary>
    /// Counts down only while in shooting mode, then clamps the timer to zero and exits the mode.
    /// </summary>
    private void GetOutOfShootingModeTimer()
    {
        if (StatesTracking.singleton.isInShootingMeleeMode)
        {
            timeLeft -= Time.deltaTime;

            if (timeLeft <= 0)
            {
                timeLeft = 0;
                StatesTracking.singleton.isInShootingMeleeMode = false;
            }
        }
    }
}
