/*
 * Starts the main scene in each test and drives the HUD, the back key, the settings popup and a
 * button-click logger through the game's own classes. Each test then checks the shown text, the UI
 * manager's panel stack, PlayerPrefs or DeltaDNA's recorded events. Private fields are reached by
 * name through TestGame.Field, so renaming a serialized field in the game breaks these lookups at
 * run time, not at compile time. Tests that need a free HUD first get past the tutorial, whose
 * dialogues hold buttons and the back key. OpenTheSettings is the shared path to the settings
 * categories panel.
 */
using System.Linq;
using System.Reflection;
using DeltaDNA;
using MyBeautyFactory;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The app shell: the HUD, the back key, the settings and their credits, and the analytics events, each through
    /// the game's own code in the running main scene.
    /// </summary>
    public class ShellTests
    {
        [Fact]
        public void HomeHudShowsTheCoinsOfTheGameState()
        {
            TestGame.StartToMainScene();
            CurrencyPanelUI coins = UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>().GetSoftCurrencyPanel();
            // Blanked first, so the assertion can only pass if InitializeHome writes the text
            // again.
            TestGame.Field<TextMeshProUGUI>(coins, "amountText").text = "";

            // A new initializer fills the home HUD once more on demand, independent of the scene's
            // own start.
            new HUDPanelInitialize().InitializeHome();

            // The text must match the coin amount's plain ToString, so any formatting such as
            // separators would fail this check.
            Assert.Equal(GameState.Get().CoinAmount.ToString(), TestGame.Field<TextMeshProUGUI>(coins, "amountText").text);
        }

        [Fact]
        public void BackKeyClosesTheTopPanelThenAsksToQuit()
        {
            TestGame.StartToMainScene();
            TestGame.PastTheTutorial(); // the tutorial's dialogues hold the screen and make the back key do nothing
            TestGame.Until(() => !UIManager.isPanelOnStack(UiPanel.DialoguePopup), 300);
            UIManager.onShowPanel(UiPanel.CreditsPopup);
            // Two steps let the credits popup reach the stack before the key is pressed.
            TestGame.Step(2);

            // The first Escape removes only the top panel: the credits close and no quit prompt
            // appears.
            Input.PressKey(KeyCode.Escape);
            TestGame.Until(() => !UIManager.isPanelOnStack(UiPanel.CreditsPopup), 10);
            Assert.False(UIManager.isPanelOnStack(UiPanel.QuitGamePopup));

            Input.PressKey(KeyCode.Escape);
            // With the credits gone, the second Escape opens the quit prompt. Cancelling it must
            // take the prompt off the stack again.
            TestGame.Until(() => UIManager.isPanelOnStack(UiPanel.QuitGamePopup), 10);
            TestGame.Tap(TestGame.Field<ButtonUI>(UIManager.onGetPanelReference(UiPanel.QuitGamePopup).GetComponentInChildren<QuitGamePopupUI>(true), "cancelButton"));
            Assert.False(UIManager.isPanelOnStack(UiPanel.QuitGamePopup));
        }

        [Fact]
        public void SoundAndMusicTogglesInSettingsMuteShowMutedWhenReopenedAndStayMutedAfterARestart()
        {
            TestGame.StartToMainScene();
            TestGame.PastTheTutorial(); // the tutorial keeps the HUD's settings button for later
            SettingsCategoriesPanelUI panel = OpenTheSettings();

            // Each toggle is clicked once. Later isOn reads false, so the toggles show on for
            // playing and off for muted.
            TestGame.Field<UnityEngine.UI.Toggle>(TestGame.Field<ToggleUI>(panel, "settingsSoundToggleButton"), "toggle").OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
            TestGame.Field<UnityEngine.UI.Toggle>(TestGame.Field<ToggleUI>(panel, "settingsMusicToggleButton"), "toggle").OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
            // The mute choices are stored as 1 under these PlayerPrefs keys, and those keys
            // outlast the relaunch.
            Assert.Equal(1, PlayerPrefs.GetInt("sound_muted"));
            Assert.Equal(1, PlayerPrefs.GetInt("music_muted"));
            // The popup is closed and reopened, so the checks below read the toggles as they are
            // rebuilt from the stored choice, not as the click left them.
            TestGame.Tap(TestGame.Field<ButtonUI>(UIManager.onGetPanelReference(UiPanel.SettingsScreen).GetComponentInChildren<SettingsPopupUI>(true), "closeButton"));
            panel = OpenTheSettings();
            Assert.False(TestGame.Field<UnityEngine.UI.Toggle>(TestGame.Field<ToggleUI>(panel, "settingsSoundToggleButton"), "toggle").isOn);
            Assert.False(TestGame.Field<UnityEngine.UI.Toggle>(TestGame.Field<ToggleUI>(panel, "settingsMusicToggleButton"), "toggle").isOn);
            TestGame.Relaunch();

            // After the restart, a disabled music source shows that the stored mute was applied at
            // startup.
            Assert.False(SoundsController.Instance.musicSource.enabled);
        }

        /// <summary>
        /// Taps the HUD settings button, then reads the categories panel through the initializer's
        /// settingsPopup field. Callers must be past the tutorial for the tap to open the settings.
        /// </summary>
        static SettingsCategoriesPanelUI OpenTheSettings()
        {
            TestGame.Tap(TestGame.Field<ButtonUI>(UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>(), "settingsButton"));
            SettingsPopupInitializer settings = UIManager.onGetPanelReference(UiPanel.SettingsScreen).GetComponent<SettingsPopupInitializer>();
            return (SettingsCategoriesPanelUI)TestGame.Field<SettingsPopupController>(settings, "settingsPopup").GetSettingsCategoriesPanel().GetPopup();
        }

        [Fact]
        public void ButtonClickLoggerEventReachesDeltaDna()
        {
            TestGame.StartToMainScene();
            // Events recorded before the click are skipped below, so any match must come from this
            // click.
            int before = DDNA.RecordedEvents.Count;
            // A bare GameObject carrying only the logger. Its popup and button names are set by
            // hand instead of in a prefab.
            DeltaButtonOnClickLogger logger = new GameObject("logger").AddComponent<DeltaButtonOnClickLogger>();
            logger.PopupName = PopupNames.IntroPopup;
            logger.ButtonName = ButtonNames.Close;

            logger.ReportClick();

            // The event must carry the button's enum name as a string under "buttonName".
            Assert.Contains(DDNA.RecordedEvents.Skip(before), e => e.Parameters.ContainsKey("buttonName") && (string)e.Parameters["buttonName"] == ButtonNames.Close.ToString());
        }

        [Fact]
        public void TheSettingsCreditsButtonShowsTheVersionAndBuildLines()
        {
            TestGame.StartToMainScene();
            SettingsPopupInitializer settings = UIManager.onGetPanelReference(UiPanel.SettingsScreen).GetComponent<SettingsPopupInitializer>();
            TestGame.Tap(TestGame.Field<ButtonUI>(UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>(), "settingsButton")); // opens the settings tab
            SettingsCategoriesPanelUI panel = (SettingsCategoriesPanelUI)TestGame.Field<SettingsPopupController>(settings, "settingsPopup").GetSettingsCategoriesPanel().GetPopup();

            // The credits button lives on the categories panel, which is open once the HUD tap has
            // run.
            TestGame.Tap(TestGame.Field<ButtonUI>(panel, "settingsCreditsButton"));

            Assert.True(UIManager.isPanelOnStack(UiPanel.CreditsPopup));
            CreditsPopupUI credits = UIManager.onGetPanelReference(UiPanel.CreditsPopup).GetComponentInChildren<CreditsPopupUI>(true);
            // EndsWith allows any text before "ver. " followed by the application version.
            Assert.EndsWith("ver. " + Application.version, TestGame.Field<TextMeshProUGUI>(credits, "version").text);
            Assert.Equal("local build", TestGame.Field<TextMeshProUGUI>(credits, "buildVersion").text); // src/Resources/buildinfo.txt
        }
    }
}
