/*
 * Item view holder for the delivery popup. On creation it activates its GameObject and, if the
 * popup UI exists, lets the strategy stored in the holder's data render the card data onto it; on
 * destruction it only deactivates the object.
 */
using SmartUI;

namespace MyBeautyFactory
{
    public class EnhancedDeliveryController : IItemViewHolder<EnhancedDeliveryData, EnhancedDeliveryUI>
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

        protected void SetCardData(EnhancedDeliveryData clientCardData)
        {
            var panel = GetPopupUI();
            if (panel == null)
            {
                return;
            }
            data.viewStrategy.SetView(clientCardData, panel);
        }
    }
}
