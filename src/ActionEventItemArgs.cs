/*
 * Packs a story action's type, subject, medicine item, amount and optional tag into public fields,
 * set by the constructor, as arguments for a notification event.
 */
using Hospital;
using Hospital.Story;
using Hospital.Story.Actions;

public class ActionEventItemArgs : BaseNotificationEventArgs {
    public StoryAction.StoryActionType ActionType;
    public StoryAction.StoryActionSubject ActionSubject;
    public MedicineRef Item;
    /// <summary>
    /// Stays null when the caller leaves out the tag argument.
    /// </summary>
    public string Tag;
    public int Amount;
    /// <summary>
    /// Item comes before Amount here, and the base constructor receives null.
    /// </summary>
    public ActionEventItemArgs(StoryAction.StoryActionType ActionType, StoryAction.StoryActionSubject ActionSubject, MedicineRef Item, int Amount, string Tag = null, string message = null) : base(null) {
        this.ActionType = ActionType;
        this.ActionSubject = ActionSubject;
        this.Item = Item;
        this.Tag = Tag;
        this.Amount = Amount;
    }
}
