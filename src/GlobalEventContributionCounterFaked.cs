using System;
using System.Collections.Generic;
using MovementEffects;

/// <summary>
/// Stands in for the community's contribution while no server reports it: from the moment
/// counting starts to the end of the event the contribution climbs evenly to the goal, and it
/// is the goal once the event is over. It is worked out again every second on the frame loop.
/// </summary>
public class GlobalEventContributionCounterFaked : GlobalEventTimer
{
    private const float UPDATE_INTERVAL_SECONDS = 1f;

    private readonly long endEventEpochTime;
    private readonly int maxGoal;

    private long countingStartTime;
    private IEnumerator<float> counting;

    /// <summary>
    /// endEventEpochTime is the Unix time (seconds) at which the event ends.
    /// </summary>
    public GlobalEventContributionCounterFaked(int endEventEpochTime, int maxGoal)
    {
        this.endEventEpochTime = endEventEpochTime;
        this.maxGoal = maxGoal;
    }

    /// <summary>
    /// Starts again from zero at the current time.
    /// </summary>
    public override void StartCountingContribution()
    {
        StopCountingContribution();
        countingStartTime = ServerTime.getTime();
        UpdateContribution();
        counting = Timing.RunCoroutine(Count());
    }

    /// <summary>
    /// The contribution keeps the value it had.
    /// </summary>
    public override void StopCountingContribution()
    {
        if (counting != null)
        {
            Timing.KillCoroutine(counting);
            counting = null;
        }
    }

    private IEnumerator<float> Count()
    {
        while (true)
        {
            yield return Timing.WaitForSeconds(UPDATE_INTERVAL_SECONDS);
            UpdateContribution();
        }
    }

    private void UpdateContribution()
    {
        long now = ServerTime.getTime();
        long duration = endEventEpochTime - countingStartTime;
        if (duration <= 0 || now >= endEventEpochTime)
        {
            currentContribution = maxGoal;
            return;
        }

        double share = Math.Max(0d, (double)(now - countingStartTime) / duration);
        currentContribution = (int)Math.Min(maxGoal, Math.Floor(maxGoal * share));
    }
}
