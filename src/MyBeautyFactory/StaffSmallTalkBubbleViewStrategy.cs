/*
 * Fills a bubble in staff style. ClearPanel runs first; passing true then selects the staff
 * sprite, narrow-left padding and, by default, a top-left pivot. Finally the staff avatar is
 * respawned and its pivot is shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class StaffSmallTalkBubbleViewStrategy : SmallTalkBubbleViewStrategy
    {
        public override void SetView(SmallTalkBubbleData smallTalkBubbleData, SmallTalkBubbleUI smallTalkBubbleUI)
        {
            ClearPanel (smallTalkBubbleUI);

            smallTalkBubbleUI.SetBubbleText(smallTalkBubbleData.bubbleText);
            smallTalkBubbleUI.SetBubbleBg(true);
            smallTalkBubbleUI.SetBubbleLayout(true);
            smallTalkBubbleUI.SetBubblePivot(true);
            smallTalkBubbleUI.SetStaffAvatar(smallTalkBubbleData.staffAvatarPrefab);
            smallTalkBubbleUI.SetStaffAvatarActive(true);
        }
    }
}
