/*
 * Base for the bubble looks. ClearPanel hides both backgrounds so that a subclass can switch
 * exactly one back on.
 */
namespace MyBeautyFactory
{
    public abstract class BacklogBubbleViewStrategy
    {
        public abstract void SetView(BacklogBubbleData backlogBubbleData, BacklogBubbleUI backlogBubbleUI);

        protected void ClearPanel(BacklogBubbleUI backlogBubbleUI) {
            backlogBubbleUI.SetPlayerBubbleActive(false);
            backlogBubbleUI.SetStaffBubbleActive(false);
        }
    }
}
