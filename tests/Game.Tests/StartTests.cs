/*
 * Runs the whole game through its start to check saving and loading: a first start stores one new
 * save file, and a second start on the same data folder loads it. StartAndStoreTheNewSave and
 * StartAgain are the shared steps. StartAgain resets the player loop and clears TestGame.Log
 * before it launches, so the log waits after it see only lines of the new start. Between starts
 * the tests damage or rewrite the stored file to reach the upgrade path, the refusal popup and the
 * unreadable-save popup. They check the UI through UIManager's panel stack.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameHost;
using Newtonsoft.Json.Linq;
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
            // The ID is read after the first start so that the second start can be checked against
            // the same save.
            string save = StartAndStoreTheNewSave();
            string saveID = SaveLoadController.SaveState.ID;
            // No save exists on a first start, so the log must report that for exactly this ID.
            Assert.Contains(TestGame.Log, l => l.Contains("No save stored for " + saveID));
            Assert.DoesNotContain(TestGame.Log, l => l.Contains("GameState is not in the scene") || l.StartsWith("Exception: System.IndexOutOfRange"));

            // The same data folder is used again, so this launch must find the file written above.
            StartAgain(save);
            TestGame.Until(() => TestGame.Log.Exists(l => l.Contains("Loaded the stored save " + saveID)), 300);

            // A save that was found must not also fall back to the new-game path.
            Assert.DoesNotContain(TestGame.Log, l => l.Contains("a new game starts"));
            Assert.Equal(saveID, SaveLoadController.SaveState.ID);
        }

        [Fact]
        public void ASaveTheTableRefusesOpensTheCriticalProblemPopupWhoseOkOrXLoadsTheGameAgain()
        {
            string file = StartAndStoreTheNewSave();
            // The sound contents are kept so that the file can be restored after each damaged
            // write.
            string stored = File.ReadAllText(file);
            // The popup component is looked up once, with inactive children included, because it
            // must be found again in each round while its panel is closed.
            MyBeautyFactory.AlertPopupUI alert = UIManager.onGetPanelReference(UiPanel.AlertPopup).GetComponentInChildren<MyBeautyFactory.AlertPopupUI>(true);
            TestGame.Tap(TestGame.Field<ButtonUI>(UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<MyBeautyFactory.HUDPanelUI>(), "settingsButton")); // a panel open before the refusal
            // One round per button, X first and then OK: each round damages the file, has the save
            // refused, taps the button and expects a reload.
            foreach (string button in new[] { "closeButton", "okButton" }) // its X does what its OK does
            {
                File.WriteAllText(file, "damaged"); // the table refuses to write over a damaged item
                Application.Quit(); // the game saves on quitting
                // A refused save must both raise the critical-error flag and push the alert popup.
                TestGame.Until(() => UIManager.isPanelOnStack(UiPanel.AlertPopup), 300);
                Assert.True(GlobalDataHolder.instance.IsCriticalErrorOccured);

                // The quit request is cleared so that the next round's quit, and the final save
                // below, happen in a game that is still running.
                Application.quitRequested = false;
                File.WriteAllText(file, stored); // the table is sound again
                // Cleared so that the wait below matches only the reload caused by this tap and
                // not the earlier load.
                TestGame.Log.Clear();
                TestGame.Tap(TestGame.Field<Component>(alert, button));
                TestGame.Until(() => TestGame.Log.Exists(l => l.Contains("Loaded the stored save")), 300);
                Assert.False(UIManager.isPanelOnStack(UiPanel.SettingsScreen)); // the reloaded game is not under the panels of before
            }
            // After both rounds an ordinary quit must save again; adding 7 coins makes the new
            // file's contents differ from the restored ones.
            TestGame.Log.Clear();
            GameState.Get().AddCoins(7, EconomySource.Compromised);
            Application.Quit();
            TestGame.Until(() => TestGame.Log.Exists(l => l.StartsWith("Log: Saved ")), 300);

            Assert.False(UIManager.isPanelOnStack(UiPanel.AlertPopup));
            // The file's CoinAmount must equal the game's, which proves that the save made after
            // the reloads reached the file.
            Assert.Equal(GameState.Get().CoinAmount, (int)JObject.Parse(File.ReadAllText(file))["CoinAmount"]);
        }

        [Fact]
        public void TheLoadingAlertsCloseButtonQuitsInMaintenanceAndGoesOnPastAFailedVersionCheck()
        {
            // Two version rows: a readable one with Maintenance set, and text that is not JSON, so
            // that the version check fails.
            foreach (string row in new[] { "{ \"Key\": \"version\", \"Value\": \"1.0.0\", \"Maintenance\": true }", "not a row" })
            {
                // Each round starts from a fresh data folder so that one round's row can't reach
                // the other.
                string folder = TestGame.Fresh();
                File.WriteAllText(Path.Combine(folder, "dynamodb", "Config", "version.json"), row);
                Player.Launch();
                TestGame.Until(() => UIManager.isPanelOnStack(UiPanel.AlertPopup), 300);

                TestGame.Tap(TestGame.Field<ButtonUI>(UIManager.onGetPanelReference(UiPanel.AlertPopup).GetComponentInChildren<MyBeautyFactory.AlertPopupUI>(true), "closeButton"));

                // Either outcome ends the wait; the longer limit leaves time for the main scene to
                // load.
                TestGame.Until(() => Application.quitRequested || SceneManager.GetActiveScene().name == Scenes.MainScene, 3000);
                // Only the maintenance row quits. For "not a row" the expected value is false, so
                // the close button must let the start go on to the main scene.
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

            // Each assertion checks one upgrade step's change. ClientWaves shows the trace: each
            // '!'-separated entry gains "^0^0^0", so "a!b" becomes "a^0^0^0!b^0^0^0", and
            // BasePlant(6) in the reception becomes BasePlant(5).
            Save upgraded = SaveUpgrader.Upgrade(old, false);

            Assert.Equal(34, upgraded.GameVersion);
            Assert.Equal("a^0^0^0!b^0^0^0", upgraded.ClientWaves);
            Assert.Equal(StepTag.level_6_part_1_ann.ToString(), upgraded.LinearTutorialStepTag);
            Assert.Equal("p*BasePlant(5)", upgraded.ReceptionPatients);
            // Without the snack and champagne bars of the old field the bridge stays locked, and 34 reads the flag from it.
            Assert.Contains(SaveLoadController.BRIDGE_LOCKED, upgraded.LobbyObjectsData);
            Assert.False(upgraded.AreasToBuyAvailable);
        }

        [Fact]
        public void AnOldSaveWithTurnedRoomsPlotsTreesAndAnUnknownDecorationIsUpgradedKeepsThemAndPlaysOn()
        {
            string file = StartAndStoreTheNewSave();
            // The stored new save is edited back into the old shape instead of being written by
            // hand, so every field the edits don't touch stays loadable.
            JObject old = JObject.Parse(File.ReadAllText(file)); // as an older version of the game stored it
            old["GameVersion"] = 24;
            old["Level"] = 20;
            old["LinearTutorialStepTag"] = StepTag.tut_end_1.ToString();
            // Two rooms facing East and West: the upgrade must keep their facing and add ";1" to
            // each entry.
            old["FieldObjectsData"] = new JArray("Hairdresser$(90,70)/East/working/null/", "FootSpa$(84,70)/West/working/null/");
            // Eleven field trees: the orchard's ten places of level 20 take the dearest (UpgradeUseCase_31), the cheapest is refunded.
            foreach (string tree in new[] { "AlmondTree", "LemonTree", "LemonTree", "LemonTree", "LemonTree", "LemonTree", "LemonTree", "LemonTree", "LemonTree", "LemonTree", "LemonTree" })
            {
                ((JArray)old["FieldObjectsData"]).Add(tree + "$(60,60)/North/working/null/;buildInitilizeHover;BasePlant(6);300;0;0;0");
            }
            // The coins are read before the file is rewritten, so the tree refund can be checked
            // exactly.
            int coins = (int)old["CoinAmount"];
            old["LobbyObjectsData"] = new JArray(SaveLoadController.BRIDGE_LOCKED, "decoPath1$(50,95)/North/working/null/");
            old["MudObjectsData"] = new JArray("MineralClay$(10,10)/North/working/null/;producing;BasePlant(0);50;0;0;1");
            old["SeaObjectsData"] = new JArray("SeaSalt$(10,20)/North/working/null/;producing;BasePlant(5);50;0;0;2");
            old["OrchardObjectsData"] = new JArray("TreePlaceHolder$(10,30)/North/working/null/;buildInitilizeHover;BasePlant(6);300;0;0;0");
            File.WriteAllText(file, old.ToString());

            StartAgain(file);
            TestGame.Until(() => TestGame.Log.Exists(l => l.Contains("Loaded the stored save")), 300);
            // A few frames pass so that the loaded objects are in place before the save is
            // collected.
            TestGame.Step(5);

            Save save = SaveLoadController.Get().CollectSave();
            // The direct Upgrade call above stops at 34, but a load must take the save all the way
            // to CurrentVersion.
            Assert.Equal(SaveUpgrader.CurrentVersion, save.GameVersion);
            Assert.Contains("Hairdresser$(90,70)/East/working/null/;1", save.FieldObjectsData[0]);
            Assert.Contains("FootSpa$(84,70)/West/working/null/;1", save.FieldObjectsData[1]);
            // The player's plots moved onto their areas, the rest of each area filled with locked ones (UpgradeUseCase_31).
            Assert.StartsWith("MineralClay$(90,127)/East/working/null/;producing;BasePlant(0)", save.MudObjectsData[0]);
            Assert.StartsWith("SeaSalt$(96,122)/East/working/null/;producing;BasePlant(5)", save.SeaObjectsData[0]);
            // After the upgrade every mud and sea area has 8 places and the orchard has 40, locked
            // ones included.
            Assert.Equal(new[] { 8, 8, 40 }, new[] { save.MudObjectsData.Count, save.SeaObjectsData.Count, save.OrchardObjectsData.Count });
            // Eleven trees compete for ten places: the AlmondTree and nine of the ten LemonTrees
            // are kept, so one LemonTree is refunded, which adds 100 coins below.
            Assert.Equal(9, save.OrchardObjectsData.FindAll(tree => tree.StartsWith("LemonTree$")).Count);
            Assert.Equal(coins + 100, save.CoinAmount); // a LemonTree's price (DrawerDatabase.json)
            // The player past the tutorial's levels (its step level_20_ann_start) plays on in free play.
            Assert.True(TutorialController_MBF.Instance.CurrentStep.isFreePlayStep);
            Assert.False(TutorialUIController_MBF.Instance.tutorialArrowUI.gameObject.activeSelf); // no step points anywhere
            // A decoration this version has no prefab for goes to storage (RotatableObjectGenerator, through the area blocker).
            Assert.Equal(1, GameState.StoredObjects["decoPath1"]);
        }

        [Fact]
        public void AStoredSaveThatCannotBeReadShowsTheServerProblemPopupWithItsTexts()
        {
            string file = StartAndStoreTheNewSave();
            // A lone "{" is not complete JSON, so the stored save can't be parsed on the next
            // start.
            File.WriteAllText(file, "{");

            StartAgain(file);
            TestGame.Until(() => UIManager.isPanelOnStack(UiPanel.ConnectionLost), 300);

            MireTra.NoInternetConnectionPopup popup = UIManager.onGetPanelReference(UiPanel.ConnectionLost).GetComponentInChildren<MireTra.NoInternetConnectionPopup>(true);
            // The popup's title and body terms are read from its private Localize fields.
            Assert.Equal("TITLE_SERVER_CONNECTION_PROBLEM", TestGame.Field<I2.Loc.Localize>(popup, "TitleLocalize").Term);
            Assert.Equal("SERVER_CONNECTION_PROBLEM", TestGame.Field<I2.Loc.Localize>(popup, "BodyLocalize").Term);
        }

        /// <summary>A new player's start; answers the file the new save is stored in.</summary>
        static string StartAndStoreTheNewSave()
        {
            TestGame.StartToMainScene();
            // Saves are files in a "Saves" folder under the folder that the environment variable
            // names; the wait needs exactly one file, the new player's save.
            string saves = Path.Combine(Environment.GetEnvironmentVariable("AWS_STANDIN_DATA"), "Saves");
            TestGame.Until(() => Directory.Exists(saves) && Directory.GetFiles(saves).Length == 1, 300);
            return Directory.GetFiles(saves)[0];
        }

        /// <summary>The game started again on the same machine, up to its main scene.</summary>
        static void StartAgain(string saveFile)
        {
            // The loop and the log are reset first, so the waits after the launch see only this
            // start.
            PlayerLoop.Reset();
            TestGame.Log.Clear();
            // Two GetDirectoryName calls climb from the file to its Saves folder and then to the
            // data folder: "root/Saves/x" gives "root", the folder that the first start used.
            Player.Prepare(Path.GetDirectoryName(Path.GetDirectoryName(saveFile)));
            Scenes.Register();
            Player.Launch();
            TestGame.Until(() => SceneManager.GetActiveScene().name == Scenes.MainScene, 3000);
        }
    }
}
