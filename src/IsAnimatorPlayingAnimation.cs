using UnityEngine;

public class IsAnimatorPlayingAnimation
{
    /// <summary>
    /// True until normalizedTime, which counts loops, reaches 1; only layer 0 is read.
    /// </summary>
    public static bool IsAnimatorPlayingAnyAnimation(Animator anim)
    {
        if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
        {
            return true;
        }

        return false;
    }

    public static bool IsAnimatorPlayingThisAnimation(Animator anim, string animationName)
    {
        if (IsAnimatorPlayingAnyAnimation(anim))
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(animationName))
            {
                return true;
            }
        }

        return false;
    }

    public static bool IsThisCurrentActiveAnimation(Animator anim, string animationName)
    {
        if (anim.GetCurrentAnimatorStateInfo(0).IsName(animationName))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Builds the "From -&gt; To" transition name that Unity uses for transition info on layer 0.
    /// </summary>
    public static bool IsAnimatorTransitioningFromThisStateToThatState(Animator anim, string fromAnimationName, string toAnimationName)
    {
        if (anim.GetAnimatorTransitionInfo(0).IsName(fromAnimationName + " -> " + toAnimationName))
        {
            return true;
        }

        return false;
    }
}
