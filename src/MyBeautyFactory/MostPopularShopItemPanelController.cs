/*
 * Drives a most-popular offer tile. When its view is created, it activates the object and pushes
 * the held data through MostPopularShopItemPanelView onto the MostPopularShopItemPanelUI on the
 * same object. Destroying the view only deactivates the object.
 */
using UnityEngine;
using SmartUI;
using I2.Loc;

namespace MyBeautyFactory
{
	public class MostPopularShopItemPanelController : IItemViewHolder<MostPopularShopItemData, MostPopularShopItemPanelUI>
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

		protected virtual void SetCardData (MostPopularShopItemData mostPopularItemData)
		{
			// Unity's overloaded == also reports a destroyed object as null, so this check also
			// stops work on a destroyed tile.
			if (gameObject == null)
			{
				Debug.LogError ("controller is null");
				return;
			}

			// The UI component must sit on the same GameObject; if it is missing, an error is
			// logged and nothing is drawn.
			MostPopularShopItemPanelUI panelUI = gameObject.GetComponent<MostPopularShopItemPanelUI>();

			if (panelUI == null)
			{
				Debug.LogError ("ui is null");
				return;
			}

			MostPopularShopItemPanelView vs = new MostPopularShopItemPanelView();

			vs.SetView (mostPopularItemData, panelUI);
		}

		/// <summary>
		/// Changes only the badge and leaves the rest of the tile's data as it is.
		/// </summary>
		protected virtual void SetBadgeActive (int buttonID, bool setActive)
		{
			if (gameObject == null)
			{
				Debug.LogError ("controller is null");
				return;
			}

			MostPopularShopItemPanelUI panelUI = gameObject.GetComponent<MostPopularShopItemPanelUI>();

			if (panelUI == null)
			{
				Debug.LogError ("ui is null");
				return;
			}

			MostPopularShopItemPanelView vs = new MostPopularShopItemPanelView();

			vs.SetButtonBadgeActive (setActive, panelUI);
		}
		#endregion
	}
}
