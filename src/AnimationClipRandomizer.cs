/*
 * Replaces the clip behind one animator state with a motion picked at random from the list. It
 * wraps the current controller in a new AnimatorOverrideController and plays the state by hash to
 * find the clip it uses on layer 0. It maps that clip to the pick when the controller owns it,
 * then installs the override controller and plays the state again.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AnimationClipRandomizer
{
    public static void Randomize(Animator animator, List<Motion> motions, int animHash)
    {
        if (animator == null || motions == null || motions.Count <= 0)
            return;

        AnimatorOverrideController _aoc =
            new AnimatorOverrideController(animator.runtimeAnimatorController);

        System.Random rnd = new System.Random();
        int rand = rnd.Next(motions.Count);

        // A motion that is not an AnimationClip, such as a blend tree, casts to null here.
        var newClip = motions[rand] as AnimationClip;

        animator.Play(animHash);
        // A zero-length update evaluates the state just played, so the clip query below reports
        // its clip in this same frame.
        animator.Update(0f);
        AnimatorClipInfo[] clipInfos = animator.GetCurrentAnimatorClipInfo(0);
        if (clipInfos.Length == 0)
            return;
        AnimatorClipInfo clipInfo = clipInfos[0];

        for (int i = 0; i < animator.runtimeAnimatorController.animationClips.Length; i++)
        {
            if (animator.runtimeAnimatorController.animationClips[i] != clipInfo.clip)
                continue;

            animator.enabled = false;
            _aoc[clipInfo.clip] = newClip;
            break;
        }

        animator.runtimeAnimatorController = _aoc;
        animator.enabled = true;
        animator.Play(animHash);
    }
}
