/*
 * View holder for the box opening screen. When its view is created, it activates itself and hands
 * its data and popup UI to the data's view strategy, which fills the screen. GetPanel gives
 * callers the popup UI, or null when there is none.
 */
using UnityEngine.Events;
using UnityEngine;
using SmartUI;

namespace MyBeautyFactory
{
    public class BoxOpeningScreenController : IItemViewHolder<BoxOpeningScreenData, BoxOpeningScreenUI>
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

        protected virtual void SetCardData(BoxOpeningScreenData boxOpeningScreenData)
        {
            BoxOpeningScreenUI popup = GetPopupUI();

            if (popup == null)
            {
                return;
            }

            // Uses the strategy stored in data; OnViewCreate passes that same data as the
            // argument.
            data.viewStrategy.SetView(boxOpeningScreenData, popup);
        }

        public BoxOpeningScreenUI GetPanel()
        {
            BoxOpeningScreenUI boxOpeningScreenUI = GetPopupUI();

            if (boxOpeningScreenUI == null)
            {
                return null;
            }

            return boxOpeningScreenUI;
        }
    }
}
