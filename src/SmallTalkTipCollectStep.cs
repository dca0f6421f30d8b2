using UnityEngine;

/// <summary>
/// Registers no completion listener, so nothing in this class advances the step.
/// </summary>
public class SmallTalkTipCollectStep : BaseTutorialStep
{
    public SmallTalkTipCollectStep()
    {
    }

    protected override void SubscribeToCompleteNotification()
    {

    }
}
