using UnityEngine;

public class IsAnimatorPlayingAnimation
{
    /// <summary>
    /// True until normalizedTime, which counts loops, reaches 1; only the base layer is read.
    /// </summary>
    public static bool IsAnimatorPlayingAnyAnimation(Animator anim)
    {
        if (anim.GetCurrentAnimatorStateInfo(AnimatorLayerNames.baseLayerIndex).normalizedTime < 1)
        {
            return true;
        }

        return false;
    }

    public static bool IsAnimatorPlayingThisAnimation(Animator anim, string animationName)
    {
        if (IsAnimatorPlayingAnyAnimation(anim))
        {
            if (anim.GetCurrentAnimatorStateInfo(AnimatorLayerNames.baseLayerIndex).IsName(animationName))
            {
                return true;
            }
        }

        return false;
    }

    public static bool IsThisCurrentActiveAnimation(Animator anim, string animationName)
    {
        if (anim.GetCurrentAnimatorStateInfo(AnimatorLayerNames.baseLayerIndex).IsName(animationName))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Builds the "From -&gt; To" transition name that Unity uses for transition info on the base
    /// layer.
    /// </summary>
    public static bool IsAnimatorTransitioningFromThisStateToThatState(Animator anim, string fromAnimationName, string toAnimationName)
    {
        if (anim.GetAnimatorTransitionInfo(AnimatorLayerNames.baseLayerIndex).IsName(fromAnimationName + " -> " + toAnimationName))
        {
            return true;
        }

        return false;
    }
}
