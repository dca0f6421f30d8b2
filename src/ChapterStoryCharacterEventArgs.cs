using Hospital.Story;

/// <summary>
/// Carries the story character an event is about and, when known, the code of its chapter.
/// </summary>
public class ChapterStoryCharacterEventArgs : BaseNotificationEventArgs
{
    public readonly StoryCharacter.StoryCharacterTag characterTag;
    public readonly string chapterCode;

    public ChapterStoryCharacterEventArgs(StoryCharacter.StoryCharacterTag characterTag, string chapterCode = null, string message = null) : base(message)
    {
        this.characterTag = characterTag;
        this.chapterCode = chapterCode;
    }
}
