/*
 * Staff look: same steps as the player look, but the staff background, with its margins and
 * colour, goes on last.
 */
namespace MyBeautyFactory
{
    public class BacklogStaffBubbleViewStrategy : BacklogBubbleViewStrategy
    {
        public override void SetView(BacklogBubbleData backlogBubbleData, BacklogBubbleUI backlogBubbleUI) {
            ClearPanel(backlogBubbleUI);
            backlogBubbleUI.SetSpeechBubbleText(backlogBubbleData.speechText);

            backlogBubbleUI.SetStaffBubbleActive(true);
        }
    }
}
