/*
 * Item holder for an offer card: on view creation it activates the object and passes its held data
 * to that data's own view strategy, applied to the EnhancedOfferPanelUI on the same object; on
 * destruction it only deactivates.
 */
using UnityEngine;

namespace MireTra
{
	public class EnhancedOfferPanelController : SmartUI.IItemViewHolder<EnhancedOfferData, EnhancedOfferPanelUI>
	{
		public override void OnViewCreate()
		{
			gameObject.SetActive(true);
			SetCardData(data );
		}

		public override void OnViewDestroy()
		{
			gameObject.SetActive(false);
		}
        
		protected virtual void SetCardData(EnhancedOfferData enhancedOfferData)
		{
			if(gameObject == null)
			{
				Debug.LogError("controller is null");
				return;
			}

			EnhancedOfferPanelUI uiController = gameObject.GetComponent<EnhancedOfferPanelUI>();
			if (uiController == null)
			{
				Debug.LogError("ui is null");
				return;
			}

			enhancedOfferData.viewStrategy.SetView(enhancedOfferData, uiController);
		}
	}
}
