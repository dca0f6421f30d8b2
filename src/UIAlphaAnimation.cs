/*
 * Drives a canvas group's alpha from an animation curve, one frame at a time, as a coroutine, then
 * calls the end callback. The curve's last key sets both the length of the animation and its final
 * alpha.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using ScriptableObjectArchitecture;

public class UIAlphaAnimation : ScriptUIAnimation
{
    [SerializeField]
    private CanvasGroup targetCanvas;
    [SerializeField]
    private AnimationCurveReference alphaAnimationCurve;
    [SerializeField]
    private bool loop;

    public CanvasGroup TargetCanvas
    {
        get
        {
            return targetCanvas;
        }
    }

    protected override IEnumerator AnimationCoroutine(UnityAction onEnd)
    {
        var startAlpha = targetCanvas.alpha;

        var currentTime = 0f;
        // Duration is the time of the curve's last key; a curve whose keys end at 0.5 runs for
        // half a second.
        var totalTime = alphaAnimationCurve.Value.keys[alphaAnimationCurve.Value.keys.Length - 1].time;

        while (currentTime < totalTime)
        {
            targetCanvas.alpha = alphaAnimationCurve.Value.Evaluate(currentTime);

            currentTime += Time.deltaTime;

            // When looping, time wraps to zero, so the while loop never exits and onEnd is never
            // reached.
            if (loop && currentTime > totalTime)
            {
                currentTime = 0;
            }

            yield return null;
        }

        // The final frame can stop short of the last key, so alpha is snapped to that key's value.
        targetCanvas.alpha = alphaAnimationCurve.Value.keys[alphaAnimationCurve.Value.keys.Length - 1].value;

        InvokeAction(onEnd);
    }
}
