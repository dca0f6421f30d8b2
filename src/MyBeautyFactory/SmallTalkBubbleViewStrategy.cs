/*
 * Base for bubble styles. ClearPanel hides both avatar pivots so a SetView implementation can
 * re-enable only the one it uses.
 */
using ScriptableObjectArchitecture;

namespace MyBeautyFactory
{
    public abstract class SmallTalkBubbleViewStrategy
    {
        public abstract void SetView(SmallTalkBubbleData smallTalkBubbleData, SmallTalkBubbleUI smallTalkBubbleUI);

        public void ClearPanel(SmallTalkBubbleUI smallTalkBubbleUI)
        {
            smallTalkBubbleUI.SetStaffAvatarActive(false);
            smallTalkBubbleUI.SetCustomerAvatarActive(false);
        }
    }
}
