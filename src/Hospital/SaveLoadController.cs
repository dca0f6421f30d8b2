using System;
using System.Collections.Generic;
using IsoEngine;
using Newtonsoft.Json;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// Owns the save being played (SaveState): builds a new player's default save, reads saves
    /// shipped as resources (the mentor's "wise" spa), and collects the running game into a save
    /// (each system writes its own part). The default buildings and their save strings are named
    /// here, so upgrades can restore them.
    /// </summary>
    public class SaveLoadController
    {
        /// <summary>
        /// The resource holding the mentor's spa, visited from the friends list.
        /// </summary>
        private const string WISE_RESOURCE = "wise";

        #region default buildings

        public const string RELAX_ROOM_3 = "RelaxRoom3$(53,111)/East/locked/null/";
        public const string RELAX_ROOM_7 = "RelaxRoom7$(67,111)/East/locked/null/";
        public const string RELAX_ROOM_9 = "RelaxRoom9$(60,111)/East/locked/null/";

        public const string COFFE_KIOSK = "coffee_kiosk$(74,97)/East/locked/null/";
        public const string GREEN_BAR = "green_bar$(64,103)/East/locked/null/";
        public const string JUICE_BAR = "juice_bar$(75,89)/East/locked/null/";
        public const string SNACK_BAR = "snack_bar$(102,92)/East/locked/null/";
        public const string CHAMPAGNE_BAR = "champagne_bar$(98,68)/East/locked/null/";

        /// <summary>
        /// The product storage and the plant tank, which the game takes as always there.
        /// </summary>
        public const string PRODUCT_STORAGE = "ProductStorage$(84,100)/East/working/null/;1";
        public const string PLANT_STORAGE = "PlantStorage$(88,100)/East/working/null/;1";

        /// <summary>
        /// The bridge to the land beyond the river, in the lobby area: locked until bought, unlocked
        /// once land expansion is open.
        /// </summary>
        public const string BRIDGE_LOCKED = "bridge$(46,98)/West/working/null/@locked";
        public const string BRIDGE_UNLOCKED = "bridge$(46,98)/West/working/null/@unlocked";

        /// <summary>
        /// Plant beds the default save places; story goals that count beds leave them out.
        /// </summary>
        public const int DEFAULT_SAVE_PLANT_COUNTER = 0;

        /// <summary>
        /// Field areas open from the start.
        /// </summary>
        private static readonly int[] DEFAULT_UNLOCKED_FIELD_AREAS = { 28, 29, 34 };

        private static Dictionary<string, int> defaultBuildingsCount;

        /// <summary>
        /// How many of each building (by tag) the default save places; the shop and storage do not
        /// count them as bought.
        /// </summary>
        public static Dictionary<string, int> DefaultBuildingsCount
        {
            get
            {
                if (defaultBuildingsCount == null)
                {
                    defaultBuildingsCount = CountBuildings(BuildDefaultSave());
                }
                return defaultBuildingsCount;
            }
        }

        #endregion

        private static SaveLoadController instance;

        /// <summary>
        /// The save being played: the one loaded or generated at start, refreshed at every save.
        /// </summary>
        public static Save SaveState;

        public static SaveLoadController Get()
        {
            if (instance == null)
            {
                instance = new SaveLoadController();
            }
            return instance;
        }

        #region default save

        /// <summary>
        /// A new player's save: level 1, the start amounts of the new_save_config (none when that
        /// config did not arrive), the open field areas and the default buildings.
        /// </summary>
        public static Save GenerateDefaultSave()
        {
            Save save = BuildDefaultSave();
            save.ID = CognitoEntry.saveID;
            save.saveDateTime = ServerTime.getTime();
            if (NewSaveConfig.NewSaveConfigValues != null)
            {
                save.CoinAmount = NewSaveConfig.NewSaveConfigValues.CoinsValue;
                save.DiamondAmount = NewSaveConfig.NewSaveConfigValues.DiamondsValue;
            }
            else
            {
                Debug.LogWarning("No new_save_config: the new save starts without coins and diamonds.");
            }
            return save;
        }

        private static Save BuildDefaultSave()
        {
            Save save = new Save();
            save.GameVersion = SaveUpgrader.CurrentVersion;
            save.Level = 1;
            save.UnlockedFieldsAreas.AddRange(DEFAULT_UNLOCKED_FIELD_AREAS);
            save.RelaxSpaceObjectsData.AddRange(new[] { RELAX_ROOM_3, RELAX_ROOM_9, RELAX_ROOM_7 });
            save.FieldObjectsData.AddRange(new[] { COFFE_KIOSK, GREEN_BAR, JUICE_BAR, SNACK_BAR, CHAMPAGNE_BAR, PRODUCT_STORAGE, PLANT_STORAGE });
            save.LobbyObjectsData.Add(BRIDGE_LOCKED);
            new UpgradeUseCase_31().UpgradeProductionAreas(save);
            save.AreasToBuyAvailable = false;
            return save;
        }

        private static Dictionary<string, int> CountBuildings(Save save)
        {
            Dictionary<string, int> count = new Dictionary<string, int>();
            foreach (List<string> area in new[] { save.FieldObjectsData, save.LobbyObjectsData, save.RelaxSpaceObjectsData,
                save.MudObjectsData, save.SeaObjectsData, save.OrchardObjectsData, save.UniversalObjectsData })
            {
                foreach (string entry in area)
                {
                    string tag = entry.Split('$')[0];
                    int amount;
                    count.TryGetValue(tag, out amount);
                    count[tag] = amount + 1;
                }
            }
            return count;
        }

        /// <summary>
        /// Orchard slots laid out in rows: each row holds blocks of trees step apart, with a gap
        /// between blocks. The count is blocks * treesPerBlock * rows.
        /// </summary>
        public static List<Vector2i> GetDefaultOrchardPositions(Vector2i start, int blocks, int treesPerBlock, int rows, int blockGap, int stepX, int stepY)
        {
            List<Vector2i> positions = new List<Vector2i>();
            for (int row = 0; row < rows; row++)
            {
                for (int block = 0; block < blocks; block++)
                {
                    int blockStart = start.x + block * ((treesPerBlock - 1) * stepX + blockGap + stepX);
                    for (int tree = 0; tree < treesPerBlock; tree++)
                    {
                        positions.Add(new Vector2i(blockStart + tree * stepX, start.y + row * stepY));
                    }
                }
            }
            return positions;
        }

        #endregion

        #region saves from resources

        /// <summary>
        /// A save shipped as a resource (its stored JSON form), upgraded for viewing; null when the
        /// resource is missing or cannot be read.
        /// </summary>
        public Save LoadGameFromResource(string name)
        {
            try
            {
                return ReadResource(name);
            }
            catch (Exception ex)
            {
                Debug.LogError("Save resource " + name + " could not be read: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// The mentor's spa, read from its JSON and keyed by CognitoEntry.wiseID; throws when it
        /// cannot be read.
        /// </summary>
        public Save LoadWiseFromJSON()
        {
            Save save = ReadResource(WISE_RESOURCE);
            save.ID = CognitoEntry.wiseID;
            return save;
        }

        private static Save ReadResource(string name)
        {
            TextAsset asset = Resources.Load<TextAsset>(name);
            if (asset == null || string.IsNullOrEmpty(asset.text))
            {
                throw new InvalidOperationException("There is no save resource named " + name);
            }
            Save save = JsonConvert.DeserializeObject<Save>(asset.text);
            if (save == null)
            {
                throw new InvalidOperationException("The save resource " + name + " is empty");
            }
            return SaveUpgrader.Upgrade(save, true);
        }

        #endregion

        #region collecting

        /// <summary>
        /// The running game as a save: a copy of the save being played, with every system's part
        /// written over it. A part that fails is logged and keeps its last saved value.
        /// </summary>
        public Save CollectSave()
        {
            Save save = SaveState != null ? Copy(SaveState) : GenerateDefaultSave();
            save.ID = CognitoEntry.saveID;
            save.GameVersion = SaveUpgrader.CurrentVersion;
            save.saveDateTime = ServerTime.getTime();

            Write("game state", () => GameState.Get().Save(save));
            Write("map", () => HospitalAreasMapController.Map.SaveGame(save));
            Write("tutorial", () =>
            {
                if (TutorialController_MBF.Instance != null)
                {
                    TutorialController_MBF.Instance.Save(save);
                }
            });
            Write("calendar", () =>
            {
                if (CalendarController.Instance != null)
                {
                    CalendarController.Instance.Save(save);
                }
            });
            Write("timed offers", () =>
            {
                if (TimeOffersController.Instance != null)
                {
                    TimeOffersController.Instance.Save(save);
                }
            });
            Write("timed offer badge", () =>
            {
                if (TimeOfferBadgeController.Instance != null)
                {
                    TimeOfferBadgeController.Instance.Save(save);
                }
            });
            Write("story", () => save.Story = StorySynchronizer.Instance.SaveToString());
            Write("client waves", () => save.ClientWaves = ClientWaveSynchronizer.Instance.SaveToString());
            Write("lobby clients", () =>
            {
                if (ReferenceHolder.Get(true) != null && ReferenceHolder.Get().LobbySpawner != null)
                {
                    save.LobbyPatients = ReferenceHolder.Get().LobbySpawner.SaveToString();
                }
            });
            Write("unlockable features", () => save.UnlockableFeatures = UnlockableStaticFeaturesSynchronizer.Instance.SaveToString());
            Write("concierge", () => save.ConciergeService = ConciergeServiceSynchronizer.Instance.SaveToString());
            Write("ad guy offer", () => save.AdGuyOffer = AdGuyOfferSynchronizer.Instance.SaveToString());
            return save;
        }

        private static void Write(string part, Action write)
        {
            try
            {
                write();
            }
            catch (Exception ex)
            {
                Debug.LogError("Save: the " + part + " part was not written: " + ex);
            }
        }

        private static Save Copy(Save save)
        {
            return JsonConvert.DeserializeObject<Save>(JsonConvert.SerializeObject(save));
        }

        #endregion
    }
}
