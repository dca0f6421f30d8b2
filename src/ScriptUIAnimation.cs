using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base of the UI animations driven from code: StartAnimation runs the subclass's coroutine on the
/// frame loop (restarting it if it runs already) and the coroutine calls back through InvokeAction
/// when it ends; StopAnimation stops it where it is.
/// </summary>
public abstract class ScriptUIAnimation : MonoBehaviour
{
    private Coroutine animationCoroutine;
    private int runNumber;

    public void StartAnimation(UnityAction onEnd = null)
    {
        StopAnimation();

        // As in Unity, a coroutine can not start on an inactive object.
        if (!gameObject.activeInHierarchy)
        {
            Debug.LogWarning(GetType().Name + " on " + name + " can not start while inactive");
            return;
        }

        runNumber++;
        animationCoroutine = StartCoroutine(Run(onEnd, runNumber));
    }

    public virtual void StopAnimation()
    {
        if (animationCoroutine != null)
        {
            StopCoroutine(animationCoroutine);
            animationCoroutine = null;
        }
    }

    protected abstract IEnumerator AnimationCoroutine(UnityAction onEnd);

    protected void InvokeAction(UnityAction action)
    {
        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// The end callback may start the animation again; then the new run keeps its handle.
    /// </summary>
    private IEnumerator Run(UnityAction onEnd, int number)
    {
        yield return AnimationCoroutine(onEnd);
        if (runNumber == number)
        {
            animationCoroutine = null;
        }
    }
}
