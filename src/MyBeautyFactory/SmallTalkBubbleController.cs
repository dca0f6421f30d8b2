/*
 * Shows a small-talk bubble when its view is created and hides it when destroyed. The strategy
 * stored on the data decides whether it is drawn as staff or customer speech.
 */
using SmartUI;

namespace MyBeautyFactory
{
    public class SmallTalkBubbleController : IItemViewHolder<SmallTalkBubbleData, SmallTalkBubbleUI>
    {
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(SmallTalkBubbleData samallTalkBubbleData)
        {
            SmallTalkBubbleUI ui = GetPopupUI();
            if (ui == null)
            {
                return;
            }

            data.viewStrategy.SetView(samallTalkBubbleData, ui);
        }

        /// <summary>
        /// Lets other code hide or show the bubble without destroying the view.
        /// </summary>
        public void SetBubbleVisibilityState(bool isActive)
        {
            gameObject.SetActive(isActive);
        }
    }
}
