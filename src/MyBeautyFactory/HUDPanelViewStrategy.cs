/*
 * Base for views that configure HUDPanelUI from an IHUDPanelData object. Subclasses implement
 * SetView, and ClearPanel hides a fixed set of HUD controls so a subclass can start blank and
 * enable only what it needs.
 */
namespace MyBeautyFactory
{
	public abstract class HUDPanelViewStrategy
	{
		public abstract void SetView(IHUDPanelData HUDPanelData, HUDPanelUI HUDPanelUI);

		protected void ClearPanel(HUDPanelUI HUDPanelUI)
		{
			HUDPanelUI.SetLevelButtonActive(false);
			HUDPanelUI.SetSoftCurrencyPanelActive(false);
			HUDPanelUI.SetHardCurrencyPanelActive(false);
			HUDPanelUI.SetFriendsButtonActive(false);
			HUDPanelUI.SetSettingsButtonActive(false);
			HUDPanelUI.SetBacklogButtonActive(false);
			HUDPanelUI.SetShopButtonActive(false);
			HUDPanelUI.SetHomeButtonActive(false);
			HUDPanelUI.SetPromoBadgeButtonActive(false);
			HUDPanelUI.SetVisitedPlayerPanelActive(false);
			HUDPanelUI.SetConciergeAccessButtonActive(false);
		}
	}
}
