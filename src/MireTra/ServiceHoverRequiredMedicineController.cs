/*
 * Item holder for a required-medicine entry. On create it shows itself and lets the data's view
 * strategy fill the popup UI; on destroy it hides again.
 */
using UnityEngine;

namespace MireTra
{
    public class ServiceHoverRequiredMedicineController : SmartUI.IItemViewHolder<ServiceHoverRequiredMedicineData, ServiceHoverRequiredMedicineUI>
    {
        public override void OnViewCreate()
        {
            this.gameObject.SetActive(true);
            this.SetCardData(this.data);
        }
        public override void OnViewDestroy()
        {
            this.gameObject.SetActive(false);
        }
        protected virtual void SetCardData(ServiceHoverRequiredMedicineData data)
        {
            // Unity's overloaded equality reports a destroyed object as null, so a holder whose
            // object is gone skips drawing.
            if (this.gameObject == null)
            {
                return;
            }

            ServiceHoverRequiredMedicineUI panelUI = this.GetPopupUI();

            data.viewStrategy.SetView(data, panelUI);
        }
    }
}
