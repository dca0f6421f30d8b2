using Hospital.Story;

/// <summary>
/// Carries the story chapter an event is about (null when the event concerns no single
/// chapter), the index of the chapter task it concerns (-1 for none), whether the chapter was
/// shown from the backlog, and one more index that callers pass as -1.
/// </summary>
public class ChapterStoryEventArgs : BaseNotificationEventArgs
{
    public readonly StoryChapter storyChapter;
    public readonly int taskIndex;
    public readonly bool fromBacklog;
    public readonly int extraIndex;

    public ChapterStoryEventArgs(StoryChapter storyChapter = null, int taskIndex = -1, bool fromBacklog = false, int extraIndex = -1, string message = null) : base(message)
    {
        this.storyChapter = storyChapter;
        this.taskIndex = taskIndex;
        this.fromBacklog = fromBacklog;
        this.extraIndex = extraIndex;
    }
}
