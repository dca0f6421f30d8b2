/*
 * Swaps Animator controllers for alternative versions when ExtendedCanvasScaler.IsIphoneX()
 * reports true, pairing baseAnimators with IPhoneXAnimators by index. OnEnable rewrites the listed
 * animators in place, and the public method maps a single controller for callers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AnimatorChecker : MonoBehaviour
{
    public List<Animator> popupAnimationrsThatNeedToBeChanged;
    /// <summary>
    /// Parallel to IPhoneXAnimators: a match at index j is replaced by IPhoneXAnimators[j], so that
    /// list must be at least as long as this one.
    /// </summary>
    public List<RuntimeAnimatorController> baseAnimators;
    public List<RuntimeAnimatorController> IPhoneXAnimators;
    public bool isIphoneX = true;
    private void OnEnable()
    {
        if (ExtendedCanvasScaler.IsIphoneX())
        {
            for (int i = 0; i < popupAnimationrsThatNeedToBeChanged.Count; i++)
            {
                Animator anim = popupAnimationrsThatNeedToBeChanged[i];
                for (int j = 0; j < baseAnimators.Count; j++)
                {
                    // Null entries in the animator list are skipped.
                    if (anim != null && anim.runtimeAnimatorController == baseAnimators[j])
                    {
                        anim.runtimeAnimatorController = IPhoneXAnimators[j];
                    }
                }
            }
        }
    }

    public RuntimeAnimatorController CheckAnimatorForIphoneXCompatiblity(RuntimeAnimatorController animatorToCheck)
    {
        if (ExtendedCanvasScaler.IsIphoneX())
        {
            for (int i = 0; i < baseAnimators.Count; i++)
            {
                if (animatorToCheck == baseAnimators[i])
                {
                    animatorToCheck = IPhoneXAnimators[i];
                }
            }
        }

        // Returns the argument unchanged when not on iPhone X or when it matches no base
        // controller.
        return animatorToCheck;
    }
}
