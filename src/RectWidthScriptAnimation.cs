using System.Collections;
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Animates the width of a RectTransform from its current width to the end width along a curve
/// (0 at the start, 1 at the end width), then calls back. SetUseConstant picks the curve written on
/// the component or the shared curve asset.
/// </summary>
public class RectWidthScriptAnimation : ScriptUIAnimation
{
    [SerializeField]
    private RectTransform target = null;

    [SerializeField]
    private AnimationCurveReference widthCurve = null;

    [SerializeField]
    private float endWidth;

    public void SetEndWidth(float width)
    {
        endWidth = width;
    }

    public void SetUseConstant(bool useConstant)
    {
        if (widthCurve == null)
        {
            widthCurve = new AnimationCurveReference();
        }
        widthCurve.UseConstant = useConstant;
    }

    protected override IEnumerator AnimationCoroutine(UnityAction onEnd)
    {
        RectTransform rect = target != null ? target : transform as RectTransform;
        if (rect == null)
        {
            InvokeAction(onEnd);
            yield break;
        }

        AnimationCurve curve = GetCurve();
        float startWidth = rect.sizeDelta.x;
        float goal = endWidth;
        float duration = curve.keys[curve.length - 1].time;

        float time = 0f;
        while (time < duration)
        {
            rect.sizeDelta = new Vector2(Mathf.LerpUnclamped(startWidth, goal, curve.Evaluate(time)), rect.sizeDelta.y);
            time += Time.deltaTime;
            yield return null;
        }
        rect.sizeDelta = new Vector2(goal, rect.sizeDelta.y);

        InvokeAction(onEnd);
    }

    /// <summary>
    /// The chosen curve; when it is missing (no asset, no keys) the width eases in over 0.25 s.
    /// </summary>
    private AnimationCurve GetCurve()
    {
        AnimationCurve curve = null;
        if (widthCurve != null && (widthCurve.UseConstant || widthCurve.Variable != null))
        {
            curve = widthCurve.Value;
        }

        if (curve == null || curve.length < 2)
        {
            curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 1f));
        }
        return curve;
    }
}
