/*
 * Each frame it sets cursor visibility from hideCursor, and the chosen key toggles slow motion on
 * and off through TimeManager.
 */
using UnityEngine;

public class SlowMotion : MonoBehaviour
{
    [Header("Slow Motion Related")]
    public KeyCode startStopSlowMo = KeyCode.RightControl;
    [Range(0f, 100f)] public int slowMoPercent = 10;

    [Header("Cursor Related")]
    public bool hideCursor = true;

    [ReadOnly] public bool slowMoEnabled;

    void Update()
    {
        if (hideCursor == true)
        {
            Cursor.visible = false;
        }
        else
        {
            Cursor.visible = true;
        }

        if (Input.GetKeyDown(startStopSlowMo))
        {
            slowMoEnabled = !slowMoEnabled;

            if (slowMoEnabled)
            {
                // Dividing by 100f keeps the result fractional, whereas integer division would
                // give 0. A slowMoPercent of 10 becomes a time scale of 0.1, so play runs at a
                // tenth of normal speed.
                TimeManager.DoSlowMotion(slowMoPercent / 100f);
            }
            else
            {
                TimeManager.EndSlowMotion();
            }
        }
    }
}
