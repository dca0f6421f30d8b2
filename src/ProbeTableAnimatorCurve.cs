/*
 * Animates a set of transforms with a curve-driven scale and vertical bob, picked from four
 * configured animation states. StartAnimation stops running coroutines, which puts the targets
 * back at their cached positions, then records fresh local positions and launches one scale and
 * one position coroutine for the chosen state. Both coroutines advance curve time by the shared
 * step once per frame and read the shared position cache. StopAnimation restores positions but
 * leaves scale as it was.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ProbeTableAnimatorCurve : MonoBehaviour
{
    [SerializeField]
    private ProbeTableAnimatorCurveState animationClickState;
    [SerializeField]
    private ProbeTableAnimatorCurveState animationCollectState;
    [SerializeField]
    private ProbeTableAnimatorCurveState animationIdleState;
    [SerializeField]
    private ProbeTableAnimatorCurveState animationReadyToCollectState;
   

    [SerializeField]
    private Transform[] targets;

    /// <summary>
    /// Local positions captured at the last start, index-aligned with targets; the position
    /// coroutine offsets from them and StopAnimation restores them.
    /// </summary>
    private List<Vector3> cachedPositions = new List<Vector3>();

    /// <summary>
    /// Handles kept so StopAnimation halts only the coroutines this component launched.
    /// </summary>
    private List<Coroutine> coroutines = new List<Coroutine>();

    /// <summary>
    /// Curve time added per frame, not per second, so playback speed follows frame rate.
    /// </summary>
    private float deltaStep = 0.02f;

    /// <summary>
    /// Default has no case in StartAnimation, so requesting it only stops the current animation and
    /// recaches positions.
    /// </summary>
    public enum ProbeTableAnimation
    {
        Default,
        Collect,
        Click,
        Idle,
        ReadyToCollect
    }

    #region PUBLIC

    public void StartAnimation(ProbeTableAnimation probeTableAnimation, float speed = 0.02f, UnityAction onScaleAnimEnd = null, UnityAction onPosAnimEnd = null)
    {
        // Stopping first restores the previous base positions before recaching, so restarting
        // mid-bob does not bake the current offset into the new base.
        StopAnimation();
        CacheStartPositions();
        deltaStep = speed;

        switch (probeTableAnimation)
        {
            case ProbeTableAnimation.Click:
                // Scale and position start together from the same state; each fires its own
                // callback when it finishes.
                if (animationClickState != null && animationClickState.scaleCurve != null)
                {
                    coroutines.Add(StartCoroutine(ScaleCoroutine(animationClickState.hasLoop, animationClickState.scaleCurve.Value, onScaleAnimEnd)));
                    coroutines.Add(StartCoroutine(PositionCoroutine(animationClickState.hasLoop, animationClickState.positionCurve.Value, onPosAnimEnd)));
                }
                break;
            case ProbeTableAnimation.Collect:
                if (animationCollectState != null && animationCollectState.scaleCurve != null)
                {
                    coroutines.Add(StartCoroutine(ScaleCoroutine(animationCollectState.hasLoop, animationCollectState.scaleCurve.Value, onScaleAnimEnd)));
                    coroutines.Add(StartCoroutine(PositionCoroutine(animationCollectState.hasLoop, animationCollectState.positionCurve.Value, onPosAnimEnd)));
                }
                break;
            case ProbeTableAnimation.Idle:
                if (animationIdleState != null && animationIdleState.scaleCurve != null)
                {
                    coroutines.Add(StartCoroutine(ScaleCoroutine(animationIdleState.hasLoop, animationIdleState.scaleCurve.Value, onScaleAnimEnd)));
                    coroutines.Add(StartCoroutine(PositionCoroutine(animationIdleState.hasLoop, animationIdleState.positionCurve.Value, onPosAnimEnd)));
                }
                break;
            case ProbeTableAnimation.ReadyToCollect:
                if (animationReadyToCollectState != null && animationReadyToCollectState.scaleCurve != null)
                {
                    coroutines.Add(StartCoroutine(ScaleCoroutine(animationReadyToCollectState.hasLoop, animationReadyToCollectState.scaleCurve.Value, onScaleAnimEnd)));
                    coroutines.Add(StartCoroutine(PositionCoroutine(animationReadyToCollectState.hasLoop, animationReadyToCollectState.positionCurve.Value, onPosAnimEnd)));
                }
                break;
        }

    }



    public void StopAnimation()
    {
        if (coroutines != null && coroutines.Count > 0)
        {
            for (int i = 0; i < coroutines.Count; i++)
            {
                if (coroutines[i] != null)
                {
                    StopCoroutine(coroutines[i]);
                    coroutines[i] = null;
                }
            }

            coroutines.Clear();
        }
        SetPositionFromCache();
    }

    #endregion

    #region PRIVATE

    private void SetPositionFromCache()
    {
        // Restores only when the cache matches the target count, so a stop before any start leaves
        // positions untouched unless there are no targets.
        if (cachedPositions.Count == targets.Length)
        {
            for (int i = 0; i < cachedPositions.Count; i++)
            {
                targets[i].localPosition = new Vector3(cachedPositions[i].x, cachedPositions[i].y, cachedPositions[i].z);
            }
        }
    }

    private void CacheStartPositions()
    {
        // Cleared so entries from an earlier start never outlive the current targets.
        cachedPositions.Clear();


        if (targets != null)
        {
            for (int i = 0; i < targets.Length; i++)
            {
                cachedPositions.Add(targets[i].localPosition);
            }
        }
    }

    #endregion

    #region COROUTINES

    private IEnumerator ScaleCoroutine(bool loop, AnimationCurve curve, UnityAction onAnimEnd = null)
    {
        float currentTime = 0;
        Vector3 startScale = Vector3.one;

        // Ends once time passes the curve's last key, so the curve needs at least one key; with
        // loop set, time wraps to zero, so only StopAnimation ends it and the callback never runs.
        while (currentTime <= curve.keys[curve.length - 1].time)
        {
            for (int i = 0; i < targets.Length; i++)
            {
                // Scale is absolute, replacing whatever scale a target had rather than multiplying
                // it.
                targets[i].localScale = startScale * curve.Evaluate(currentTime);
            }
            // Example: a step of 0.02 and a last key at 1 give about 50 frames per pass at any
            // frame rate.
            currentTime += deltaStep;

            if (loop && currentTime > curve.keys[curve.length - 1].time)
            {
                currentTime = 0;
            }

            yield return null;
        }

        if (onAnimEnd != null)
        {
            onAnimEnd();
        }
    }

    private IEnumerator PositionCoroutine(bool loop, AnimationCurve curve, UnityAction onAnimEnd = null)
    {
        float currentTime = 0;
        float startScale = 1;

        while (currentTime <= curve.keys[curve.length - 1].time)
        {
            for (int i = 0; i < targets.Length; i++)
            {
                // Offsets only y from the cached start, so a curve value of 0.5 puts a target half
                // a unit above where it began.
                targets[i].localPosition = cachedPositions[i] + new Vector3(0, startScale * curve.Evaluate(currentTime), 0);
            }
            currentTime += deltaStep;

            if(loop && currentTime > curve.keys[curve.length-1].time)
            {
                currentTime = 0;
            }

            yield return null;
        }

        if (onAnimEnd != null)
        {
            onAnimEnd();
        }
    }

    #endregion

    /// <summary>
    /// Settings for one animation: scale and vertical-offset curve references and whether both
    /// loop.
    /// </summary>
    [System.Serializable]
    public class ProbeTableAnimatorCurveState
    {
        [SerializeField]
        public ScriptableObjectArchitecture.AnimationCurveReference scaleCurve;
       
        [SerializeField]
        public ScriptableObjectArchitecture.AnimationCurveReference positionCurve;
        [SerializeField]
        public bool hasLoop;
    }
}
