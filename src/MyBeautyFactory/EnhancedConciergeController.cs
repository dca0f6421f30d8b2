/*
 * Item view holder that pushes EnhancedConciergeData into its EnhancedConciergeUI through the
 * data's view strategy, so the strategy object decides which panels and texts appear. Creating the
 * view activates the GameObject and applies the stored data, and destroying it only deactivates
 * it. Each public helper first checks that the GameObject and the popup UI exist; if either is
 * missing it does nothing or returns null.
 */
namespace MyBeautyFactory
{
    using I2.Loc;
    using SimpleUI;
    using SmartUI;
    using UnityEngine;
    public class EnhancedConciergeController : IItemViewHolder<EnhancedConciergeData, EnhancedConciergeUI>
    {
        public override void OnViewCreate()
        {
            this.gameObject.SetActive(true);
            this.SetCardData(this.data);
        }

        public override void OnViewDestroy() => this.gameObject.SetActive(false);

        protected virtual void SetCardData(EnhancedConciergeData data)
        {
            if (this.gameObject == null)
            {
                return;
            }
            EnhancedConciergeUI popupUI = this.GetPopupUI();
            if (popupUI == null)
            {
                return;
            }
            // The layout comes entirely from the strategy, so data.viewStrategy must be set before
            // this runs.
            data.viewStrategy.SetView(data, popupUI);
        }

        public void SetTicketsAmount(int ticketsAmount)
        {
            if (this.gameObject == null)
            {
                return;
            }
            EnhancedConciergeUI popupUI = this.GetPopupUI();
            if (popupUI == null)
            {
                return;
            }
            popupUI.SetTicketsAmount(ticketsAmount.ToString());
        }

        public ButtonUI GetCollectVoucherButton()
        {
            if (this.gameObject == null)
            {
                return null;
            }
            EnhancedConciergeUI popupUI = this.GetPopupUI();
            if (popupUI == null)
            {
                return null;
            }
            return popupUI.GetCollectVoucherButton();
        }
    }
}
