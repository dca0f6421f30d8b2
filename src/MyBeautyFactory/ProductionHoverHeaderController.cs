/*
 * Binds hover header data to its UI through the SmartUI view holder. Creation activates the object
 * and hands the data to the strategy carried in the data. Destruction deactivates the object.
 */
using SmartUI;

namespace MyBeautyFactory
{
    public class ProductionHoverHeaderController : IItemViewHolder<ProductionHoverHeaderData, ProductionHoverHeaderUI>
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

        protected virtual void SetCardData(ProductionHoverHeaderData data)
        {
            var productionUi = GetPopupUI();
            // Requires data.viewStrategy to be set, since it is called without a null check.
            data.viewStrategy.SetView(data, productionUi);
        }
    }
}
