namespace Hospital.Story
{
    /// <summary>
    /// Events a chapter sends to its current state. Their numbers match
    /// States.ChapterStateNotifications (Open, Refresh, Next, Stop), so the state receives each
    /// event as the matching id.
    /// </summary>
    public static class StoryEvent
    {
        public enum Event
        {
            Opened = 0,
            Update = 1,
            Next = 2,
            Closed = 3
        }

        /// <summary>
        /// Passes the event on to the state by its number, with no parameters.
        /// </summary>
        public static void Notify(this IState state, Event storyEvent)
        {
            state.Notify((int)storyEvent, null);
        }
    }
}
