using UnityEngine;

/// <summary>
/// Registers no completion listener and advances to the next step as soon as it is shown.
/// </summary>
public class SkipableStep : BaseTutorialStep
{
    public SkipableStep()
    {
    }

    protected override void SubscribeToCompleteNotification()
    {
    }

    protected override void PostShowStep()
    {
        this.set.SetNextStep();
    }
}
