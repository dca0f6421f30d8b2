/*
 * Configures HUDPanelUI for the home screen: clears it, binds every callback and the level
 * progress from HomeHUDPanelData, then turns on the home controls.
 */
namespace MyBeautyFactory
{
	public class HomeHUDPanelViewStrategy : HUDPanelViewStrategy
	{
		public override void SetView(IHUDPanelData HUDPanelData, HUDPanelUI hUDPanelUI)
		{
            // The as cast gives null for other data types; HUDPanelController only routes
            // HomeHUDPanelData here.
            HomeHUDPanelData dataToShow = HUDPanelData as HomeHUDPanelData;

            ClearPanel(hUDPanelUI);
			hUDPanelUI.SetLevelButton(dataToShow.OnLevelButton);
			hUDPanelUI.SetSoftCurrencyPanel(dataToShow.OnSoftCurrencyClicked);
			hUDPanelUI.SetHardCurrencyPanel(dataToShow.OnHardCurrencyClicked);
		    hUDPanelUI.SetInfoButton(dataToShow.OnInfoButton);
            hUDPanelUI.SetFriendsButton(dataToShow.OnFriendsButton);
			hUDPanelUI.SetSettingsButton(dataToShow.OnSettingsButton, false);
            hUDPanelUI.SetBacklogButton(dataToShow.OnQuestsButton);
			hUDPanelUI.SetShopButton(dataToShow.OnShopButton);
			hUDPanelUI.SetPromoBadgeButton(dataToShow.OnPromoBadgeClicked);
			hUDPanelUI.SetLevelProgressIndicator(dataToShow.CurrentExp, dataToShow.RequiredExp, dataToShow.CurrentLevel);
			// The promo badge shows only when the starter pack check passes.
			hUDPanelUI.SetPromoBadgeButtonActive(AnalyticsController.instance.starterPack.CheckForStarterPack());

			// Visibility is set after binding, so controls appear with their actions attached.
			hUDPanelUI.SetLevelButtonActive(true);
			hUDPanelUI.SetSoftCurrencyPanelActive(true);
			hUDPanelUI.SetHardCurrencyPanelActive(true);
			hUDPanelUI.SetFriendsButtonActive(true);
			hUDPanelUI.SetSettingsButtonActive(true);
            hUDPanelUI.SetBacklogButtonActive(true);
			hUDPanelUI.SetShopButtonActive(true);
			// Concierge button visibility follows the tutorial condition rather than always being
			// on.
			hUDPanelUI.SetConciergeAccessButtonActive(TutorialConditions_MBF.ShowConciergeButton());
		}
	}
}
