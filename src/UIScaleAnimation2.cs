using System.Collections;
using UnityEngine;

/// <summary>
/// Scales a UI element from its current scale to an end scale along the curve it is given (0 at
/// the start scale, 1 at the end scale; values past 1 overshoot), ending exactly at the end scale.
/// </summary>
public class UIScaleAnimation2 : MonoBehaviour
{
    [SerializeField]
    private Transform target = null;

    private Coroutine scaleCoroutine;

    public void SetScale(Vector3 scale)
    {
        StopScale();
        GetTarget().localScale = scale;
    }

    public void StartUIScaleAnimation(Vector3 endScale, AnimationCurve curve)
    {
        StopScale();

        if (!gameObject.activeInHierarchy || curve == null || curve.length == 0)
        {
            GetTarget().localScale = endScale;
            return;
        }

        scaleCoroutine = StartCoroutine(Scale(endScale, curve));
    }

    private void StopScale()
    {
        if (scaleCoroutine != null)
        {
            StopCoroutine(scaleCoroutine);
            scaleCoroutine = null;
        }
    }

    private IEnumerator Scale(Vector3 endScale, AnimationCurve curve)
    {
        Transform scaled = GetTarget();
        Vector3 startScale = scaled.localScale;
        float duration = curve.keys[curve.length - 1].time;
        float time = 0f;

        while (time < duration)
        {
            scaled.localScale = Vector3.LerpUnclamped(startScale, endScale, curve.Evaluate(time));
            time += Time.deltaTime;
            yield return null;
        }

        scaled.localScale = endScale;
        scaleCoroutine = null;
    }

    private Transform GetTarget()
    {
        return target != null ? target : transform;
    }
}
