/*
 * Binds a SocialPlayerPanelData item to its SocialPlayerPanelUI in a recycled list. Creating the
 * view activates the object and lets the data's view strategy configure the UI; destroying it
 * hides the object.
 */
using Hospital;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory {
	public class SocialPlayerPanelController : SmartUI.IItemViewHolder<SocialPlayerPanelData, SocialPlayerPanelUI> {

		public override void OnViewCreate() {
			gameObject.SetActive(true);

			SetCardData(data);
		}

		public override void OnViewDestroy() {
			gameObject.SetActive(false);
		
		}

		protected virtual void SetCardData(SocialPlayerPanelData socialPlayerPanelData) {
			if (gameObject == null) {
				Debug.LogError("controller is null");
				return;
			}

			SocialPlayerPanelUI ui = GetPopupUI();
			
			// The data must carry a viewStrategy, because that strategy alone decides which panel
			// elements appear.
			socialPlayerPanelData.viewStrategy.SetView(socialPlayerPanelData, ui);

		}
	}
}
