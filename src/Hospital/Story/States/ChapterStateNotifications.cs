namespace Hospital.Story.States
{
    /// <summary>
    /// Ids a chapter sends to its current state through Notify((int)id, parameters). They stand
    /// in the order of the chapter's own events (opened, updated, next, closed), so an event
    /// passed on by its number reaches the state as the matching id.
    /// </summary>
    public enum ChapterStateNotifications
    {
        Open = 0,
        Refresh = 1,
        Next = 2,
        Stop = 3
    }
}
