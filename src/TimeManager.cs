/*
 * Changes Unity's time scale and records the matching game state in StatesTracking. The
 * StatesTracking singleton must already exist before any of these methods run.
 */
using UnityEngine;

public class TimeManager
{
    public static void DoSlowMotion(float slowMotionNormalizedPercent)
    {
        StatesTracking.singleton.SetGameState(GameStates.IN_SLOWMOTION);

        Time.timeScale = slowMotionNormalizedPercent;
        // The physics step scales with time: at 0.1 it becomes 0.002 seconds, so physics still
        // runs 50 steps per real second.
        Time.fixedDeltaTime = Time.timeScale * 0.02f;
    }

    public static void EndSlowMotion()
    {
        StatesTracking.singleton.SetGameState(GameStates.RESUMED);

        Time.timeScale = 1f;
        Time.fixedDeltaTime = Time.timeScale * 0.02f;
    }

    public static void PauseTime()
    {
        StatesTracking.singleton.SetGameState(GameStates.PAUSED);

        // fixedDeltaTime is left as it is while paused; ResumeTime puts back the normal step.
        Time.timeScale = 0f;
    }

    public static void ResumeTime()
    {
        StatesTracking.singleton.SetGameState(GameStates.RESUMED);

        Time.timeScale = 1f;
        Time.fixedDeltaTime = Time.timeScale * 0.02f;
    }
}
