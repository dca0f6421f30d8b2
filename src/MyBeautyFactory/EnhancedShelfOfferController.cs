/*
 * Acts as the view holder for one shelf offer card. On creation it activates its object and lets
 * the data's own view strategy fill the popup UI, so viewStrategy must be set before the view is
 * created.
 */
using SmartUI;

namespace MyBeautyFactory 
{
    public class EnhancedShelfOfferController : IItemViewHolder<EnhancedShelfOfferData, EnhancedShelfOfferUI>
    {
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
        }

        protected void SetCardData(EnhancedShelfOfferData shelfData)
        {
            var ui = GetPopupUI();
            shelfData.viewStrategy.SetView(shelfData, ui);
        }
    }
}
