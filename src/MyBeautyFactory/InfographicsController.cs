/*
 * Infographics panel holder: activates itself and applies its data through the data's strategy,
 * logging an error instead when no popup UI is found.
 */
using SmartUI;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory {
	public class InfographicsController : IItemViewHolder<InfographicsData, InfographicsUI> {
		public override void OnViewCreate() {
			gameObject.SetActive(true);
			SetCardData(data);
		}

		private void SetCardData(InfographicsData newspaperData) {
			var ui = GetPopupUI();
			if (ui == null) {
				Debug.LogError("ui is null");
				return;
			}
			data.ViewStrategy.SetView(data, ui);
		}

		public override void OnViewDestroy() {
			gameObject.SetActive(false);
		}
	}
}
