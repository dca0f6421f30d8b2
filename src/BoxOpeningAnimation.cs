/*
 * Keeps one callback passed to Init and invokes it whenever AnimFinished runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BoxOpeningAnimation : MonoBehaviour
{
    UnityAction onAnimFinshed;

    public void Init(UnityAction onAnimFinshed)
    {
        this.onAnimFinshed = onAnimFinshed;
    }

    public void AnimFinished()
    {
        // Does nothing if Init was never called or was given null.
        onAnimFinshed?.Invoke();
    }

}
