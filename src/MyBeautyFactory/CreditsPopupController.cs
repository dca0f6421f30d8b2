/*
 * View holder that, when its view is created, passes its data and CreditsPopupUI to a
 * CreditsPopupViewStrategy; destroying the view only deactivates it. When the UI is missing, an
 * error is logged and nothing is set.
 */
using UnityEngine;

namespace MyBeautyFactory
{
	public class CreditsPopupController: SmartUI.IItemViewHolder<CreditsPopupData, CreditsPopupUI>
	{
		private CreditsPopupViewStrategy viewStrategy = new CreditsPopupViewStrategy();

		public override void OnViewCreate()
		{
			SetCardData(data);
		}

		public override void OnViewDestroy()
		{
			base.gameObject.SetActive(false);
		}

		protected virtual void SetCardData(CreditsPopupData creditsPopupData)
		{
			var popup = GetPopupUI();
			if (popup == null)
			{
				Debug.LogError("ui is null");
				return;
			}

			viewStrategy.SetView(creditsPopupData, popup);
		}
	}
}
