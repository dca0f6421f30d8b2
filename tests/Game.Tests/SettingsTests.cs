using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Hospital.Story;
using MireTra;
using MyBeautyFactory;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The settings popup's language tab, through the game's own initializer in the running main scene.</summary>
    public class SettingsTests
    {
        [Fact]
        public void LanguageButtonSwitchesI2AndReloadsTheStory()
        {
            I2.Loc.LocalizationManager.CurrentLanguage = "French"; // a French device: no French story, so the start ends at the bundled English one
            List<StoryDataModel.StoryData> reloaded = new List<StoryDataModel.StoryData>();
            StoryDatabaseProvider.OnDatabaseGet listener = reloaded.Add;
            try
            {
                TestGame.StartToMainScene();
                SettingsPopupInitializer settings = UIManager.onGetPanelReference(UiPanel.SettingsScreen).GetComponent<SettingsPopupInitializer>();
                settings.InitializeCategory(SettingsTab.settings);
                SettingsCategoriesPanelUI panel = (SettingsCategoriesPanelUI)Field<SettingsPopupController>(settings, "settingsPopup").GetSettingsCategoriesPanel().GetPopup();
                settings.InitializeCategory(SettingsTab.languages);
                TogglableButtonUI english = Field<List<TogglableButtonUI>>(Field<TogglableButtonsLayoutPanelUI>(panel, "languagesScroll"), "buttons").Single(b => b.data.buttonLabel == "English");
                StoryDatabaseProvider.OnStoryDatabaseUpdate += listener;

                Field<ToggleUI>(english, "toggle").OnToggle(true);
                TestGame.Until(() => reloaded.Count > 0, 60);

                Assert.Equal("English", I2.Loc.LocalizationManager.CurrentLanguage);
                Assert.Equal("English", PlayerPrefs.GetString("userLanguage"));
                Assert.NotEmpty(reloaded[0].characters);
            }
            finally
            {
                StoryDatabaseProvider.OnStoryDatabaseUpdate -= listener;
                I2.Loc.LocalizationManager.CurrentLanguage = "English";
            }
        }

        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }
    }
}
