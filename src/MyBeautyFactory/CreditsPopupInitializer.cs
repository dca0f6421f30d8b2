/*
 * Opens the credits popup with a fixed title prefix followed by the application version, plus the
 * text of the buildinfo resource. Its close callback closes the popup and then reopens the
 * settings screen on the settings tab.
 */
using UnityEngine;

namespace MyBeautyFactory
{
	public class CreditsPopupInitializer: UIInitializer
	{
		private const string TITLE_TEXT = "My Spa Resort: Grow, Build & Beautify (TM) ver. ";

		[SerializeField]
		private CreditsPopupController CreditsPopupUI;

		public void Initialize()
		{
			Open();
			// A TextAsset named buildinfo must exist in a Resources folder, because its text is
			// read directly.
			var textAsset = Resources.Load<TextAsset>("buildinfo");
			var data = new CreditsPopupData
			{
				onClose = delegate
				{
					Exit();
					var settingsPanel = UIManager.onGetPanelReference(UiPanel.SettingsScreen);
					var settingsPanelInitializer = settingsPanel.GetComponent<SettingsPopupInitializer>();
					settingsPanelInitializer.Initialize(SettingsTab.settings);
					UIManager.onShowPanel(UiPanel.SettingsScreen);
				},
				versionText = TITLE_TEXT+Application.version,
				buildVersionText = textAsset.text
			};

			CreditsPopupUI.Initialize(data);
			UIManager.onShowPanel(UiPanel.CreditsPopup);
		}

		public override void Exit()
		{
			UIManager.onClosePanel(UiPanel.CreditsPopup);
		}
	}
}
