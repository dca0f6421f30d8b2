/*
 * Activates its game object on view creation and renders its data through the strategy carried
 * inside that data, so the builder of the data chooses the drawing; destroying the view only hides
 * the object.
 */
using SmartUI;
using UnityEngine;

namespace MyBeautyFactory
{
    public class ServiceCounterPopupController : IItemViewHolder<ServiceCounterPopupData, ServiceCounterPopupUI>
    {
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        private void SetCardData(ServiceCounterPopupData data)
        {
            var ui = GetPopupUI();
            if (ui == null)
            {
                Debug.LogError("ui is null");
                return;
            }

            // Without a strategy in the data, nothing is drawn and the error is only logged.
            if (data.viewStrategy != null)
                data.viewStrategy.SetView(data, ui);
            else
                Debug.LogError("view strategy is null");
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }
    }
}
