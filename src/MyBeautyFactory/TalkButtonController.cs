/*
 * Item holder for one talk button: on creation it activates itself and lets the data's view
 * strategy configure the bound TalkButtonPanelUI, in the same way as QuestsScreenController.
 */
using I2.Loc;
using SmartUI;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory{
    public class TalkButtonController : IItemViewHolder<TalkButtonPanelData, TalkButtonPanelUI>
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

        /// <summary>
        /// Has no effect when no view is bound or the data has no strategy.
        /// </summary>
        protected virtual void SetCardData(TalkButtonPanelData talkButtonPanelData)
        {
            TalkButtonPanelUI popup_UI = GetPopupUI();
            if (popup_UI == null)
                return;

            // set view strategy
            if (talkButtonPanelData.viewStrategy != null)
                talkButtonPanelData.viewStrategy.SetView(talkButtonPanelData, popup_UI);
        }
    }
}
