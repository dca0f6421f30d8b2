using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using I2.Loc;
using MireTra;

namespace MyBeautyFactory
{
    public class SettingsCategoriesPanelUI : MonoBehaviour
    {
        [Header("Community View")]
		[SerializeField]
		private ButtonUI communityFacebookButton;
		[SerializeField]
		private ButtonUI communityInstagramButton;
        
        [Header("Settings View")] 
        [SerializeField]
        private GameObject connectToFbLabel;
        [SerializeField]
        private GameObject connectToGCLabel;
		[SerializeField]
		private ButtonUI settingsCreditsButton;
		[SerializeField]
		private ToggleUI settingsFbButton;
		[SerializeField]
		private ToggleUI settingsGCButton;
		[SerializeField]
		private ToggleUI settingsGoogleButton;
		[SerializeField]
		private ToggleUI settingsMusicToggleButton;
		[SerializeField]
		private ButtonUI settingsPrivacyButton;
		[SerializeField]
		private ToggleUI settingsSoundToggleButton;
		[SerializeField]
		private ButtonUI settingsSupportButton;
		[SerializeField]
		private ButtonUI settingsTermsButton;
		
		[Header("Languages View")]
		[SerializeField]
		private TogglableButtonsLayoutPanelUI languagesScroll;
		
		[Header("Notifications View")]
        [SerializeField]
        private Localize notificationsInfo;
		
		[Header("Settings View")]
        [SerializeField]
        private Localize gameCenterInfo;
        [SerializeField]
        private TogglableButtonsLayoutPanelUI notificationsScroll;
		[SerializeField]
        [TermsPopup] private string IOSNotificationsInfoTerm = "-";
		[SerializeField]
        [TermsPopup] private string AndroidNotificationsInfoTerm = "-";
		[SerializeField]
        [TermsPopup] private string IOSGameCenterInfoTerm = "-";
		[SerializeField]
        [TermsPopup] private string AndroidGooglePlayInfoTerm = "-";
        
		public void SetConnectToFbLabelActive(bool setActive)
		{
			connectToFbLabel.SetActive(setActive);
		}
        
		public void SetConnectToGCLabelActive(bool setActive)
		{
			connectToGCLabel.SetActive(setActive);
		}

		public void SetSettingsSupportButtonActive(bool setActive)
		{
			settingsSupportButton.SetButtonActive(setActive);
		}

		public void SetSettingsPrivacyButtonActive(bool setActive)
		{
			settingsPrivacyButton.SetButtonActive(setActive);
		}

		public void SetSettingsTermsButtonActive(bool setActive)
		{
			settingsTermsButton.SetButtonActive(setActive);
		}

		public void SetSettingsCreditsButtonActive(bool setActive)
		{
			settingsCreditsButton.SetButtonActive(setActive);
		}

		public void SetSettingsSoundToggleButtonActive(bool setActive)
		{
			settingsSoundToggleButton.SetToggleActive(setActive);
		}

		public void SetSettingsMusicToggleButtonActive(bool setActive)
		{
			settingsMusicToggleButton.SetToggleActive(setActive);
		}

		public void SetSettingsFbButtonActive(bool setActive)
		{
			settingsFbButton.SetToggleActive(setActive);
		}

		public void SetSettingsGCButtonActive(bool setActive)
		{
			settingsGCButton.SetToggleActive(setActive);
		}

		public void SetSettingsGoogleButtonActive(bool setActive)
		{
			settingsGoogleButton.SetToggleActive(setActive);
		}

		public void SetCommunityInstagramButtonActive(bool setActive)
		{
			communityInstagramButton.SetButtonActive(setActive);
		}
		
		public void SetCommunityFacebookButtonActive(bool setActive)
		{
		    communityFacebookButton.SetButtonActive(setActive);
		}

		public void SetLanguagesScrollActive(bool setActive)
		{
			languagesScroll.SetButtonsPanelActive(setActive);
		}

		public void SetNotificationsInfoActive(bool setActive)
		{
			notificationsInfo.gameObject.SetActive(setActive);
		}
		
		public void SetNotificationsScrollActive(bool setActive)
		{
		    notificationsScroll.SetButtonsPanelActive(setActive);
		}

		public void SetSettingsSupportButton(UnityAction onClick)
		{
			settingsSupportButton.SetButton(onClick, null, null, null, true, false);
		}

		public void SetSettingsPrivacyButton(UnityAction onClick)
		{
			settingsPrivacyButton.SetButton(onClick, null, null, null, true, false);
		}

		public void SetSettingsTermsButton(UnityAction onClick)
		{
			settingsTermsButton.SetButton(onClick, null, null, null, true, false);
		}

		public void SetSettingsCreditsButton(UnityAction onClick)
		{
			settingsCreditsButton.SetButton(onClick, null, null, null, true, false);
		}

		public void SetSettingsSoundToggleButton(UnityAction<bool> onToggle, bool isOn)
		{
			settingsSoundToggleButton.SetToggle(onToggle, isOn, null, true, false);
		}

		public void SetSettingsMusicToggleButton(UnityAction<bool> onToggle, bool isOn)
		{
			settingsMusicToggleButton.SetToggle(onToggle, isOn, null, true, false);
		}

		public void SetSettingsFbButton(UnityAction<bool> onToggle, bool isOn)
		{
			settingsFbButton.SetToggle(onToggle, isOn, null, true, false);
		}

		public void SetSettingsGCButton(UnityAction<bool> onToggle, bool isOn)
		{
			settingsGCButton.SetToggle(onToggle, isOn, null, true, false);
		}

		public void SetSettingsGoogleButton(UnityAction<bool> onToggle, bool isOn)
		{
			settingsGoogleButton.SetToggle(onToggle, isOn, null, true, false);
		}

		public void SetCommunityInstagramButton(UnityAction onClick)
		{
			communityInstagramButton.SetButton(onClick, null, null, null, true, false);
		}

		public void SetCommunityFacebookButton(UnityAction onClick)
		{
			communityFacebookButton.SetButton(onClick, null, null, null, true, false);
		}

		public void SetLanguagesScroll(TogglableButtonData[] buttonsData)
		{
			languagesScroll.SetNoFlagsButtonsPanel(buttonsData);
		}

		public void SetNotificationsScroll(TogglableButtonData[] buttonsData)
		{
			notificationsScroll.SetButtonsPanel(buttonsData);
		}

		public void SetNotificationsInfoText()
		{
        #if UNITY_ANDROID
            SetNotificationsInfoTextAndroid();
        #endif
		}
        private void SetNotificationsInfoTextIOS()
        {
        		notificationsInfo.SetTerm(IOSNotificationsInfoTerm, null);
        }
        private void SetNotificationsInfoTextAndroid()
        {
        		notificationsInfo.SetTerm(AndroidNotificationsInfoTerm, null);
        }
        private void SetNotificationsInfoTextOther()
        {
        		notificationsInfo.SetTerm(IOSNotificationsInfoTerm, null);
        }
        public void SetGameCenterInfoText()
		{
        #if UNITY_IOS
            SetGameCenterInfoTextIOS();
        #elif UNITY_ANDROID
            SetGameCenterInfoTextAndroid();
        #endif
		}
        private void SetGameCenterInfoTextIOS()
        {
        		gameCenterInfo.SetTerm(IOSGameCenterInfoTerm, null);
        }
        private void SetGameCenterInfoTextAndroid()
        {
        		gameCenterInfo.SetTerm(AndroidGooglePlayInfoTerm, null);
        }
    }
}
