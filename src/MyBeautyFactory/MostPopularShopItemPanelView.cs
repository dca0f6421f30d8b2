
/*
 * Applies MostPopularShopItemData to a tile. It binds the click action and sets the offer sprite,
 * then sets the badge through the same method used for later badge-only updates.
 */
namespace MyBeautyFactory
{
	public class MostPopularShopItemPanelView
	{
		#region Public Interface
		public void SetView (MostPopularShopItemData panelData, MostPopularShopItemPanelUI panelUI)
		{
			panelUI.SetPanelButton (panelData.onClickAction);
			panelUI.SetOfferIcon (panelData.offerSprite);
			SetButtonBadgeActive (panelData.isBadgeActive, panelUI);
		}

		public void SetButtonBadgeActive (bool setActive, MostPopularShopItemPanelUI panelUI)
		{
			panelUI.SetPanelBadgeActive (setActive);
		}
		#endregion
	}
}
