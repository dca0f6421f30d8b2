/*
 * Fills a small-talk bubble in customer style. ClearPanel first hides both avatar pivots. Passing
 * false then selects the customer sprite, padding and pivot. Finally the customer avatar is
 * rebuilt from the data and its pivot is shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class CustomerTalkBubbleViewStrategy : SmallTalkBubbleViewStrategy
    {
        public override void SetView(SmallTalkBubbleData smallTalkBubbleData, SmallTalkBubbleUI smallTalkBubbleUI)
        {
            ClearPanel(smallTalkBubbleUI);

            smallTalkBubbleUI.SetBubbleText(smallTalkBubbleData.bubbleText);
            smallTalkBubbleUI.SetBubbleBg(false);
            smallTalkBubbleUI.SetBubbleLayout(false);
            smallTalkBubbleUI.SetBubblePivot(false);
            smallTalkBubbleUI.SetCustomerAvatar(smallTalkBubbleData.customerAvatarPrefab, smallTalkBubbleData.customerAvatarData);
            smallTalkBubbleUI.SetCustomerAvatarActive(true);
        }
    }
}
