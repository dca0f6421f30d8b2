// class created for small conditions

using Hospital;

public static class TutorialConditions_MBF {
    /// <summary>
    /// The button shows only when the player is not visiting, the concierge feature is unlocked,
    /// and the tutorial condition holds (or tutorials are off).
    /// </summary>
    public static bool ShowConciergeButton() {
        UnlockableData.FeatureStatus status = ReferenceHolder.Get().unlockableStaticsController.GetFeatureUnlockingStatus(HospitalAreasMapController.Map.concierge.GetLockedFeatureType());
        return !VisitingController.Instance.IsVisiting && status == UnlockableData.FeatureStatus.unlocked && IsFulfilled(new ShowConciergeButtonTutorialCondition());
    }


    /// <summary>
    /// With tutorials disabled every condition counts as met, so no gated feature waits on tutorial
    /// progress.
    /// </summary>
    public static bool IsFulfilled(BaseTutorialCondition condition) {
        if (TutorialValues_MBF.IsTutorialEnabled()) {
            return condition.IsFulfilled();
        } else {
            return true;
        }
    }
}
