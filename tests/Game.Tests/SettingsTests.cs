/*
 * Drives the settings popup as a player would, through TestGame helpers that start the main scene,
 * tap buttons and read private fields by name, then checks the game state, PlayerPrefs and the
 * story provider. The language test subscribes a listener to the static story update event after
 * the settings open and removes it in finally, so a failing assertion does not leave the handler
 * attached for later tests. The Facebook test runs two launches over one data folder. The first
 * launch links a user and saves. The second has its own data path and no cached identity, and it
 * must be offered the first one's cloud save until it takes it. ToggleFacebook and Chooser hold
 * the lookups that both launches repeat.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GameHost;
using Hospital;
using Hospital.Story;
using MireTra;
using MyBeautyFactory;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The settings popup's language tab and Facebook toggle, through the game's own initializer in the running main scene.</summary>
    public class SettingsTests
    {
        [Fact]
        public void FrenchChosenInSettingsDownloadsTheStoryInFrenchSwitchesI2AndIsKeptAfterARestart()
        {
            // Collects every story database the provider reports. The test waits on the first one
            // after the tap and reads the last one after relaunching.
            List<StoryDataModel.StoryData> reloaded = new List<StoryDataModel.StoryData>();
            // Kept in one variable so the finally block removes the same handler that is added
            // below.
            StoryDatabaseProvider.OnDatabaseGet listener = reloaded.Add;
            try
            {
                TestGame.StartToMainScene(); // an English device: the bundled English story
                SettingsPopupInitializer settings = UIManager.onGetPanelReference(UiPanel.SettingsScreen).GetComponent<SettingsPopupInitializer>();
                TestGame.Tap(TestGame.Field<ButtonUI>(UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>(), "settingsButton")); // the HUD's settings button opens them
                SettingsCategoriesPanelUI panel = (SettingsCategoriesPanelUI)TestGame.Field<SettingsPopupController>(settings, "settingsPopup").GetSettingsCategoriesPanel().GetPopup();
                settings.InitializeCategory(SettingsTab.languages);
                TogglableButtonUI french = TestGame.Field<List<TogglableButtonUI>>(TestGame.Field<TogglableButtonsLayoutPanelUI>(panel, "languagesScroll"), "buttons").Single(b => b.data.buttonLabel == "French");
                // Subscribed only after the scene has started, so the English story loaded at
                // startup is never counted. The list then holds only databases raised after the
                // French choice.
                StoryDatabaseProvider.OnStoryDatabaseUpdate += listener;

                // The click goes to the Unity Toggle inside the ToggleUI, so the toggle's own
                // listeners run as they would on a tap. The PointerEventData is built with a null
                // EventSystem.
                TestGame.Field<UnityEngine.UI.Toggle>(TestGame.Field<ToggleUI>(french, "toggle"), "toggle").OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
                // The language change is asynchronous, so the test steps the game until the
                // provider has reported at least once, with a limit of 60 given to TestGame.Until.
                TestGame.Until(() => reloaded.Count > 0, 60);

                Assert.Equal("French", reloaded[0].chosenLanguage); // the story server's French file
                Assert.NotEmpty(reloaded[0].characters);
                Assert.Equal("French", I2.Loc.LocalizationManager.CurrentLanguage);
                Assert.Equal("French", PlayerPrefs.GetString("userLanguage"));
                // Emptied before the relaunch, so Last() below can only be a database reported by
                // the restarted game.
                reloaded.Clear();
                TestGame.Relaunch();
                Assert.Equal("French", I2.Loc.LocalizationManager.CurrentLanguage);
                Assert.Equal("French", reloaded.Last().chosenLanguage); // the downloaded story, kept
            }
            finally
            {
                StoryDatabaseProvider.OnStoryDatabaseUpdate -= listener;
            }
        }

        [Fact]
        public void ASecondDeviceLinkingTheSameFacebookUserIsOfferedItsCloudSaveThenAndAtEachStartUntilTaken()
        {
            // Both launches read the same user "fb-player" from this variable, which is what lets
            // the second device find the first one's account. It is set back to null in finally.
            Environment.SetEnvironmentVariable(Facebook.Unity.FB.UserVariable, "fb-player");
            try
            {
                // The folder returned here holds the dynamodb files that the waits and the
                // deletion below refer to.
                string folder = TestGame.Fresh();
                Player.Launch();
                TestGame.Until(() => HospitalAreasMapController.HomeMapLoaded, 3000);
                // Taken before the tutorial and the link, so the last wait can tell when the
                // second device has switched to this save.
                string saveID = SaveLoadController.SaveState.ID;
                TestGame.PastTheTutorial();
                ToggleFacebook();
                // The provider file named after the Facebook user appears once the link is
                // written. The test waits for it before quitting.
                TestGame.Until(() => File.Exists(Path.Combine(folder, "dynamodb", "Providers", "fb-player.json")), 60);
                Application.Quit(); // saved on quitting, past the tutorial
                TestGame.Step(5);
                // Cleared after the quit has run, so the relaunch below does not begin with the
                // quit flag still set.
                Application.quitRequested = false;

                // A second device: preferences and a sign-in identity of its own, the same tables.
                File.Delete(Path.Combine(folder, "dynamodb", "cognito_identity.txt"));
                Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(folder, "second device"));
                TestGame.Relaunch();
                // A different save ID shows that the second device started a game of its own
                // instead of loading the first one's.
                Assert.NotEqual(saveID, SaveLoadController.SaveState.ID);
                ToggleFacebook();
                TestGame.Until(() => UIManager.isPanelOnStack(UiPanel.ChooseAccount), 60);
                // The local save is taken first. The chooser must then come back at the next
                // start, since the cloud save was not taken.
                TestGame.Tap(Chooser("choseLocalSaveButtonButton"));
                TestGame.Relaunch();
                TestGame.Until(() => UIManager.isPanelOnStack(UiPanel.ChooseAccount), 60);
                // The chooser stands over the running local game rather than replacing it.
                Assert.True(UIManager.isPanelOnStack(UiPanel.DialoguePopup)); // the local game's tutorial
                TestGame.Tap(Chooser("choseCloudSaveButtonButton"));

                // Loading the cloud save is asynchronous. The save ID matching the first device's
                // is the sign that it has loaded.
                TestGame.Until(() => SaveLoadController.SaveState.ID == saveID, 300);
                Assert.True(UIManager.isStackEmpty()); // the cloud save, past the tutorial, shows nothing of the local game
            }
            finally
            {
                Environment.SetEnvironmentVariable(Facebook.Unity.FB.UserVariable, null);
            }
        }

        /// <summary>
        /// Opens the settings from the HUD and clicks the inner Unity Toggle of the Facebook
        /// button. The categories panel is read from the initializer's settingsPopup field only
        /// after the tap.
        /// </summary>
        static void ToggleFacebook()
        {
            SettingsPopupInitializer settings = UIManager.onGetPanelReference(UiPanel.SettingsScreen).GetComponent<SettingsPopupInitializer>();
            TestGame.Tap(TestGame.Field<ButtonUI>(UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>(), "settingsButton")); // the HUD's settings button opens them
            SettingsCategoriesPanelUI panel = (SettingsCategoriesPanelUI)TestGame.Field<SettingsPopupController>(settings, "settingsPopup").GetSettingsCategoriesPanel().GetPopup();
            TestGame.Field<UnityEngine.UI.Toggle>(TestGame.Field<ToggleUI>(panel, "settingsFbButton"), "toggle").OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
        }

        /// <summary>A button of the account chooser (its local save's or its cloud save's).</summary>
        static ButtonUI Chooser(string button)
        {
            // Passing true to GetComponentInChildren also finds the popup while its object is
            // inactive.
            return TestGame.Field<ButtonUI>(UIManager.onGetPanelReference(UiPanel.ChooseAccount).GetComponentInChildren<ChoseAccountPopupUI>(true), button);
        }
    }
}
