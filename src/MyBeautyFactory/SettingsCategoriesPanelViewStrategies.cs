/*
 * Four strategies, one per settings category. Each starts with ClearView, then binds callbacks or
 * button data from SettingsCategoriesPanelData and turns on only its own controls. One
 * SettingsCategoriesPanelUI is shared by all categories, so this clear-then-show order keeps the
 * controls of the previously shown category hidden.
 */
using UnityEngine;
	
namespace MyBeautyFactory
{
	public class CommunitySettingsCategoriesPanelViewStrategy : SettingsCategoriesPanelViewStrategy
	{
		public override void SetView(SettingsCategoriesPanelData data, SettingsCategoriesPanelUI panel)
		{
			ClearView(panel);
			panel.SetCommunityInstagramButton(data.onInstagramButtonClick);
			panel.SetCommunityFacebookButton(data.onFacebookButtonClick);
			panel.SetCommunityInstagramButtonActive(true);
			panel.SetCommunityFacebookButtonActive(true);
		}
	}

	public class LanguageSettingsCategoriesPanelViewStrategy : SettingsCategoriesPanelViewStrategy
	{
		public override void SetView(SettingsCategoriesPanelData data, SettingsCategoriesPanelUI panel)
		{
			ClearView(panel);
			// The language buttons are built with SetNoFlagsButtonsPanel, whereas the
			// notifications strategy uses SetButtonsPanel.
			panel.SetLanguagesScroll(data.languageButtonsData);
			panel.SetLanguagesScrollActive(true);
		}
	}

	public class MainSettingsCategoriesPanelViewStrategy : SettingsCategoriesPanelViewStrategy
	{
		/// <summary>
		/// Handlers and toggle states are bound first, and the matching controls are activated
		/// afterwards.
		/// </summary>
		public override void SetView(SettingsCategoriesPanelData data, SettingsCategoriesPanelUI panel)
		{
			ClearView(panel);
			panel.SetSettingsSupportButton(data.onSupportButtonClick);
			panel.SetSettingsPrivacyButton(data.onPrivacyButtonClick);
			panel.SetSettingsTermsButton(data.onTermsButtonClick);
			panel.SetSettingsCreditsButton(data.onCreditsButtonClick);
			panel.SetSettingsSoundToggleButton(data.onSoundToggle, data.isSoundToggleOn);
			panel.SetSettingsMusicToggleButton(data.onMusicToggle, data.isMusicToggleOn);
			panel.SetSettingsFbButton(data.onFacebookToggle, data.isFacebookToggleOn);
		    // The game center callback and state are bound to the Google toggle, which is
		    // activated here. settingsGCButton stays hidden, as ClearView left it.
		    panel.SetSettingsGoogleButtonActive(true);
            panel.SetSettingsGoogleButton(data.onGameCenterToggle, data.isGameCenterToggleOn);
            panel.SetConnectToFbLabelActive(true);
            panel.SetConnectToGCLabelActive(true);
            // The info term is chosen by platform define: the iOS term under UNITY_IOS, the Google
            // Play term under UNITY_ANDROID, and otherwise the term is left unchanged.
            panel.SetGameCenterInfoText();
			panel.SetSettingsSupportButtonActive(true);
			panel.SetSettingsPrivacyButtonActive(true);
			panel.SetSettingsTermsButtonActive(true);
			panel.SetSettingsCreditsButtonActive(true);
			panel.SetSettingsSoundToggleButtonActive(true);
			panel.SetSettingsMusicToggleButtonActive(true);
			panel.SetSettingsFbButtonActive(true);
		}
	}

	public class NotyficationsSettingsCategoriesPanelViewStrategy : SettingsCategoriesPanelViewStrategy
	{
		public override void SetView(SettingsCategoriesPanelData data, SettingsCategoriesPanelUI panel)
		{
			ClearView(panel);
            // A new term is set only under UNITY_ANDROID; on other builds the Localize component
            // keeps its current term.
            panel.SetNotificationsInfoText();
            panel.SetNotificationsScroll(data.notyficationButtonsData);
			panel.SetNotificationsInfoActive(true);
			panel.SetNotificationsScrollActive(true);
		}
	}
}
