using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Scales a UI element from its current scale to the one asked for over duration along its own
/// curve (0 at the start, 1 at the end scale), then calls back. A new request replaces the running
/// one; on an inactive object the scale is set at once.
/// </summary>
public class UiScaleAnimation : MonoBehaviour
{
    [SerializeField]
    private Transform target = null;

    [SerializeField]
    private float duration = 0.25f;

    [SerializeField]
    private AnimationCurve scaleCurve = null;

    private Coroutine scaleCoroutine;

    public void ShowScaleAnimation(Vector3 endScale, UnityAction onEnd)
    {
        if (scaleCoroutine != null)
        {
            StopCoroutine(scaleCoroutine);
            scaleCoroutine = null;
        }

        if (!gameObject.activeInHierarchy || duration <= 0f)
        {
            GetTarget().localScale = endScale;
            if (onEnd != null)
            {
                onEnd();
            }
            return;
        }

        scaleCoroutine = StartCoroutine(Scale(endScale, onEnd));
    }

    private IEnumerator Scale(Vector3 endScale, UnityAction onEnd)
    {
        Transform scaled = GetTarget();
        Vector3 startScale = scaled.localScale;
        float time = 0f;

        while (time < duration)
        {
            float progress = scaleCurve != null && scaleCurve.length > 1 ? scaleCurve.Evaluate(time / duration) : time / duration;
            scaled.localScale = Vector3.LerpUnclamped(startScale, endScale, progress);
            time += Time.deltaTime;
            yield return null;
        }

        scaled.localScale = endScale;
        scaleCoroutine = null;

        if (onEnd != null)
        {
            onEnd();
        }
    }

    private Transform GetTarget()
    {
        return target != null ? target : transform;
    }
}
