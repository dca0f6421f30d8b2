/*
 * Fulfils a tutorial step's condition once the unlockable static feature mapped from
 * stepInfo.staticRoom reaches the unlocked status. It checks that status immediately and otherwise
 * waits for LockedFeatureStatusChanged events. It detaches its handler when the matching unlock
 * arrives or when the step is destroyed.
 */
using MyBeautyFactory;

public class FullscreenWithUnwrapStaticObjectConditionStep : BaseTutorialStep
{
    protected override void SubscribeToCompleteNotification()
    {

    }
    
    protected override void SubscribeToConditionNotification()
    {
        if (IsStaticObjectUnlocked())
        {
            SetConditionFulified();
            return;
        }
        
        NotificationCenter.Instance.LockedFeatureStatusChanged.Notification += LockedFeatureStatusChanged_Notification;
    }
    
    private bool IsStaticObjectUnlocked()
    {
        return ReferenceHolder.Get().unlockableStaticsController.GetFeatureUnlockingStatus(
            MapStaticObjectToLockedFeature()) == UnlockableData.FeatureStatus.unlocked;
    }
    
    private void LockedFeatureStatusChanged_Notification(LockedFeatureEventArgs eventArgs)
    {
        // Status changes for other features, or for this feature in any state other than unlocked,
        // are ignored and leave the handler attached.
        if (MapStaticObjectToLockedFeature() == eventArgs.lockedFeture &&
            eventArgs.status == UnlockableData.FeatureStatus.unlocked)
        {
            SetConditionFulified();
            NotificationCenter.Instance.LockedFeatureStatusChanged.Notification -=
                LockedFeatureStatusChanged_Notification;
        }
    }
    
    private LockedFeature MapStaticObjectToLockedFeature()
    {
        switch (stepInfo.staticRoom)
        {
            case StaticRoom.Boutique:
                return LockedFeature.beautique;
            case StaticRoom.EnhancementShop:
                return LockedFeature.cosmeticStore;
            case StaticRoom.ConciergeHouse:
                return LockedFeature.concierge;
            // Any room other than the three listed falls back to the same feature as Boutique.
            default:
                return LockedFeature.beautique;
        }
    }
    
    protected override bool HasCondition()
    {
        return true;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        NotificationCenter.Instance.LockedFeatureStatusChanged.Notification -=
            LockedFeatureStatusChanged_Notification;
    }
}
