/*
 * Connects friend-code popup data to its view. On creation, the strategy wires the close action
 * and input panel; later, the typed code can be read or the field focused on request. Each call
 * fetches the UI afresh and does nothing, or returns null, when none is available.
 */
using SmartUI;
using UnityEngine;

namespace MyBeautyFactory
{
	public class SocialPasteCodePopupController : IItemViewHolder<SocialPasteCodePopupData,
 		SocialPasteCodePopup>
	{
		SocialPasteCodePopupStrategy viewStrategy = new SocialPasteCodePopupStrategy();

		public override void OnViewCreate()
		{
            SetCardData(data);
		}

        private void SetCardData(SocialPasteCodePopupData data)
        {
            SocialPasteCodePopup ui = GetPopupUI();
            if (ui == null)
            {
                return;
            }

            viewStrategy.SetView(data, ui);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Returns the text as typed; upper-casing happens in the caller.
        /// </summary>
        public string GetFriendCode()
        {
            SocialPasteCodePopup ui = GetPopupUI();
            if (ui == null)
            {
                return null;
            }
            return ui.GetFriendCodePanel().GetText();
        }

        public void SetInputTextSelected()
        {
            SocialPasteCodePopup ui = GetPopupUI();
            if (ui == null)
            {
                return;
            }
            ui.SetSelectedText();
        }
	}
}
