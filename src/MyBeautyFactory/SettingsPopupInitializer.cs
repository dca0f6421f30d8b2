/*
 * Opens the settings popup and fills its content panel with one of four tabs (settings, community,
 * languages, notifications) by building data objects full of callbacks for the popup's view
 * strategies. Initialize opens the panel, picks the tab and then gives the popup its close action
 * and category buttons. Picking a category button calls InitializeCategory again, which rebuilds
 * only the content panel. The fields currentTab and selectedLanguage are shared state read later
 * by button callbacks. Static helpers handle a denied Android storage permission with a native
 * dialog that can open the app's system settings page.
 */
using UnityEngine;
using UnityEngine.Events;
using Hospital;
using MireTra;

namespace MyBeautyFactory
{
    public class SettingsPopupInitializer : UIInitializer
    {
        /// <summary>
        /// One entry per language button; entry i supplies the label, flag and language name for
        /// button i.
        /// </summary>
        [SerializeField] private LanguageReferences[] languageReferences;
        /// <summary>
        /// Localization term keys for the native dialog shown after a permanent permission denial.
        /// </summary>
        private const string PERMISION_REQUIRED_TITLE_TERM = "SETTINGS/HS_HEADLINE";
        private const string PERMISION_REQUIRED_BODY_TERM = "SETTINGS/HS_MESSAGE_BODY";
        private const string CANCEL_TERM = "CANCEL";
        private const string GO_TO_SETTINGS_TERM = "SETTINGS_TITLE";
        private const string WEB_TERM = "WEB";
    
        /// <summary>
        /// fbURL and instaURL are opened by the community tab's buttons.
        /// </summary>
        private const string instaURL =
            "http://instagram.com/examplestudio";
        private const string fbURL =
            "https://m.facebook.com/examplestudio";
        private const string twitterURL =
            "http://www.studio.example";
        private const string youtubeURL = 
            "https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID";
        
        /// <summary>
        /// Popup controller that receives the top-level data and hands out the content panel each
        /// tab fills.
        /// </summary>
        [SerializeField] private SettingsPopupController settingsPopup = null;
        
        /// <summary>
        /// Entry i labels the button for the i-th SettingsTab value in Enum.GetValues order, so
        /// reordering either the array or the enum changes which label goes with which tab.
        /// </summary>
        private readonly string[] buttonsNames = {
            "SETTINGS_TITLE",
            "COMMUNITY_TITLE",
            "NOTIFICATIONS_TITLE",
            "LANGUAGES_TITLE",
        };
        
        /// <summary>
        /// Tab whose content is shown; category buttons read it to ignore a re-click on the active
        /// tab and to decide which button starts on.
        /// </summary>
        private SettingsTab currentTab;
        
        /// <summary>
        /// Language name currently applied, refreshed when the language tab is built and after a
        /// successful download; language buttons compare against it.
        /// </summary>
        private string selectedLanguage;
    
        
        /// <summary>
        /// Order matters: InitializeCategory sets currentTab before GetCategoryButtonsData runs, so
        /// the right category button is built as on.
        /// </summary>
        public void Initialize(SettingsTab settings = SettingsTab.none)
        {
            Open();
            InitializeCategory(settings);
            SettingsPopupData data = new SettingsPopupData
            {
                viewStrategy = new SettingsPopupViewStrategy(),
                onCloseButtonClick = () =>
                {
                    Exit();
                },
                categoryButtonsData = GetCategoryButtonsData()
            };
            settingsPopup.Initialize(data);
        }

        /// <summary>
        /// SettingsTab.none maps to the settings tab, so Initialize() with no argument always lands
        /// there.
        /// </summary>
        public void InitializeCategory(SettingsTab category)
        {
            if (category != SettingsTab.none)
            {
                currentTab = category;
            }
            else
            {
                currentTab = SettingsTab.settings;
            }

            // Values not listed here leave the content panel as it was.
            switch (currentTab)
            {
                case SettingsTab.settings:
                    InitializeSettings();
                    break;
                case SettingsTab.community:
                    InitializeCommunity();
                    break;
                case SettingsTab.languages:
                    InitliazlizeLanguages();
                    break;
                case SettingsTab.notifications:
                    InitializeNotifications();
                    break;
            }
        }

        /// <summary>
        /// Passed as the plain-deny callback of the permission request; it takes no action, so the
        /// FAQ just stays closed.
        /// </summary>
        public static void OnAndroidDenyPermission()
        {
        
        }
    
        /// <summary>
        /// Runs after the user denies and blocks further prompts; it exits if the permission was
        /// granted after all, otherwise it shows a three-button native alert.
        /// </summary>
        public static void OnAndroidDenyAndNeverAskPermission()
        {
            if (UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE)) return;
        
            string title    = I2.Loc.ScriptLocalization.Get(PERMISION_REQUIRED_TITLE_TERM);
            string message  = I2.Loc.ScriptLocalization.Get(PERMISION_REQUIRED_BODY_TERM);
            string settings = I2.Loc.ScriptLocalization.Get(GO_TO_SETTINGS_TERM);
            string cancel   = I2.Loc.ScriptLocalization.Get(CANCEL_TERM);
            string web      = I2.Loc.ScriptLocalization.Get(WEB_TERM);

            // Buttons map in order: settings opens the app's system settings page, cancel does
            // nothing, web opens the help page in the browser.
            TheNextFlow.UnityPlugins.MobileNativePopups.OpenAlertDialog(
                title,
                message,
                settings,
                cancel,
                web,
                GoToSettings,
                delegate() {},
                delegate() { Application.OpenURL("https://help.studio.example/a/game/"); }
            );
        }

        /// <summary>
        /// Builds an Android intent for the app's details page in system settings through Unity's
        /// Java bridge; any exception from that chain is logged and the help page opens instead.
        /// </summary>
        public static void GoToSettings()
        {
            try
            {
                // Each using block releases its Java reference, innermost first, once the activity
                // has been started.
                using (AndroidJavaClass thisPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject thisActivity = thisPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        string packageName = thisActivity.Call<string>("getPackageName");
                        using(AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri")){
                            // Uri.fromParts("package", name, null) yields a URI like
                            // "package:com.x", which tells the settings screen which app to show.
                            using(AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromParts", "package", packageName, null))
                            {
                                using(AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", "android.settings.APPLICATION_DETAILS_SETTINGS", uriObject))
                                {
                                    intentObject.Call<AndroidJavaObject>("addCategory", "android.intent.category.DEFAULT");
                                    // 0x10000000 is Android's Intent.FLAG_ACTIVITY_NEW_TASK.
                                    intentObject.Call<AndroidJavaObject>("setFlags", 0x10000000);
                                    thisActivity.Call("startActivity", intentObject);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception exception)
            {
                Debug.LogException(exception);
                Application.OpenURL("https://help.studio.example/a/game/");
            }
        }
    
        /// <summary>
        /// Builds the main tab: button actions, audio and account toggles, with each toggle's
        /// starting state read once while the data is built.
        /// </summary>
        private void InitializeSettings()
        {
            // Shows the FAQ at once when storage permission is already held; otherwise asks for it
            // and shows the FAQ only after a grant.
            UnityAction onSupportClick = () =>
            {
                if(UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE)){
                    HelpShiftManager.Instance.ShowFAQ();
                    return;
                }
                UniAndroidPermission.RequestPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE, () =>
                {
                    HelpShiftManager.Instance.ShowFAQ();
                }, OnAndroidDenyPermission, OnAndroidDenyAndNeverAskPermission);
                
            };
            // Read now, so the toggles show the state at build time; the account toggles rebuild
            // the popup to refresh it.
            bool isFbConnected = AccountManager.Instance.IsFacebookConnected;
            bool isGameCenteCnnected = Social.localUser.authenticated;
            
            // Privacy, terms and credits all close the settings popup before opening their target.
            UnityAction onPrivacyClick = () =>
            {
                Exit();
                Application.OpenURL("http://www.studio.example/privacypolicy");
            };

            UnityAction onTermsClick = () =>
            {
                Exit();
                Application.OpenURL("http://www.studio.example/termsofservices");
            };

            UnityAction onCreditsClick = () =>
            {
                Exit();
                // Fetches the credits panel through UIManager and initializes its
                // CreditsPopupInitializer.
                UIManager.onGetPanelReference(UiPanel.CreditsPopup).GetComponent<CreditsPopupInitializer>().Initialize();
            };
            
            // Ignores the toggle's bool and flips whatever the sound controller reports, e.g.
            // sound on means this click mutes it.
            UnityAction<bool> onSoundToggle = soundEnabled => {
                if(SoundsController.Instance.IsSoundEnabled()) {
                    SoundsController.Instance.MuteSound();
                } else {
                    SoundsController.Instance.UnmuteSound();
                }
            };

            // Same as sound: the music state is flipped from the controller's value, not from the
            // toggle's.
            UnityAction<bool> onMusicToggle = value => {
                if (SoundsController.Instance.IsMusicEnabled()) {
                    SoundsController.Instance.MuteMusic();
                } else { 
                    SoundsController.Instance.UnmuteMusic();
                }
            };
            
            // After flipping the account status it re-runs Initialize with none, so the popup
            // reopens on the settings tab with fresh toggle states.
            UnityAction<bool> onFacebookToggle = value =>
            {
                AccountManager.Instance.ToggleFacebookStatus();
                Initialize(SettingsTab.none);
            };

            // Same rebuild as the Facebook toggle, here for the Game Center status.
            UnityAction<bool> onGameCenterToggle = value =>
            {
                AccountManager.Instance.ToggleGameCenterStatus();
                Initialize(SettingsTab.none);
            };
            
            // Starting positions for the audio toggles, taken from the sound controller.
            bool isSoundEnabled = SoundsController.Instance.IsSoundEnabled();
            bool isMusicEnabled = SoundsController.Instance.IsMusicEnabled();
            
            SettingsCategoriesPanelData data = new SettingsCategoriesPanelData
            {
                viewStrategy = new MainSettingsCategoriesPanelViewStrategy(),
                onSupportButtonClick = onSupportClick,
                onPrivacyButtonClick = onPrivacyClick,
                onTermsButtonClick = onTermsClick,
                onCreditsButtonClick = onCreditsClick,
                
                onSoundToggle = onSoundToggle,
                onMusicToggle = onMusicToggle,
                onFacebookToggle = onFacebookToggle,
                onGameCenterToggle = onGameCenterToggle,
                isSoundToggleOn = isSoundEnabled,
                isMusicToggleOn = isMusicEnabled,
                isFacebookToggleOn = isFbConnected,
                isGameCenterToggleOn = isGameCenteCnnected,
            };

            settingsPopup.GetSettingsCategoriesPanel().Initialize(data);
        }

        /// <summary>
        /// Each link closes the popup first, then opens its page in the browser.
        /// </summary>
        private void InitializeCommunity()
        {
            SettingsCategoriesPanelData data = new SettingsCategoriesPanelData
            {
                viewStrategy = new CommunitySettingsCategoriesPanelViewStrategy(),
                
                onFacebookButtonClick = () =>
                {
                    Exit();
                    Application.OpenURL(fbURL);
                },
                onInstagramButtonClick = () =>
                {
                    Exit();
                    Application.OpenURL(instaURL);
                }
            };
            settingsPopup.GetSettingsCategoriesPanel().Initialize(data);
        }

        /// <summary>
        /// Refreshes selectedLanguage from I2 so the button for the applied language starts on,
        /// then builds one button per languageReferences entry.
        /// </summary>
        private void InitliazlizeLanguages()
        {
            selectedLanguage = I2.Loc.LocalizationManager.CurrentLanguage;

            TogglableButtonData[] languageButtons = new TogglableButtonData[languageReferences.Length];
            for (int i = 0; i < languageButtons.Length; i++)
            {
                InitializeLanguageButton(languageButtons,i);
            }
            
            SettingsCategoriesPanelData data = new SettingsCategoriesPanelData
            {
                viewStrategy = new LanguageSettingsCategoriesPanelViewStrategy(),
                languageButtonsData = languageButtons,
            };
            settingsPopup.GetSettingsCategoriesPanel().Initialize(data);
        }

        /// <summary>
        /// Takes index as a parameter so each toggle closure keeps its own value; capturing the for
        /// loop's i directly would leave every closure sharing one variable.
        /// </summary>
        private void InitializeLanguageButton(TogglableButtonData[] languageButtons, int index)
        {
            languageButtons[index] = new TogglableButtonData
            {
                buttonLabel = languageReferences[index].languageReferences.languageLabel,
                icon = languageReferences[index].languageReferences.countryFlag,
                onToggle = value =>
                {
                    // Only turning a button on acts; turning off, or picking the applied language
                    // again, does nothing.
                    if (value)
                    {
                        if (selectedLanguage == null
                            || selectedLanguage != languageReferences[index].languageReferences.languageName)
                        {
                            string languageCode = languageReferences[index].languageReferences.languageName;
                            // Entries with an empty or null language name are ignored, so no
                            // download starts.
                            if (!string.IsNullOrEmpty(languageCode))
                            {
                                LoaderController.ShowLoader();
                                // Keeps the loader shown while the story database for the new
                                // language downloads; the language is applied only in the success
                                // callback.
                                ReferenceHolder.Get().storyDatabaseProvider.UpdateStoryDatabaseLanguage(languageCode, () =>
                                {
                                    LoaderController.CloseLoader();
                                    selectedLanguage = languageCode;
                                    LanguageManager.instance.ApplyLanguage(languageCode);
                                    // Saves whatever I2 reports as current after ApplyLanguage
                                    // under the "userLanguage" key.
                                    PlayerPrefs.SetString("userLanguage", I2.Loc.LocalizationManager.CurrentLanguage);
                                }, () => 
                                {
                                    MessageController.instance.ShowMessage(I2.Loc.ScriptLocalization.Get("DOWNLOAD_ERROR"), int.MinValue);
                                    LoaderController.CloseLoader();
                                    // Rebuilding the tab after a failed download puts the toggles
                                    // back on selectedLanguage, which was left unchanged.
                                    InitliazlizeLanguages();
                                });
                            }
                        }
                    }
                },
            };
            if (selectedLanguage == languageReferences[index].languageReferences.languageName)
            {
                languageButtons[index].isOn = true;
            }
        }

        /// <summary>
        /// The array has one slot fewer than the group list, so the list must hold exactly one
        /// Default group; e.g. 4 groups with one Default give buttons 0 to 2.
        /// </summary>
        private void InitializeNotifications()
        {
            TogglableButtonData[] notificationButtons = new TogglableButtonData[LocalNotificationController.Instance.notificationGroups.list.Count - 1];
            int buttonIndex = 0;
            foreach (var group in LocalNotificationController.Instance.notificationGroups.list)
            {
                if(group.Group == LocalNotificationController.Group.Default) continue;
                InitializeNotificationButtons(notificationButtons, group, buttonIndex);
                ++buttonIndex;
            }
            
            SettingsCategoriesPanelData data = new SettingsCategoriesPanelData
            {
                viewStrategy = new NotyficationsSettingsCategoriesPanelViewStrategy(),
                notyficationButtonsData = notificationButtons,
            };
            settingsPopup.GetSettingsCategoriesPanel().Initialize(data);
        }
        
        /// <summary>
        /// The toggle flips the group's stored flag whatever value it is given, then calls
        /// OnDataChanged on the group.
        /// </summary>
        private void InitializeNotificationButtons(TogglableButtonData[] notificationButtons, NotificationGroup group,
            int index)
        {
            notificationButtons[index] = new TogglableButtonData
            {
                isOn = group.AllowNotificationSend,
                buttonLabel = group.GetTitle(),
                onToggle = value =>
                {
                    group.AllowNotificationSend = !group.AllowNotificationSend;
                    group.OnDataChanged();
                },
            };
        }

        /// <summary>
        /// The loop skips the last SettingsTab value in Enum.GetValues order (sorted by underlying
        /// value), and the array holds four buttons, so at most four tab values may come before it.
        /// </summary>
        private TogglableButtonData[] GetCategoryButtonsData()
        {
            TogglableButtonData[] categoryButtonsDatas = new TogglableButtonData[4];

            for (int i = 0, numberOfCategories = System.Enum.GetValues(typeof(SettingsTab)).Length - 1; i < numberOfCategories; i++)
            {
                SetCategoryButton(categoryButtonsDatas, i, (SettingsTab)System.Enum.GetValues(typeof(SettingsTab)).GetValue(i));
            }

            return categoryButtonsDatas;
        }
        
        /// <summary>
        /// Icon and label are picked by index from ResourcesHolder and buttonsNames, so both must
        /// follow SettingsTab order.
        /// </summary>
        private void SetCategoryButton(TogglableButtonData[] toggleButtons, int index, SettingsTab settingTab)
        {
            toggleButtons[index] = new TogglableButtonData
            {
                icon = ResourcesHolder.Get().settingsCategoryIcon[index],
                buttonLabel = I2.Loc.ScriptLocalization.Get(buttonsNames[index]),
                onToggle = value =>
                {
                    // Switching is ignored when the button is turned off or already matches the
                    // open tab, so the content is not rebuilt.
                    if (value && currentTab != settingTab)
                    {
                        InitializeCategory(settingTab);
                    }
                }
            };

            if (currentTab == settingTab)
            {
                toggleButtons[index].isOn = true;
            }
        }

        /// <summary>
        /// Closing goes through UIManager by panel id rather than through the popup controller.
        /// </summary>
        public void Exit()
        {
            UIManager.onClosePanel(UiPanel.SettingsScreen);
        }
    }
}
