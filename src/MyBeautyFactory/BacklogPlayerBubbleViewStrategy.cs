/*
 * Player look: hides both backgrounds, sets the text, then switches on the player background,
 * which applies the player margins and colour.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class BacklogPlayerBubbleViewStrategy : BacklogBubbleViewStrategy
    {
        public override void SetView(BacklogBubbleData backlogBubbleData, BacklogBubbleUI backlogBubbleUI) {
            ClearPanel(backlogBubbleUI);
            backlogBubbleUI.SetSpeechBubbleText(backlogBubbleData.speechText);

            backlogBubbleUI.SetPlayerBubbleActive(true);
        }
    }
}
