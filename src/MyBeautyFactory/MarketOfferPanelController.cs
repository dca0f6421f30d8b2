/*
 * View holder for a market offer panel. On view creation it activates its GameObject and passes
 * the held data, with the MarketOfferPanelUI on that same GameObject, to the data's own
 * viewStrategy, which decides the layout. Destroying the view only deactivates it.
 */
using SmartUI;
using UnityEngine;
using MireTra;

namespace MyBeautyFactory {
	public class MarketOfferPanelController : IItemViewHolder<MarketOfferData, MarketOfferPanelUI> {
		public override void OnViewCreate() {
			base.gameObject.SetActive(true);
			SetCardData(data);
		}

		public override void OnViewDestroy() {
			base.gameObject.SetActive(false);
		}

		protected virtual void SetCardData(MarketOfferData marketOfferData) {
			if (base.gameObject == null) {
				Debug.LogError("controller is null");
				return;
			}
			MarketOfferPanelUI component = base.gameObject.GetComponent<MarketOfferPanelUI>();
			if (component == null) {
				Debug.LogError("ui is null");
			}
			else {
				marketOfferData.viewStrategy.SetView(marketOfferData, component);
			}
		}
	}
}
