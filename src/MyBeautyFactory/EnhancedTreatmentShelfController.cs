/*
 * Acts as the view holder for the treatment shelf. Creation activates the object and lets the
 * data's strategy fill the UI, and destruction deactivates it. The initializer calls OnViewDestroy
 * from its Exit.
 */
using SmartUI;

namespace MyBeautyFactory 
{
    public class EnhancedTreatmentShelfController : IItemViewHolder<EnhancedTreatmentShelfData, EnhancedTreatmentShelfUI>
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

        protected void SetCardData(EnhancedTreatmentShelfData shelfData)
        {
            var ui = GetPopupUI();
            shelfData.viewStrategy.SetView(shelfData, ui);
        }

        public EnhancedTreatmentShelfUI GetEnhancedTreatmentShelfUI()
        {
            return GetPopupUI();
        }
    }
}
