/// <summary>
/// Lazily created on the first access to Instance; it holds the notifiers of achievement
/// progress for the whole session. Each event carries the amount of progress made.
/// </summary>
public class AchievementNotificationCenter
{
    private static AchievementNotificationCenter instance = null;

    public readonly NotificationCenter.Notifier<AchievementProgressEventArgs> CureProduced = new NotificationCenter.Notifier<AchievementProgressEventArgs>();
    public readonly NotificationCenter.Notifier<AchievementProgressEventArgs> MedicalPlantsPicked = new NotificationCenter.Notifier<AchievementProgressEventArgs>();

    private AchievementNotificationCenter()
    {
    }

    public static AchievementNotificationCenter Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AchievementNotificationCenter();
            }
            return instance;
        }
    }
}
