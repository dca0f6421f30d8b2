using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Fades a CanvasGroup in (to openAlpha) or out (to 0) over a duration along a curve, then calls
/// back; a new fade replaces the running one and starts from the current alpha. On an inactive
/// object, where no coroutine can run, the fade ends at once.
/// </summary>
public class AlphaAnimation : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup canvasGroup = null;

    [SerializeField]
    private float openingDuration = 0.25f;

    [SerializeField]
    private float closingDuration = 0.2f;

    [SerializeField]
    private float openAlpha = 1f;

    /// <summary>
    /// Progress of a fade over normalized time, 0 at the start alpha and 1 at the end alpha.
    /// </summary>
    [SerializeField]
    private AnimationCurve fadeCurve = null;

    private Coroutine fadeCoroutine;

    public void SetalphaClosed()
    {
        StopFade();
        GetCanvasGroup().alpha = 0f;
    }

    public void SetAlphaOpen()
    {
        StopFade();
        GetCanvasGroup().alpha = openAlpha;
    }

    public void ShowOpeningAlphaAnimation(UnityAction onEnd = null)
    {
        StartFade(openAlpha, openingDuration, onEnd);
    }

    public void ShowClosingAlphaAnimation(UnityAction onEnd = null)
    {
        StartFade(0f, closingDuration, onEnd);
    }

    private void StartFade(float endAlpha, float duration, UnityAction onEnd)
    {
        StopFade();

        if (!gameObject.activeInHierarchy || duration <= 0f)
        {
            GetCanvasGroup().alpha = endAlpha;
            if (onEnd != null)
            {
                onEnd();
            }
            return;
        }

        fadeCoroutine = StartCoroutine(Fade(endAlpha, duration, onEnd));
    }

    private void StopFade()
    {
        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
            fadeCoroutine = null;
        }
    }

    private IEnumerator Fade(float endAlpha, float duration, UnityAction onEnd)
    {
        CanvasGroup group = GetCanvasGroup();
        float startAlpha = group.alpha;
        float time = 0f;

        while (time < duration)
        {
            float progress = fadeCurve != null && fadeCurve.length > 1 ? fadeCurve.Evaluate(time / duration) : time / duration;
            group.alpha = Mathf.LerpUnclamped(startAlpha, endAlpha, progress);
            time += Time.deltaTime;
            yield return null;
        }

        group.alpha = endAlpha;
        fadeCoroutine = null;

        if (onEnd != null)
        {
            onEnd();
        }
    }

    /// <summary>
    /// The group given in the inspector, else the one on this object (added when missing).
    /// </summary>
    private CanvasGroup GetCanvasGroup()
    {
        if (canvasGroup == null)
        {
            canvasGroup = GetComponent<CanvasGroup>();
            if (canvasGroup == null)
            {
                canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }
        }
        return canvasGroup;
    }
}
