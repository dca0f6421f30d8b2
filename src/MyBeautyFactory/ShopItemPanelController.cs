/*
 * Binds a ShopItemData to a shop card. On creation it activates the card and lets the item's own
 * view strategy fill the ShopItemPanelUI; on destruction it only deactivates the card.
 */
using UnityEngine;
using SmartUI;
using I2.Loc;

namespace MyBeautyFactory
{
	public class ShopItemPanelController : IItemViewHolder<ShopItemData, ShopItemPanelUI>
	{
		#region Public Interface

		public override void OnViewCreate ()
		{
			gameObject.SetActive (true);

			SetCardData (data);
		}

		public override void OnViewDestroy ()
		{
			gameObject.SetActive (false);
		}

		protected virtual void SetCardData (ShopItemData shopItemData)
		{
			if (gameObject == null)
			{
				Debug.LogError ("controller is null");
				return;
			}

			ShopItemPanelUI panelUI = GetPopupUI();

			// Reads the data field rather than the argument; OnViewCreate passes that same field,
			// so the two agree there.
			data.viewStrategy.SetView (data, panelUI);
		}
		#endregion
    }
}
