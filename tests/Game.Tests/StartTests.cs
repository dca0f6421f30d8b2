using System;
using System.Collections.Generic;
using System.IO;
using GameHost;
using Hospital;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartWritesTheNewSaveAndTheSecondStartLoadsIt()
        {
            TestGame.StartToMainScene();
            string saves = Path.Combine(Environment.GetEnvironmentVariable("AWS_STANDIN_DATA"), "Saves");
            TestGame.Until(() => Directory.Exists(saves) && Directory.GetFiles(saves).Length == 1, 300);
            string saveID = SaveLoadController.SaveState.ID;
            Assert.Contains(TestGame.Log, l => l.Contains("No save stored for " + saveID));
            Assert.DoesNotContain(TestGame.Log, l => l.Contains("GameState is not in the scene") || l.StartsWith("Exception: System.IndexOutOfRange"));

            PlayerLoop.Reset();
            TestGame.Log.Clear();
            Player.Prepare(Path.GetDirectoryName(saves));
            Scenes.Register();
            Player.Launch();
            TestGame.Until(() => SceneManager.GetActiveScene().name == Scenes.MainScene, 3000);
            TestGame.Until(() => TestGame.Log.Exists(l => l.Contains("Loaded the stored save " + saveID)), 300);

            Assert.DoesNotContain(TestGame.Log, l => l.Contains("a new game starts"));
            Assert.Equal(saveID, SaveLoadController.SaveState.ID);
        }

        [Fact]
        public void ASaveTheTableRefusesOpensTheCriticalProblemPopup()
        {
            TestGame.StartToMainScene();
            string saves = Path.Combine(Environment.GetEnvironmentVariable("AWS_STANDIN_DATA"), "Saves");
            TestGame.Until(() => Directory.Exists(saves) && Directory.GetFiles(saves).Length == 1, 300);
            File.WriteAllText(Directory.GetFiles(saves)[0], "damaged"); // the table refuses to write over a damaged item

            TestGame.AnswerTheTutorialDialogue(); // the next tutorial step saves
            TestGame.Until(() => UIManager.isPanelOnStack(UiPanel.AlertPopup), 300);

            Assert.True(GlobalDataHolder.instance.IsCriticalErrorOccured);
        }

        [Fact]
        public void TheLoadingAlertsCloseButtonQuitsInMaintenanceAndGoesOnPastAFailedVersionCheck()
        {
            foreach (string row in new[] { "{ \"Key\": \"version\", \"Value\": \"1.0.0\", \"Maintenance\": true }", "not a row" })
            {
                string folder = TestGame.Fresh();
                File.WriteAllText(Path.Combine(folder, "dynamodb", "Config", "version.json"), row);
                Player.Launch();
                TestGame.Until(() => UIManager.isPanelOnStack(UiPanel.AlertPopup), 300);

                UIManager.onGetPanelReference(UiPanel.AlertPopup).GetComponentInChildren<MyBeautyFactory.AlertPopupController>(true).data.onExtiButton.Invoke();

                TestGame.Until(() => Application.quitRequested || SceneManager.GetActiveScene().name == Scenes.MainScene, 3000);
                Assert.Equal(row != "not a row", Application.quitRequested);
            }
        }

        [Fact]
        public void OldSaveIsUpgradedStepByStepToTheCurrentVersion()
        {
            TestGame.StartToMainScene();
            Save old = new Save
            {
                ID = "old",
                GameVersion = 24,
                Level = 3,
                ClientWaves = "a!b",
                LinearTutorialStepTag = StepTag.magazine_rating.ToString(),
                ReceptionPatients = "p*BasePlant(6)",
                AreasToBuyAvailable = true,
            };

            Save upgraded = SaveUpgrader.Upgrade(old, false);

            Assert.Equal(34, upgraded.GameVersion);
            Assert.Equal("a^0^0^0!b^0^0^0", upgraded.ClientWaves);
            Assert.Equal(StepTag.level_6_part_1_ann.ToString(), upgraded.LinearTutorialStepTag);
            Assert.Equal("p*BasePlant(5)", upgraded.ReceptionPatients);
            // Without the snack and champagne bars of the old field the bridge stays locked, and 34 reads the flag from it.
            Assert.Contains(SaveLoadController.BRIDGE_LOCKED, upgraded.LobbyObjectsData);
            Assert.False(upgraded.AreasToBuyAvailable);
        }
    }
}
