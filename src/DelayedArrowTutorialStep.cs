/*
 * Base for steps that show their indicator only after a delay. StartCounting loads the delay from
 * GetArrowDelay, and OnUpdate counts it down by frame time, calling ShowDelayedIndicator once when
 * it reaches zero. StopCounting cancels a pending show.
 */
using UnityEngine;

public abstract class DelayedArrowTutorialStep : BaseTutorialStep
{
    private bool counting = false;
    private float time;

    protected bool IsCounting()
    {
        return counting;
    }

    protected void StartCounting()
    {
        time = GetArrowDelay();
        counting = true;
    }

    protected void StopCounting()
    {
        counting = false;
    }

    public override void OnUpdate()
    {
        // A delay of 0 fires on the first update; a negative delay never fires. Example: 1.5
        // seconds at 0.5 per frame gives 1.0, 0.5, 0.0 and fires on the third update.
        if (counting && time >= 0)
        {
            time -= Time.deltaTime;
            if (time <= 0)
            {
                counting = false;
                ShowDelayedIndicator();
            }
        }
    }

    protected virtual float GetArrowDelay()
    {
        return stepInfo.StepArrowDelay;
    }

    public override void OnDestroy()
    {
        StopCounting();
        base.OnDestroy();
    }

    protected abstract void ShowDelayedIndicator();
}
