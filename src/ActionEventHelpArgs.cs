/*
 * Packs a story action's type, subject, help request kind and amount into public fields, set once
 * by the constructor, as arguments for a notification event.
 */
using Hospital;
using Hospital.Story.Actions;

public class ActionEventHelpArgs : BaseNotificationEventArgs {
    public StoryAction.StoryActionType ActionType;
    public StoryAction.StoryActionSubject ActionSubject;
    public HelpRequestType HelpRequestType;
    public int Amount;
    /// <summary>
    /// Copies each of the four values into its field and passes null to the base constructor.
    /// </summary>
    public ActionEventHelpArgs(StoryAction.StoryActionType ActionType, StoryAction.StoryActionSubject ActionSubject, HelpRequestType helpRequestType, int Amount, string message = null) : base(null) {
        this.ActionType = ActionType;
        this.ActionSubject = ActionSubject;
        this.HelpRequestType = helpRequestType;
        this.Amount = Amount;
    }
}
