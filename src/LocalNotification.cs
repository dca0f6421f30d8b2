using System;
using Hospital;
using I2.Loc;

/// <summary>
/// One local reminder: when it fires, what it says, which settings group governs it, its id (one
/// reminder per id in a batch) and the minimum number of minutes it may come after now. Schedule
/// hands it to the device's notifications under the given id.
/// </summary>
public abstract class LocalNotification
{
    private const string BODY_TERM_PREFIX = "push_notifications/PUSH_";

    private DateTime fireDate;

    protected LocalNotification(DateTime fireDate)
    {
        this.fireDate = fireDate;
    }

    public DateTime GetFireDate()
    {
        return fireDate;
    }

    /// <summary>
    /// Moves the reminder, e.g. when it would come too early or too close to the previous one.
    /// </summary>
    public void SetFireData(DateTime fireDate)
    {
        this.fireDate = fireDate;
    }

    public abstract string GetBody();

    public abstract LocalNotificationController.Group GetGroup();

    public abstract string GetId();

    public abstract string GetTagToAnalitics();

    /// <summary>
    /// The earliest the reminder may fire, in minutes from the moment it is set.
    /// </summary>
    public abstract int getCooldown();

    /// <summary>
    /// Schedules the reminder at its fire date; one already scheduled under the same id is
    /// replaced. It carries no title, so the device shows the app's name above the body.
    /// </summary>
    public void Schedule(int id)
    {
        NotificationCustomPlugin.ScheduleNotification(id, string.Empty, GetBody(), fireDate);
    }

    /// <summary>
    /// One of the numbered texts of a tag, picked at random so repeated reminders vary: the tag
    /// "STORY_" with 5 texts gives push_notifications/PUSH_STORY_1 to PUSH_STORY_5.
    /// </summary>
    protected string GetRandomBodyOfTag(string tag, int textsCount)
    {
        int number = GameState.RandomNumber(1, textsCount + 1);
        return ScriptLocalization.Get(BODY_TERM_PREFIX + tag + number);
    }
}
