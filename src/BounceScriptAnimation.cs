/*
 * Scales the target, or this object's own transform when none is set, by the curve's value each
 * frame until the time of the curve's last key, then snaps back to the resting scale. The resting
 * scale is recorded on the first run only, and StopAnimation restores it. With loop on, each
 * bounce is followed by loopDelay seconds, and onEnd runs only after SetLoop(false) ends the
 * cycle.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Bounces a UI element: its scale swells and settles back along bounceCurve (a multiplier of the
/// resting scale over time). Looping bounces again after loopDelay until stopped; a single bounce
/// calls back when it has settled.
/// </summary>
public class BounceScriptAnimation : ScriptUIAnimation
{
    [SerializeField]
    private Transform target = null;

    [SerializeField]
    private AnimationCurve bounceCurve = null;

    [SerializeField]
    private bool loop;

    [SerializeField]
    private float loopDelay = 1f;

    private Vector3 restScale;
    private bool hasRestScale;

    public void SetLoop(bool loop)
    {
        this.loop = loop;
    }

    public override void StopAnimation()
    {
        base.StopAnimation();
        if (hasRestScale)
        {
            GetTarget().localScale = restScale;
        }
    }

    protected override IEnumerator AnimationCoroutine(UnityAction onEnd)
    {
        Transform bounced = GetTarget();
        if (!hasRestScale)
        {
            restScale = bounced.localScale;
            hasRestScale = true;
        }

        AnimationCurve curve = GetCurve();
        float duration = curve.keys[curve.length - 1].time;

        do
        {
            float time = 0f;
            while (time < duration)
            {
                bounced.localScale = restScale * curve.Evaluate(time);
                time += Time.deltaTime;
                yield return null;
            }
            // The last frame can stop short of the curve's end, so the scale is set back exactly.
            bounced.localScale = restScale;

            if (loop)
            {
                yield return new WaitForSeconds(loopDelay);
            }
        }
        while (loop);

        InvokeAction(onEnd);
    }

    private Transform GetTarget()
    {
        return target != null ? target : transform;
    }

    private AnimationCurve GetCurve()
    {
        if (bounceCurve == null || bounceCurve.length < 2)
        {
            // Without a usable curve, a default curve of four keys lasting 0.32 s is built and
            // kept.
            bounceCurve = new AnimationCurve(
                new Keyframe(0f, 1f), new Keyframe(0.12f, 1.2f), new Keyframe(0.24f, 0.95f), new Keyframe(0.32f, 1f));
        }
        return bounceCurve;
    }
}
