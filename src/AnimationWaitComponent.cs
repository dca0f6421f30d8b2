/*
 * Holds an animation step open for a serialized number of seconds, then reports it finished
 * through the base synchronizer's end callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AnimatorSynchro;

public class AnimationWaitComponent : BaseAnimationSynchronizerComponent
{
    /// <summary>
    /// Kept so onAnimationEnd can stop the pending wait if the step is ended from elsewhere first.
    /// </summary>
    Coroutine _waitCoroutine;

    [SerializeField]
    private float _waitTime;

    protected override void Animate()
    {
        _waitCoroutine = StartCoroutine(waiter());
    }

    private IEnumerator waiter()
    {
        yield return new WaitForSeconds(_waitTime);
        onAnimationEnd();
    }

    internal override void onAnimationEnd()
    {
        base.onAnimationEnd();
        StopCoroutine(_waitCoroutine);
    }
}
