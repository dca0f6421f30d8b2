using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Sweeps a light streak across a UI element: the streak moves from its start to its end position
/// over sweepDuration, waits sweepInterval and sweeps again until stopped. It is hidden between
/// sweeps and when stopped.
/// </summary>
public class LightSweepScriptAnimation : ScriptUIAnimation
{
    [SerializeField]
    private RectTransform sweep = null;

    [SerializeField]
    private Vector2 startPosition = new Vector2(-200f, 0f);

    [SerializeField]
    private Vector2 endPosition = new Vector2(200f, 0f);

    [SerializeField]
    private float sweepDuration = 0.6f;

    [SerializeField]
    private float sweepInterval = 1.5f;

    public override void StopAnimation()
    {
        base.StopAnimation();
        RectTransform streak = GetSweep();
        if (streak != null && streak != transform)
        {
            streak.gameObject.SetActive(false);
        }
    }

    protected override IEnumerator AnimationCoroutine(UnityAction onEnd)
    {
        RectTransform streak = GetSweep();
        if (streak == null)
        {
            InvokeAction(onEnd);
            yield break;
        }

        bool hideBetween = streak != transform;
        while (true)
        {
            if (hideBetween)
            {
                streak.gameObject.SetActive(true);
            }

            float time = 0f;
            while (time < sweepDuration)
            {
                streak.anchoredPosition = Vector2.Lerp(startPosition, endPosition, time / sweepDuration);
                time += Time.deltaTime;
                yield return null;
            }
            streak.anchoredPosition = endPosition;

            if (hideBetween)
            {
                streak.gameObject.SetActive(false);
            }

            yield return new WaitForSeconds(sweepInterval);
        }
    }

    private RectTransform GetSweep()
    {
        return sweep != null ? sweep : transform as RectTransform;
    }
}
