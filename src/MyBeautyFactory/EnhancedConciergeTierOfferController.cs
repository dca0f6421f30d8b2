/*
 * Item view holder for a tier offer card: on creation it activates its GameObject and passes the
 * holder's data and popup UI to the strategy carried in that data; on destruction it only
 * deactivates the object.
 */
using SmartUI;

namespace MyBeautyFactory
{
    public class EnhancedConciergeTierOfferController : IItemViewHolder<EnhancedConciergeTierOfferData, EnhancedConciergeTierOfferUI>
    {
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        private void SetCardData(EnhancedConciergeTierOfferData data)
        {
            var panel = GetPopupUI();
            if (panel == null)
            {
                return;
            }
            data.viewStrategy.SetView(data, panel);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }
    }
}
