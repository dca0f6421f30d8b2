/*
 * The base for settings category strategies. Subclasses implement SetView, and ClearView hides the
 * labels, buttons, toggles and scrolls used by all four categories, so each SetView can then show
 * only its own.
 */
using UnityEngine;

namespace MyBeautyFactory
{
	public abstract class SettingsCategoriesPanelViewStrategy
	{
		public abstract void SetView(SettingsCategoriesPanelData data, SettingsCategoriesPanelUI panel);

		/// <summary>
		/// Only visibility setters are called here, each with false; no handler or data is bound,
		/// which is left to the subclass's SetView.
		/// </summary>
		public void ClearView(SettingsCategoriesPanelUI panel)
		{
		    panel.SetConnectToFbLabelActive(false);
		    panel.SetConnectToGCLabelActive(false);
			panel.SetSettingsSupportButtonActive(false);
			panel.SetSettingsPrivacyButtonActive(false);
			panel.SetSettingsTermsButtonActive(false);
			panel.SetSettingsCreditsButtonActive(false);
			panel.SetSettingsSoundToggleButtonActive(false);
			panel.SetSettingsMusicToggleButtonActive(false);
			panel.SetSettingsFbButtonActive(false);
			panel.SetSettingsGCButtonActive(false);
			panel.SetSettingsGoogleButtonActive(false);
			panel.SetCommunityInstagramButtonActive(false);
			panel.SetCommunityFacebookButtonActive(false);
			panel.SetLanguagesScrollActive(false);
			panel.SetNotificationsInfoActive(false);
			panel.SetNotificationsScrollActive(false);
		}
	}
}
