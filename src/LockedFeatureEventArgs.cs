using MyBeautyFactory;

/// <summary>
/// Carries a locked feature of the map and the unlock status it has now.
/// </summary>
public class LockedFeatureEventArgs : BaseNotificationEventArgs
{
    public readonly LockedFeature lockedFeture;
    public readonly UnlockableData.FeatureStatus status;

    public LockedFeatureEventArgs(LockedFeature lockedFeture, UnlockableData.FeatureStatus status, string message = null) : base(message)
    {
        this.lockedFeture = lockedFeture;
        this.status = status;
    }
}
