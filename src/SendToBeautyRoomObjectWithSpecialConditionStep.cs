using UnityEngine;

/// <summary>
/// Same client card step, but its condition is marked fulfilled as soon as it is subscribed, so it
/// never waits.
/// </summary>
public class SendToBeautyRoomObjectWithSpecialConditionStep : SendToBeautyRoomObjectStep
{
    public SendToBeautyRoomObjectWithSpecialConditionStep()
    {
    }

    protected override void SubscribeToConditionNotification()
    {
        SetConditionFulified();
    }

    protected override bool HasCondition()
    {
        return true;
    }
}
