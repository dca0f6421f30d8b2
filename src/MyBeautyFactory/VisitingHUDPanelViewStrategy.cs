/*
 * Visiting-mode view: it casts the data to VisitingHUDPanelData, so any other IHUDPanelData throws
 * InvalidCastException. It then clears the panel, wires the friends, settings and home handlers
 * and the visited-player panel, and shows those four.
 */
namespace MyBeautyFactory
{
	public class VisitingHUDPanelViewStrategy : HUDPanelViewStrategy
	{
		public override void SetView(IHUDPanelData HUDPanelData, HUDPanelUI HUDPanelUI)
		{
			VisitingHUDPanelData visitingPanelData = (VisitingHUDPanelData)HUDPanelData;

			ClearPanel(HUDPanelUI);

			HUDPanelUI.SetFriendsButton(visitingPanelData.OnFriendsButton);
			HUDPanelUI.SetSettingsButton(visitingPanelData.OnSettingsButton, true);
			HUDPanelUI.SetHomeButton(visitingPanelData.OnHomeButton);
			HUDPanelUI.SetVisitedPlayerPanel(visitingPanelData.VisitingPanelData);

			HUDPanelUI.SetFriendsButtonActive(true);
			HUDPanelUI.SetSettingsButtonActive(true);
			HUDPanelUI.SetHomeButtonActive(true);
			HUDPanelUI.SetVisitedPlayerPanelActive(true);
		}
	}
}
