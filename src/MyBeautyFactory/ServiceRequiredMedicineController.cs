/*
 * Item view holder for one required medicine. On view creation it activates itself and lets the
 * data's view strategy draw the data onto its ServiceRequiredMedicineUI; on destruction it only
 * deactivates.
 */
using SmartUI;

namespace MyBeautyFactory
{
    public class ServiceRequiredMedicineController : IItemViewHolder<ServiceRequiredMedicineData, ServiceRequiredMedicineUI>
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

        protected virtual void SetCardData(ServiceRequiredMedicineData data)
        {
            ServiceRequiredMedicineUI popupUI = GetPopupUI();
            data.viewStrategy.SetView(data, popupUI);
        }
    }
}
