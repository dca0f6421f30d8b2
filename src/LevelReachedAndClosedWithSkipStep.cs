/*
 * Extends the level-reached step with a skip. Before subscribing to its condition, it asks whether
 * the static object or feature named by the step tag is already available. If so, and a step
 * exists at index SKIP_STATIC_STEP, it jumps the tutorial there instead. Each tag uses one of
 * three probes: a rotatable object that exists and is neither locked nor downloading, an
 * unlockable static feature's status, or a RotatableToUnlock's unlocked state. Tags not listed
 * never skip.
 */
using Hospital;
using MyBeautyFactory;

public class LevelReachedAndClosedWithSkipStep : LevelReachedAndClosedStep
{
    private int SKIP_STATIC_STEP = 1;

    protected override void SubscribeToConditionNotification()
    {
        HospitalTutorialStep curStep = GetPrevStep(SKIP_STATIC_STEP);
        
        // Both an available target and a step to jump to are needed; otherwise the base class sets
        // up the normal level condition.
        if (TargetStaticNotLocked() && curStep != null)
         currentStep.SetStep(curStep);
        else
         base.SubscribeToConditionNotification();
    }
    
    private bool TargetStaticNotLocked()
    {
        switch (stepInfo.StepTag)
        {
            case StepTag.level_16_ann_start:
                return IsRotatableExistAndNotLocked("juice_bar");
            case StepTag.level_27_ann_start:
                return IsRotatableExistAndNotLocked("snack_bar") 
                || !IsStaticWorking(LockedFeature.bridge);
            case StepTag.level_33_ann_start:
                return IsRotatableExistAndNotLocked("champagne_bar") || !IsStaticWorking(LockedFeature.bridge);
            case StepTag.level_8_ann_start:
                return IsRotatableExistAndNotLocked("green_bar");
            case StepTag.level_11_ann_start:
                return IsRotatableExistAndNotLocked("coffee_kiosk");
            case StepTag.level_18_ann_start:
                return IsStaticNotLocked(LockedFeature.orchard);
            case StepTag.level_20_ann_start:
                return IsRotatableExistAndNotLocked("RelaxRoom7");
            case StepTag.level_10_ann_start:
                return IsRotatableExistAndNotLocked("RelaxRoom9");
            case StepTag.level_22_ann_start:
            case StepTag.level_36_ann_start:
            case StepTag.level_41_ann_start:
                // These tags skip whenever the orchard has any status other than unlocked.
                return !IsStaticWorking(LockedFeature.orchard);
            case StepTag.level_26_ann_start:
                return IsStaticNotLocked(LockedFeature.saltZone);
            case StepTag.level_24_ann_start:
                return IsCleanableObjectNotLocked("bridge");
            case StepTag.level_15_mineral_clay_intro:
                return IsStaticNotLocked(LockedFeature.clayZone);
            default:
                return false;
        }
    }
    
    private bool IsCleanableObjectNotLocked(string tag)
    {
        RotatableObject rotatableObject = HospitalAreasMapController.Map.FindRotatableObject(tag);
        // A missing object, or one that is not a RotatableToUnlock, returns false.
        if (rotatableObject != null && rotatableObject is RotatableToUnlock)
        {
            RotatableToUnlock rotObj = (RotatableToUnlock)rotatableObject;
            if (rotObj.GetObjectState() == RotatableToUnlock.UnlockableObjectState.unlocked)
                return true;
        }
        
        return false;
    }
    
    private bool IsStaticNotLocked(LockedFeature lockedFeature)
    {
        UnlockableData.FeatureStatus featureUnlockingStatus = ReferenceHolder.Get().unlockableStaticsController
                .GetFeatureUnlockingStatus(lockedFeature);
        // Any status other than locked and unlockable counts as not locked, whereas
        // IsStaticWorking accepts only unlocked.
        return featureUnlockingStatus != UnlockableData.FeatureStatus.locked
               && featureUnlockingStatus != UnlockableData.FeatureStatus.unlockable;
    }
    
    private bool IsStaticWorking(LockedFeature lockedFeature)
    {
        return ReferenceHolder.Get().unlockableStaticsController
                .GetFeatureUnlockingStatus(lockedFeature) == UnlockableData.FeatureStatus.unlocked;
    }
    
    private bool IsRotatableExistAndNotLocked(string tag)
    {
        RotatableObject rotatableObject = HospitalAreasMapController.Map.FindRotatableObject(tag);
        // A missing object returns false, as do the locked and download states; every other state
        // passes.
        if (rotatableObject != null &&
            rotatableObject.state != RotatableObject.State.locked &&
            rotatableObject.state != RotatableObject.State.download)
        {
            return true;
        }
        
        return false;
    }
}
