/*
 * Card view holder that, when its view is created, activates itself and hands its data and the
 * popup UI to the data's own view strategy. Nothing is drawn when no popup UI is found.
 */
using SmartUI;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory {
    public class IAPBundleCardController : IItemViewHolder<IAPBundleCardData, IAPBundleCardUI> {
        public override void OnViewCreate() {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy() {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(IAPBundleCardData iAPBundleCardData) {
            var panelUI = GetPopupUI();
            if (panelUI == null) {
                return;
            }

            data.viewStrategy.SetView(iAPBundleCardData, panelUI);
        }
    }
}
