/*
 * SmartUI view holder for one requirement slot. Creation activates the object and applies its
 * data, and destruction deactivates it.
 */
using SmartUI;

namespace MyBeautyFactory
{
    public class ProductionRequiredController : IItemViewHolder<ProductionRequiredData, ProductionRequiredUI>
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

        protected virtual void SetCardData(ProductionRequiredData requiredData)
        {
            // These guards stop the update when the object or its ProductionRequiredUI component
            // is missing.
            if (this.gameObject == null)
            {
                return;
            }
            
            var requiredUI = this.gameObject.GetComponent<ProductionRequiredUI>();
            
            if (requiredUI == null)
            {
                return;
            }
            
            // A fresh ProductionRequiredView is made on each call only to run its SetView; it has
            // no fields, so nothing carries over between calls.
            var requiredView = new ProductionRequiredView();
            requiredView.SetView(requiredData, requiredUI);
        }
    }
}
