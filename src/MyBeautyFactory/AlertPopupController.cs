/*
 * View holder that, when its view is created, passes its held data and popup UI to an
 * AlertPopupStrategy, logging an error if no UI is found. Destroying the view only deactivates the
 * GameObject.
 */
using SmartUI;
using UnityEngine;

namespace MyBeautyFactory {
	public class AlertPopupController : IItemViewHolder<AlertPopupData, AlertPopupUI> {
		private AlertPopupStrategy strategy = new AlertPopupStrategy();

		public override void OnViewCreate() {
			SetCardData(data);
		}

		private void SetCardData(AlertPopupData data) {
			AlertPopupUI popupUI = GetPopupUI();
			if (popupUI == null) {
				Debug.LogError("ui is null");
			}
			else {
				strategy.SetView(data, popupUI);
			}
		}

		public override void OnViewDestroy() {
			base.gameObject.SetActive(false);
		}
	}
}
