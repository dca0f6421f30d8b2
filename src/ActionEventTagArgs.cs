/*
 * Packs a story action's type, subject, amount, optional tag and optional story chapter into
 * public fields, filled by the constructor, as arguments for a notification event.
 */
using Hospital;
using Hospital.Story;
using Hospital.Story.Actions;

public class ActionEventTagArgs : BaseNotificationEventArgs {
    public StoryAction.StoryActionType ActionType;
    public StoryAction.StoryActionSubject ActionSubject;
    public string Tag;
    public int Amount;
    /// <summary>
    /// Null unless the caller passes a chapter as the last constructor argument.
    /// </summary>
    public StoryChapter StoryChapter;
    /// <summary>
    /// Amount is the only required value after type and subject; tag and chapter default to null.
    /// </summary>
    public ActionEventTagArgs(StoryAction.StoryActionType ActionType, StoryAction.StoryActionSubject ActionSubject, int Amount, string Tag = null, string message = null, StoryChapter storyChapter = null) : base(null) {
        this.ActionType = ActionType;
        this.ActionSubject = ActionSubject;
        this.Tag = Tag;
        this.Amount = Amount;
        this.StoryChapter = storyChapter;
    }
}
