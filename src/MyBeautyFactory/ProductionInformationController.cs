/*
 * SmartUI view holder for the production info panel. Creation activates the object and delegates
 * to the strategy stored in data.view. Destruction deactivates the object.
 */
using SmartUI;

namespace MyBeautyFactory
{
    public class ProductionInformationController : IItemViewHolder<ProductionInfoData, ProductionInformationUI>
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

        protected virtual void SetCardData(ProductionInfoData data)
        {
            var infoUI = GetPopupUI();

            // Without a resolved UI, nothing is drawn.
            if (infoUI == null)
            {
                return;
            }
            
            data.view.SetView(data, infoUI);
        }
    }
}
