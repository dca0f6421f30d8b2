using System;
using System.Collections.Generic;
using System.Globalization;
using IsoEngine;
using MyBeautyFactory;
using SimpleUI;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// The spa map of the main scene, reached through Map: its terrains and the areas for sale
    /// (bought with coins, opened after a timer), the objects standing on it (found by tag or tile,
    /// counted for the shop), the catalogue of placeable items, the taps on the ground, edit mode,
    /// and the load of a save (ReloadGame) and its writing back (SaveGame).
    /// </summary>
    public class HospitalAreasMapController : MonoBehaviour
    {
        /// <summary>
        /// An area whose opening is under way, as kept in the save: "id/end/duration", the end
        /// being server time in seconds and the duration in seconds.
        /// </summary>
        public class UnlockingArea
        {
            private const char SEPARATOR = '/';

            public int areaId;
            public double unlockEnd;
            public float unlockTime;

            public UnlockingArea(int areaId, double unlockEnd, float unlockTime)
            {
                this.areaId = areaId;
                this.unlockEnd = unlockEnd;
                this.unlockTime = unlockTime;
            }

            /// <summary>
            /// Reads what ToString wrote; null for text that is not such a record.
            /// </summary>
            public static UnlockingArea Parse(string text)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return null;
                }
                string[] parts = text.Split(SEPARATOR);
                int id;
                double end;
                if (parts.Length < 2 || !int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out id) || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out end))
                {
                    return null;
                }
                float duration = 0f;
                if (parts.Length > 2)
                {
                    float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out duration);
                }
                return new UnlockingArea(id, end, duration);
            }

            public override string ToString()
            {
                return areaId.ToString(CultureInfo.InvariantCulture) + SEPARATOR + unlockEnd.ToString("0", CultureInfo.InvariantCulture) + SEPARATOR + unlockTime.ToString("0.##", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The level from which land can be bought (the level the bridge opens at).
        /// </summary>
        public const int LAND_EXPAND_LEVEL_UNLOCK = 24;

        /// <summary>
        /// The tile the walk to a bought area starts from: the spa's entrance.
        /// </summary>
        private static readonly Vector2i ENTRANCE_TILE = new Vector2i(89, 83);

        /// <summary>
        /// Seconds pressed after which a press is no longer a tap.
        /// </summary>
        private const float TAP_TIME = 0.5f;

        /// <summary>
        /// Pixels the pointer may travel during a tap; further, it was a drag of the view.
        /// </summary>
        private const float TAP_DISTANCE = 12f;

        public static HospitalAreasMapController _map;

        public static HospitalAreasMapController Map
        {
            get { return _map; }
        }

        /// <summary>
        /// True once the player's own spa has been loaded, false while another one is shown.
        /// </summary>
        public static bool HomeMapLoaded { get; private set; }

        /// <summary>
        /// Raised with the new value whenever edit mode is switched on or off.
        /// </summary>
        public static event Action<bool> onEditModeStateChange;

        private static bool editMode;

        /// <summary>
        /// Whether objects are being moved (the move popup is open).
        /// </summary>
        public static bool isInEditMode
        {
            get { return editMode; }
            set
            {
                if (editMode == value)
                {
                    return;
                }
                editMode = value;
                if (onEditModeStateChange != null)
                {
                    onEditModeStateChange(value);
                }
            }
        }

        public MapConfiguration mapConfig;
        public DrawerDatabase drawerDatabase;
        public HospitalBedSystem hospitalBedSystem;
        public Concierge concierge;
        public Pharmacy pharmacy;
        public Reception reception;
        public CarsManager carsManager;
        public AdGuy adGuy;

        /// <summary>
        /// Every placeable item; filled from the drawer catalogue when the scene gives none.
        /// </summary>
        public List<Rotations> rotationsIDs = new List<Rotations>();

        /// <summary>
        /// The items the shop sells: those of rotationsIDs that are in the drawer catalogue.
        /// </summary>
        public List<Rotations> shopItems = new List<Rotations>();

        /// <summary>
        /// Shop items marked new (unlocked and not yet looked at).
        /// </summary>
        public List<Rotations> BadgeObjectList = new List<Rotations>();

        /// <summary>
        /// Opening times in seconds of the 1st, 2nd, ... area bought; the last one applies to every
        /// later purchase. Without entries an area opens as soon as it is paid.
        /// </summary>
        [SerializeField] private List<int> expandDurations = new List<int>();

        private readonly Dictionary<HospitalArea, GameArea> gameAreas = new Dictionary<HospitalArea, GameArea>();
        private readonly List<RectWallInfo> staticAreas = new List<RectWallInfo>();
        private readonly List<RotatableObject> rotatables = new List<RotatableObject>();
        private readonly Dictionary<RotatableObject, HospitalArea?> savedAreaOf = new Dictionary<RotatableObject, HospitalArea?>();
        private readonly List<RotatableObject> rotatablesToUnlock = new List<RotatableObject>();
        private readonly Dictionary<string, Rotations> prefabInfoByTag = new Dictionary<string, Rotations>();
        private readonly Dictionary<string, int> decoAmount = new Dictionary<string, int>();
        private readonly List<ProbeTable> probeTables = new List<ProbeTable>();

        private Action<Vector2i> onTouchAction;
        private Action<Vector2i> onPressAction;
        private bool pointerDown;
        private float pointerDownTime;
        private Vector3 pointerDownPosition;

        private SingleRectArea selectedArea;
        private Borders areaBorder;
        private RotatableObject placedFromShop;
        private double pausedAt = -1;
        private float nextCounterTick;

        public bool VisitingMode { get; set; }

        /// <summary>
        /// True once a save has been laid out on the map, false while there is none.
        /// </summary>
        public bool Reconstructed { get; private set; }

        /// <summary>
        /// Whether land may be bought (set once the bridge is open).
        /// </summary>
        public bool AreasToBuyAvailable { get; set; }

        /// <summary>
        /// How many of each decoration stand on the map, by tag.
        /// </summary>
        public Dictionary<string, int> decoAmountMap
        {
            get
            {
                RefreshRegistry();
                return decoAmount;
            }
        }

        /// <summary>
        /// The probe tables standing on the map.
        /// </summary>
        public List<ProbeTable> allProbeTableOnMap
        {
            get
            {
                RefreshRegistry();
                return probeTables;
            }
        }

        #region Unity

        private void Awake()
        {
            if (_map != null && _map != this)
            {
                Debug.LogWarning("Multiple instances of HospitalAreasMapController were found!");
                return;
            }
            _map = this;
            BuildCatalogue();
            ResetOntouchAction();
            ResetOnPressAction();
            GameState.OnLevelUp += GameState_OnLevelUp;
        }

        private void OnDestroy()
        {
            GameState.OnLevelUp -= GameState_OnLevelUp;
            if (_map == this)
            {
                _map = null;
                HomeMapLoaded = false;
            }
        }

        private void Update()
        {
            ReadTouches();
            if (Time.time >= nextCounterTick)
            {
                nextCounterTick = Time.time + 1f;
                TickUnlockingAreas();
            }
        }

        /// <summary>
        /// Time spent with the game in the background is handed to every object (message 1 with the
        /// seconds away), since their own timers stood still meanwhile.
        /// </summary>
        private void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                pausedAt = ServerTime.getTime();
                return;
            }
            if (pausedAt < 0)
            {
                return;
            }
            float away = (float)Math.Max(0d, ServerTime.getTime() - pausedAt);
            pausedAt = -1;
            foreach (RotatableObject rotatable in GetAllRotatables())
            {
                rotatable.Notify(1, away);
            }
            TickUnlockingAreas();
        }

        #endregion

        #region Catalogue

        /// <summary>
        /// The item with the tag, or null when the catalogue has none.
        /// </summary>
        public Rotations GetPrefabInfo(string tag)
        {
            if (string.IsNullOrEmpty(tag))
            {
                return null;
            }
            Rotations info;
            if (prefabInfoByTag.TryGetValue(tag, out info))
            {
                return info;
            }
            foreach (Rotations rotations in rotationsIDs)
            {
                if (rotations != null && rotations.infos != null && rotations.infos.Tag == tag)
                {
                    prefabInfoByTag[tag] = rotations;
                    return rotations;
                }
            }
            return null;
        }

        /// <summary>
        /// The engine's object id of the item's prefab for the facing (every state of an object
        /// shows the prefab of its facing); the prefab is registered on first use.
        /// </summary>
        public int GetObjID(Rotations info, Rotation rotation, RotatableObject.State state)
        {
            if (info == null || info.infos == null)
            {
                throw new IsoException("GetObjID: no item info given");
            }
            GameObject prefab = info.infos.GetPrefab(rotation);
            if (prefab == null)
            {
                throw new IsoException("GetObjID: " + info.infos.Tag + " has no prefab for " + rotation + " (" + state + ")");
            }
            return GetEngine().RegisterObject(prefab);
        }

        private void BuildCatalogue()
        {
            if ((rotationsIDs == null || rotationsIDs.Count == 0) && drawerDatabase != null)
            {
                rotationsIDs = new List<Rotations>();
                foreach (ShopRoomInfo item in drawerDatabase.DrawerItems)
                {
                    if (item != null)
                    {
                        rotationsIDs.Add(new Rotations() { infos = item });
                    }
                }
            }
            if (rotationsIDs == null)
            {
                rotationsIDs = new List<Rotations>();
            }
            prefabInfoByTag.Clear();
            shopItems = new List<Rotations>();
            foreach (Rotations rotations in rotationsIDs)
            {
                if (rotations == null || rotations.infos == null)
                {
                    continue;
                }
                if (!prefabInfoByTag.ContainsKey(rotations.infos.Tag))
                {
                    prefabInfoByTag[rotations.infos.Tag] = rotations;
                }
                if (drawerDatabase == null || drawerDatabase.DrawerItems.Contains(rotations.infos))
                {
                    shopItems.Add(rotations);
                }
            }
        }

        #endregion

        #region Objects on the map

        /// <summary>
        /// Registers an object standing on the map so it can be found, counted and saved.
        /// </summary>
        public void AddRotatableObject(RotatableObject rotatable)
        {
            if (rotatable == null || rotatables.Contains(rotatable))
            {
                return;
            }
            rotatables.Add(rotatable);
            if (rotatable == placedFromShop)
            {
                placedFromShop = null;
            }
            RefreshRegistry();
        }

        /// <summary>
        /// The first object with the tag on the map, or null (logged unless logIfMissing is
        /// false).
        /// </summary>
        public RotatableObject FindRotatableObject(string tag, bool logIfMissing = true)
        {
            foreach (RotatableObject rotatable in GetAllRotatables())
            {
                if (rotatable.Tag == tag)
                {
                    return rotatable;
                }
            }
            if (logIfMissing)
            {
                Debug.LogWarning("No object with tag " + tag + " stands on the map");
            }
            return null;
        }

        /// <summary>
        /// The object holding the tile, or null.
        /// </summary>
        public RotatableObject GetRotatableObject(Vector2i tile)
        {
            return RotatableObject.map.GetOwner(tile);
        }

        /// <summary>
        /// The first probe table with the tutorial flag, or null.
        /// </summary>
        public ProbeTable FindProbeTableWithFlag(ProbeTable.Flag flag)
        {
            foreach (ProbeTable table in allProbeTableOnMap)
            {
                if (table.flag == flag)
                {
                    return table;
                }
            }
            return null;
        }

        public void AddToRotatableToUnlockList(RotatableObject rotatable)
        {
            if (rotatable != null && !rotatablesToUnlock.Contains(rotatable))
            {
                rotatablesToUnlock.Add(rotatable);
            }
        }

        public void RemoveRotatableToUnlockFromList(RotatableObject rotatable)
        {
            rotatablesToUnlock.Remove(rotatable);
        }

        /// <summary>
        /// The object still to be unlocked (cleaned, opened) with the tag, or null.
        /// </summary>
        public RotatableObject GetRotatableToUnlock(string tag)
        {
            rotatablesToUnlock.RemoveAll(x => x == null);
            foreach (RotatableObject rotatable in rotatablesToUnlock)
            {
                if (rotatable.Tag == tag)
                {
                    return rotatable;
                }
            }
            return null;
        }

        /// <summary>
        /// Puts a new item from the shop on the map for placing: at the tile given, or (with
        /// Vector2i.empty) at the free spot of open ground nearest the middle of the view. The item
        /// is shown unplaced, its placing starts (taps move it, the rotate popup offers accepting)
        /// and the camera goes to it; it joins the map once the player accepts its place.
        /// </summary>
        public RotatableObject GenerateSimpleRotatableItem(Rotations info, Rotation rotation, Vector2i position)
        {
            if (info == null || info.infos == null)
            {
                Debug.LogError("GenerateSimpleRotatableItem: no item info given");
                return null;
            }
            Vector2i size = GetFootprint(info, rotation);
            Vector2i spot = position;
            if (spot == Vector2i.empty)
            {
                spot = FindFreeSpot(size, GetViewCentreTile());
            }
            RotatableObject created = RotatableObjectGenerator.CreateRotatableObject(spot.x, spot.y, info, rotation);
            placedFromShop = created;
            RotatableSimpleController.StartPlacing(created, true);
            BaseCameraController camera = GetCamera();
            if (camera != null)
            {
                camera.SmoothMoveToPoint(new Vector3(spot.x + size.x / 2f, 0f, spot.y + size.y / 2f), 0.5f);
            }
            return created;
        }

        /// <summary>
        /// Every object standing on the map: the registered ones and any the scene holds that were
        /// placed without registering (they are registered now). Destroyed objects are dropped.
        /// </summary>
        private List<RotatableObject> GetAllRotatables()
        {
            RefreshRegistry();
            return new List<RotatableObject>(rotatables);
        }

        private void RefreshRegistry()
        {
            if (placedFromShop == null || (placedFromShop.state != RotatableObject.State.fresh && IsOnMap(placedFromShop)))
            {
                // The item from the shop was accepted (it now holds its tiles) or dropped.
                placedFromShop = null;
            }
            rotatables.RemoveAll(x => x == null || x.isoObj == null);
            foreach (RotatableObject found in FindObjectsOfType<RotatableObject>())
            {
                if (found != placedFromShop && found.state != RotatableObject.State.fresh && IsOnMap(found) && !rotatables.Contains(found))
                {
                    rotatables.Add(found);
                }
            }
            List<RotatableObject> stale = new List<RotatableObject>();
            foreach (RotatableObject known in savedAreaOf.Keys)
            {
                if (known == null)
                {
                    stale.Add(known);
                }
            }
            foreach (RotatableObject gone in stale)
            {
                savedAreaOf.Remove(gone);
            }

            decoAmount.Clear();
            probeTables.Clear();
            foreach (RotatableObject rotatable in rotatables)
            {
                if (rotatable.GetRoomInfo() is DecorationInfo && !string.IsNullOrEmpty(rotatable.Tag))
                {
                    int amount;
                    decoAmount.TryGetValue(rotatable.Tag, out amount);
                    decoAmount[rotatable.Tag] = amount + 1;
                }
                ProbeTable table = rotatable as ProbeTable;
                if (table != null)
                {
                    probeTables.Add(table);
                }
            }
        }

        /// <summary>
        /// Whether the object stands on the map holding its tiles (an object taken off the map,
        /// about to be destroyed, has no map object any more).
        /// </summary>
        private static bool IsOnMap(RotatableObject rotatable)
        {
            return rotatable != null && rotatable.isoObj != null && !rotatable.isTemporaryObject();
        }

        #endregion

        #region Ground

        /// <summary>
        /// Whether every tile of rect is open ground (an open area of a terrain or a static area)
        /// outside the blocked places of the map configuration.
        /// </summary>
        public bool IsOpenGround(Rectangle rect)
        {
            for (int x = rect.x; x < rect.x + rect.xSize; x++)
            {
                for (int y = rect.y; y < rect.y + rect.ySize; y++)
                {
                    Vector2i tile = new Vector2i(x, y);
                    if (!IsOpenTile(tile) || IsBlockedTile(tile))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private bool IsOpenTile(Vector2i tile)
        {
            foreach (GameArea area in gameAreas.Values)
            {
                if (area.ContainsTile(tile))
                {
                    return true;
                }
            }
            foreach (RectWallInfo open in staticAreas)
            {
                if (open.rect.Contains(tile))
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsBlockedTile(Vector2i tile)
        {
            if (mapConfig == null || mapConfig.blockedArea == null)
            {
                return false;
            }
            foreach (NotAvaiable blocked in mapConfig.blockedArea)
            {
                if (blocked != null && new Rectangle(blocked.from, blocked.size).Contains(tile))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The free spot of open ground for a footprint nearest to a tile, searched in growing
        /// square rings; the tile itself when no ring holds one.
        /// </summary>
        private Vector2i FindFreeSpot(Vector2i size, Vector2i near)
        {
            int maxRing = 64;
            if (mapConfig != null)
            {
                maxRing = Math.Max(maxRing, Math.Max(mapConfig.MapSize.x, mapConfig.MapSize.y));
            }
            for (int ring = 0; ring <= maxRing; ring++)
            {
                for (int dx = -ring; dx <= ring; dx++)
                {
                    for (int dy = -ring; dy <= ring; dy++)
                    {
                        if (Math.Abs(dx) != ring && Math.Abs(dy) != ring)
                        {
                            continue;
                        }
                        Rectangle rect = new Rectangle(near.x + dx, near.y + dy, size.x, size.y);
                        if (rect.x >= 0 && rect.y >= 0 && IsOpenGround(rect) && RotatableObject.map.IsFree(rect, null))
                        {
                            return new Vector2i(rect.x, rect.y);
                        }
                    }
                }
            }
            return near;
        }

        private Vector2i GetViewCentreTile()
        {
            BaseCameraController camera = GetCamera();
            if (camera != null)
            {
                Vector3 looking = camera.LookingAt;
                return new Vector2i(Mathf.FloorToInt(looking.x), Mathf.FloorToInt(looking.z));
            }
            GameArea field;
            if (gameAreas.TryGetValue(HospitalArea.Field, out field))
            {
                return field.GetCenterOfArea(false);
            }
            return Vector2i.zero;
        }

        private static Vector2i GetFootprint(Rotations info, Rotation rotation)
        {
            GameObject prefab = info.infos.GetPrefab(rotation);
            if (prefab != null)
            {
                IsoObjectPrefabController controller = prefab.GetComponent<IsoObjectPrefabController>();
                if (controller != null && controller.prefabData != null)
                {
                    return new Vector2i(Math.Max(1, controller.prefabData.tilesX), Math.Max(1, controller.prefabData.tilesY));
                }
            }
            return new Vector2i(1, 1);
        }

        #endregion

        #region Areas and expansion

        /// <summary>
        /// Lays out the terrains: each opens its default areas and the areas the save says were
        /// bought (field and orchard keep theirs), the rest is for sale; areas being opened resume
        /// their timers.
        /// </summary>
        private void SetUpAreas(Save save)
        {
            gameAreas.Clear();
            staticAreas.Clear();
            if (mapConfig == null)
            {
                Debug.LogWarning("The map has no configuration, so it has no ground.");
                return;
            }
            SetUpArea(HospitalArea.Field, mapConfig.Field, save.UnlockedFieldsAreas);
            SetUpArea(HospitalArea.Lobby, mapConfig.Lobby, null);
            SetUpArea(HospitalArea.Mud, mapConfig.Mud, null);
            SetUpArea(HospitalArea.Sea, mapConfig.Sea, null);
            SetUpArea(HospitalArea.Orchard, mapConfig.Orchard, save.UnlockedOrchardAreas);
            SetUpArea(HospitalArea.RelaxSpace, mapConfig.RelaxSpace, null);
            if (mapConfig.StaticAreas != null)
            {
                foreach (Section section in mapConfig.StaticAreas)
                {
                    if (section == null)
                    {
                        continue;
                    }
                    foreach (Area area in JoinAreas(section.defaultAreas, section.areas))
                    {
                        staticAreas.Add(new RectWallInfo(area.areaID, area, section.wallType, section.outsideWallType));
                    }
                }
            }

            GameArea field;
            if (save.UnlockingFieldsAreas != null && gameAreas.TryGetValue(HospitalArea.Field, out field))
            {
                foreach (string entry in save.UnlockingFieldsAreas)
                {
                    UnlockingArea unlocking = UnlockingArea.Parse(entry);
                    if (unlocking == null)
                    {
                        continue;
                    }
                    SingleRectArea area = field.GetAreaToBuy(unlocking.areaId);
                    if (area != null)
                    {
                        area.StartUnlocking(unlocking.unlockTime, unlocking.unlockEnd);
                    }
                }
            }
            RefreshUnlockingTimes();
        }

        private void SetUpArea(HospitalArea type, Section section, List<int> bought)
        {
            if (section == null)
            {
                return;
            }
            GameArea area = new GameArea(type, false);
            area.boughtAreas = bought != null ? new List<int>(bought) : null;
            if (section.defaultAreas != null)
            {
                foreach (Area defaultArea in section.defaultAreas)
                {
                    if (defaultArea != null)
                    {
                        area.AddRect(new RectWallInfo(defaultArea.areaID, defaultArea, section.wallType, section.outsideWallType));
                    }
                }
            }
            if (section.areas != null)
            {
                foreach (Area forSale in section.areas)
                {
                    if (forSale == null)
                    {
                        continue;
                    }
                    RectWallInfo rectWallInfo = new RectWallInfo(forSale.areaID, forSale, section.wallType, section.outsideWallType);
                    if (bought != null && bought.Contains(forSale.areaID))
                    {
                        area.AddRect(rectWallInfo);
                    }
                    else
                    {
                        area.AddAreaToBuy(new SingleRectArea(rectWallInfo, forSale.areaID, forSale.areaname, area, forSale.expansionType, forSale.signOffset));
                    }
                }
            }
            gameAreas[type] = area;
        }

        private static IEnumerable<Area> JoinAreas(List<Area> first, List<Area> second)
        {
            if (first != null)
            {
                foreach (Area area in first)
                {
                    if (area != null)
                    {
                        yield return area;
                    }
                }
            }
            if (second != null)
            {
                foreach (Area area in second)
                {
                    if (area != null)
                    {
                        yield return area;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the expansion offer for a tap on ground for sale: a paid area being opened shows
        /// its timer, an area that can be bought and walked to is outlined and offered.
        /// </summary>
        private void OnAreaForSaleTapped(SingleRectArea area)
        {
            if (VisitingMode)
            {
                return;
            }
            if (area.IsUnlocking)
            {
                ExpandBuildingHover.Open(area, null);
                return;
            }
            if (!area.CanBuy(false) || !HospitalAreaExpandPathFinder.IsAreaAvailable(area, ENTRANCE_TILE, GetOpenRects()))
            {
                return;
            }
            selectedArea = area;
            ShowAreaBorder(area);
            UIManager.onShowPanel(UiPanel.ExpandPopup);
            UIManager.onGetPanelReference(UiPanel.ExpandPopup).GetComponent<ExpandPopupInitializer>().Open(area);
        }

        /// <summary>
        /// Buys the area on offer: its price in coins (AlgorithmHolder) is paid and its opening
        /// starts, or it opens at once when opening takes no time. False when nothing is on
        /// offer, it can no longer be bought or the coins do not reach.
        /// </summary>
        public bool BuyExpand()
        {
            SingleRectArea area = selectedArea;
            if (area == null || !area.CanBuy(false))
            {
                return false;
            }
            int cost = AlgorithmHolder.GetExpandCost(area);
            if (GameState.Get().CoinAmount < cost || !GameState.Get().RemoveCoins(cost, EconomySource.MapExpand))
            {
                Debug.Log("Not enough coins to buy area " + area.GetID() + ": " + cost + " needed");
                return false;
            }
            HideTransformBorder();

            float duration = GetExpandDuration();
            if (duration <= 0f)
            {
                CompleteUnlocking(area);
            }
            else
            {
                area.StartUnlocking(duration, ServerTime.getTime() + duration);
                area.Tick();
            }
            return true;
        }

        /// <summary>
        /// Ends an area's opening now for diamonds (the building speed-up price of the time left);
        /// nothing happens when the diamonds do not reach.
        /// </summary>
        public void SpeedUpExpand(IMapArea mapArea)
        {
            SingleRectArea area = mapArea as SingleRectArea;
            if (area == null || !area.IsUnlocking)
            {
                return;
            }
            int cost = DiamondCostCalculator.GetCostForBuilding(area.GetUnlockingTimLeft(), area.GetUnlockingTime());
            if (GameState.Get().DiamondAmount < cost)
            {
                Debug.Log("Not enough diamonds to open area " + area.GetID() + " now: " + cost + " needed");
                return;
            }
            if (cost > 0 && !GameState.Get().RemoveDiamonds(cost, EconomySource.SpeedUpExpandLand, true))
            {
                return;
            }
            CompleteUnlocking(area);
        }

        /// <summary>
        /// Hides the outline of the area on offer and of the object being moved.
        /// </summary>
        public void HideTransformBorder()
        {
            selectedArea = null;
            if (areaBorder != null)
            {
                areaBorder.gameObject.SetActive(false);
            }
            if (placedFromShop != null)
            {
                placedFromShop.SetBorderActive(false);
            }
        }

        private void ShowAreaBorder(SingleRectArea area)
        {
            if (areaBorder == null)
            {
                ResourcesHolder resources = ResourcesHolder.Get();
                if (resources == null || resources.bordersPrefab == null)
                {
                    return;
                }
                GameObject borderObject = Instantiate(resources.bordersPrefab, transform);
                areaBorder = borderObject.GetComponent<Borders>();
                if (areaBorder == null)
                {
                    Destroy(borderObject);
                    return;
                }
            }
            Rectangle rect = area.RectWallInfo.rect;
            areaBorder.transform.position = new Vector3(rect.x, 0.05f, rect.y);
            areaBorder.SetBorderSize(rect.xSize, rect.ySize);
            areaBorder.gameObject.SetActive(true);
        }

        private void CompleteUnlocking(SingleRectArea area)
        {
            area.FinishUnlocking();
            area.Parent.CompletePurchase(area);
            RefreshUnlockingTimes();
        }

        private void TickUnlockingAreas()
        {
            List<SingleRectArea> finished = new List<SingleRectArea>();
            foreach (GameArea area in gameAreas.Values)
            {
                foreach (SingleRectArea forSale in area.AreasToBuy)
                {
                    if (forSale.IsUnlocking && forSale.Tick())
                    {
                        finished.Add(forSale);
                    }
                }
            }
            foreach (SingleRectArea area in finished)
            {
                CompleteUnlocking(area);
            }
        }

        /// <summary>
        /// Every area for sale takes the opening time of the next purchase.
        /// </summary>
        private void RefreshUnlockingTimes()
        {
            float duration = GetExpandDuration();
            foreach (GameArea area in gameAreas.Values)
            {
                foreach (SingleRectArea forSale in area.AreasToBuy)
                {
                    forSale.SetUnlockingTime(duration);
                }
            }
        }

        private float GetExpandDuration()
        {
            if (expandDurations == null || expandDurations.Count == 0)
            {
                return 0f;
            }
            int bought = 0;
            foreach (GameArea area in gameAreas.Values)
            {
                if (area.boughtAreas != null)
                {
                    bought += area.boughtAreas.Count;
                }
            }
            return Mathf.Max(0, expandDurations[Mathf.Min(bought, expandDurations.Count - 1)]);
        }

        private List<RectWallInfo> GetOpenRects()
        {
            List<RectWallInfo> open = new List<RectWallInfo>(staticAreas);
            foreach (GameArea area in gameAreas.Values)
            {
                open.AddRange(area.temporaryAvailableAreas);
            }
            return open;
        }

        #endregion

        #region Touches and edit mode

        /// <summary>
        /// What a tap on the map does from now on (with the tapped tile), until reset.
        /// </summary>
        public void ChangeOnTouchType(Action<Vector2i> action)
        {
            onTouchAction = action;
        }

        /// <summary>
        /// Taps go back to their usual meaning: a tap on ground for sale offers it, any other tap
        /// hides the outlines.
        /// </summary>
        public void ResetOntouchAction()
        {
            onTouchAction = DefaultTouch;
        }

        /// <summary>
        /// What putting a finger on the map does from now on (with the tile), until reset.
        /// </summary>
        public void ChangeOnPressType(Action<Vector2i> action)
        {
            onPressAction = action;
        }

        public void ResetOnPressAction()
        {
            onPressAction = null;
        }

        private void DefaultTouch(Vector2i tile)
        {
            foreach (GameArea area in gameAreas.Values)
            {
                SingleRectArea forSale = area.GetAreaToBuyAt(tile);
                if (forSale != null)
                {
                    OnAreaForSaleTapped(forSale);
                    return;
                }
            }
            HideTransformBorder();
        }

        /// <summary>
        /// A finger (or the mouse) put down on the map is a press; lifted soon after, without a
        /// pinch, it is a tap on the tile under it. Touches over the interface are not the map's.
        /// </summary>
        private void ReadTouches()
        {
            BaseCameraController camera = GetCamera();
            if (camera == null || camera.BlockUserInput)
            {
                pointerDown = false;
                return;
            }
            if (Input.GetMouseButtonDown(0) && !BaseCameraController.IsPointerOverInterface(true))
            {
                pointerDown = true;
                pointerDownTime = Time.time;
                pointerDownPosition = Input.mousePosition;
                if (onPressAction != null)
                {
                    onPressAction(TileUnder(camera, Input.mousePosition));
                }
            }
            else if (pointerDown && Input.GetMouseButtonUp(0))
            {
                pointerDown = false;
                bool moved = (Input.mousePosition - pointerDownPosition).magnitude > TAP_DISTANCE;
                if (Time.time - pointerDownTime <= TAP_TIME && !moved && Input.touchCount < 2 && !BaseCameraController.IsPointerOverInterface(true) && onTouchAction != null)
                {
                    onTouchAction(TileUnder(camera, Input.mousePosition));
                }
            }
        }

        private static Vector2i TileUnder(BaseCameraController camera, Vector3 screenPosition)
        {
            Vector3 ground = camera.RayCast(screenPosition);
            return new Vector2i(Mathf.FloorToInt(ground.x), Mathf.FloorToInt(ground.z));
        }

        #endregion

        #region Shop badge

        public void ShowMainButtonBadge()
        {
            SetMainButtonBadge(true);
        }

        public void HideMainButtonBadge()
        {
            SetMainButtonBadge(false);
        }

        private static void SetMainButtonBadge(bool active)
        {
            GameObject mainUI = UIManager.onGetPanelReference(UiPanel.MainUI);
            if (mainUI == null)
            {
                return;
            }
            HUDPanelUI hud = mainUI.GetComponent<HUDPanelUI>();
            if (hud != null && hud.GetShopButton() != null)
            {
                hud.GetShopButton().SetButtonBadgeActive(active);
            }
        }

        /// <summary>
        /// Marks as new the shop items unlocked since the start (above level 1, up to the player's
        /// level) whose badge the player has not seen, and shows the shop button badge while there
        /// are any.
        /// </summary>
        private void RefreshBadges()
        {
            int level = GameState.Get().actualLevel;
            foreach (Rotations item in shopItems)
            {
                if (item.infos.unlockLVL > 1 && item.infos.unlockLVL <= level && !GameState.Get().IsBadgeSeen(item.infos.Tag) && !BadgeObjectList.Contains(item))
                {
                    BadgeObjectList.Add(item);
                }
            }
            if (BadgeObjectList.Count > 0)
            {
                ShowMainButtonBadge();
            }
            else
            {
                HideMainButtonBadge();
            }
        }

        private void GameState_OnLevelUp()
        {
            if (!VisitingMode && Reconstructed)
            {
                RefreshBadges();
                // A chapter waiting for its level leaves its teaser on a refresh of the chapters.
                ReferenceHolder.Get().storyController.RefreshAllChapters();
            }
        }

        #endregion

        #region Save and load

        /// <summary>
        /// Shows a save on the map: the old map goes, the terrains and areas come from the save,
        /// the save is handed to the player's state, every saved object is rebuilt from its save
        /// string (with the time since the save), the save goes on to the other systems, and the
        /// map is announced as loaded.
        /// </summary>
        public void ReloadGame(Save save)
        {
            if (save == null)
            {
                Debug.LogError("ReloadGame: no save to load");
                return;
            }
            DestroyMap();
            if (!VisitingMode)
            {
                SaveLoadController.SaveState = save;
            }
            BuildCatalogue();
            SetUpAreas(save);
            AreasToBuyAvailable = save.AreasToBuyAvailable;

            float timePassed = save.saveDateTime > 0 ? (float)Math.Max(0d, ServerTime.getTime() - save.saveDateTime) : 0f;
            if (!VisitingMode)
            {
                GameState.Get().Load(save);
            }
            PlaceSavedObjects(save, timePassed);
            Reconstructed = true;
            HomeMapLoaded = !VisitingMode;
            HandSaveToSystems(save, timePassed);
        }

        /// <summary>
        /// Rebuilds the objects of every area list of the save. An entry whose tag the catalogue
        /// does not know goes to storage (RotatableObjectGenerator does that) and is not placed.
        /// </summary>
        private void PlaceSavedObjects(Save save, float timePassed)
        {
            PlaceSavedObjects(save.LobbyObjectsData, HospitalArea.Lobby, timePassed);
            PlaceSavedObjects(save.FieldObjectsData, HospitalArea.Field, timePassed);
            PlaceSavedObjects(save.RelaxSpaceObjectsData, HospitalArea.RelaxSpace, timePassed);
            PlaceSavedObjects(save.MudObjectsData, HospitalArea.Mud, timePassed);
            PlaceSavedObjects(save.SeaObjectsData, HospitalArea.Sea, timePassed);
            PlaceSavedObjects(save.OrchardObjectsData, HospitalArea.Orchard, timePassed);
            PlaceSavedObjects(save.UniversalObjectsData, null, timePassed);
        }

        private void PlaceSavedObjects(List<string> entries, HospitalArea? area, float timePassed)
        {
            if (entries == null)
            {
                return;
            }
            foreach (string entry in entries)
            {
                if (string.IsNullOrEmpty(entry))
                {
                    continue;
                }
                string tag = entry.Split('$')[0];
                bool known = GetPrefabInfo(tag) != null;
                RotatableObject rotatable;
                try
                {
                    rotatable = RotatableObjectGenerator.CreateRotatableObject(entry, timePassed);
                }
                catch (Exception ex)
                {
                    Debug.LogError("Saved object " + entry + " could not be rebuilt: " + ex);
                    continue;
                }
                if (known && rotatable != null)
                {
                    AddRotatableObject(rotatable);
                    savedAreaOf[rotatable] = area;
                }
            }
        }

        /// <summary>
        /// Hands the loaded save to the systems that keep their own part of it, and announces the
        /// load. While another player's spa is shown only what that view needs is handed on.
        /// </summary>
        private void HandSaveToSystems(Save save, float timePassed)
        {
            StorySynchronizer.Instance.LoadFromString(save.Story, VisitingMode);
            ClientWaveSynchronizer.Instance.LoadFromString(save.ClientWaves, VisitingMode);
            ReferenceHolder.Get().boatsController.Initailize();
            // A hut's client kept in the save came by the hut's boat, which waits docked until the client goes.
            foreach (HospitalRoom hut in FindObjectsOfType<HospitalRoom>())
            {
                if (hut.patientList.Count > 0 && hut.GetRoomBoatType() is BoatsController.BoatType boatType)
                {
                    ReferenceHolder.Get().boatsController.DockBoat(boatType);
                }
            }
            AdGuyOfferSynchronizer.Instance.LoadFromString(save.AdGuyOffer, (int)timePassed, VisitingMode);
            adGuy.Initialize();
            ReferenceHolder.Get().adGuyOfferController.Initialize(VisitingMode);
            ReferenceHolder.Get().nextWaveAdController.Initialize(VisitingMode);
            // The sign shows the name of the spa shown (an unnamed one the sign's own default).
            ReferenceHolder.Get().BeautySpaNameSign.SetNameOnSign(string.IsNullOrEmpty(save.HospitalName) ? "My Beauty Spa" : save.HospitalName);
            ReferenceHolder holderForHelp = ReferenceHolder.Get(true);
            if (holderForHelp != null && holderForHelp.floraHelpController != null)
            {
                // Reads the help requests of the spa shown: the player's own at home, the host's while visiting.
                holderForHelp.floraHelpController.Init();
            }
            if (!VisitingMode)
            {
                UnlockableStaticFeaturesSynchronizer.Instance.LoadFromString(save.UnlockableFeatures);
                InitializeLockedFeatures();
                ConciergeServiceSynchronizer.Instance.LoadFromString(save.ConciergeService);
                ReferenceHolder.Get().conciergeServiceController.Initialize(VisitingMode);
                if (TutorialController_MBF.Instance != null)
                {
                    TutorialController_MBF.Instance.Load(save);
                }
                if (CalendarController.Instance != null)
                {
                    CalendarController.Instance.Initialize(save);
                }
                if (TimeOffersController.Instance != null)
                {
                    TimeOffersController.Instance.LoadFromSave(save);
                }
                if (TimeOfferBadgeController.Instance != null)
                {
                    TimeOfferBadgeController.Instance.Initlialize(save);
                }
                RefreshBadges();
                if (UIManager.onGetPanelReference(UiPanel.MainUI) != null)
                {
                    // Sets the home bar up for the loaded player; it announces HomeInitilalized.
                    new HUDPanelInitialize().InitializeHome(!TutorialValues_MBF.IsTutorialEnabled() || GameState.Get().actualLevel > 1);
                }
                // The story content (cached, else the bundled copy) is read once the story
                // progress is in; content that cannot be read must not stop the game loading.
                try
                {
                    ReferenceHolder.Get().storyDatabaseProvider.SynchronizeStoryDatabase();
                }
                catch (Exception ex)
                {
                    Debug.LogError("Story content could not be read: " + ex);
                }
            }
            else if (save.ID == CognitoEntry.wiseID)
            {
                NotificationCenter.Instance.WiseHospitalLoaded.Invoke(new BaseNotificationEventArgs());
            }
        }

        /// <summary>
        /// The locked features of the scene (zones, huts, the bridge's fog) take the statuses just
        /// loaded: each shows its state, resumes an unlocking timer and waits for its level.
        /// </summary>
        private void InitializeLockedFeatures()
        {
            foreach (StaticInteractableObject feature in FindObjectsOfType<StaticInteractableObject>())
            {
                feature.Initialize();
            }
            ReferenceHolder holder = ReferenceHolder.Get(true);
            if (holder != null && holder.fogController != null)
            {
                holder.fogController.Initialize();
            }
        }

        /// <summary>
        /// Writes the map's part of the player's save: every object standing on the map into the
        /// list of its area (the one it was loaded from, else the terrain under it, else the
        /// universal list), the bought and the opening areas, and whether land can be bought.
        /// Nothing is written while another player's spa is shown.
        /// </summary>
        public void SaveGame(Save save)
        {
            if (save == null || VisitingMode || !Reconstructed)
            {
                return;
            }
            save.FieldObjectsData = new List<string>();
            save.LobbyObjectsData = new List<string>();
            save.RelaxSpaceObjectsData = new List<string>();
            save.MudObjectsData = new List<string>();
            save.SeaObjectsData = new List<string>();
            save.OrchardObjectsData = new List<string>();
            save.UniversalObjectsData = new List<string>();
            foreach (RotatableObject rotatable in GetAllRotatables())
            {
                if (rotatable == placedFromShop || string.IsNullOrEmpty(rotatable.Tag))
                {
                    continue;
                }
                GetSaveList(save, GetAreaOf(rotatable)).Add(rotatable.ToString());
            }

            GameArea field;
            if (gameAreas.TryGetValue(HospitalArea.Field, out field))
            {
                save.UnlockedFieldsAreas = field.boughtAreas != null ? new List<int>(field.boughtAreas) : new List<int>();
                save.UnlockingFieldsAreas = new List<string>();
                foreach (SingleRectArea forSale in field.AreasToBuy)
                {
                    if (forSale.IsUnlocking)
                    {
                        save.UnlockingFieldsAreas.Add(new UnlockingArea(forSale.GetID(), forSale.UnlockingEnd, forSale.GetUnlockingTime()).ToString());
                    }
                }
            }
            GameArea orchard;
            if (gameAreas.TryGetValue(HospitalArea.Orchard, out orchard))
            {
                save.UnlockedOrchardAreas = orchard.boughtAreas != null ? new List<int>(orchard.boughtAreas) : new List<int>();
            }
            save.AreasToBuyAvailable = AreasToBuyAvailable;
        }

        private HospitalArea? GetAreaOf(RotatableObject rotatable)
        {
            HospitalArea? area;
            if (savedAreaOf.TryGetValue(rotatable, out area))
            {
                return area;
            }
            foreach (KeyValuePair<HospitalArea, GameArea> pair in gameAreas)
            {
                if (pair.Value.ContainsTile(rotatable.position))
                {
                    return pair.Key;
                }
            }
            return null;
        }

        private static List<string> GetSaveList(Save save, HospitalArea? area)
        {
            if (!area.HasValue)
            {
                return save.UniversalObjectsData;
            }
            switch (area.Value)
            {
                case HospitalArea.Field:
                    return save.FieldObjectsData;
                case HospitalArea.Lobby:
                    return save.LobbyObjectsData;
                case HospitalArea.Mud:
                    return save.MudObjectsData;
                case HospitalArea.Sea:
                    return save.SeaObjectsData;
                case HospitalArea.Orchard:
                    return save.OrchardObjectsData;
                case HospitalArea.RelaxSpace:
                    return save.RelaxSpaceObjectsData;
                default:
                    return save.UniversalObjectsData;
            }
        }

        /// <summary>
        /// Clears the map: every object on it is destroyed, the terrains, areas and outlines go,
        /// the taps get their usual meaning back and the map counts as not loaded.
        /// </summary>
        public void DestroyMap()
        {
            HideTransformBorder();
            if (placedFromShop != null)
            {
                placedFromShop.IsoDestroy();
                placedFromShop = null;
            }
            foreach (RotatableObject rotatable in GetAllRotatables())
            {
                rotatable.IsoDestroy();
            }
            rotatables.Clear();
            savedAreaOf.Clear();
            rotatablesToUnlock.Clear();
            decoAmount.Clear();
            probeTables.Clear();
            BadgeObjectList.Clear();
            gameAreas.Clear();
            staticAreas.Clear();
            isInEditMode = false;
            ResetOntouchAction();
            ResetOnPressAction();
            Reconstructed = false;
            HomeMapLoaded = false;
        }

        #endregion

        private static EngineController GetEngine()
        {
            ReferenceHolder holder = ReferenceHolder.Get(true);
            if (holder == null || holder.engine == null)
            {
                throw new IsoException("The iso engine is not in the scene");
            }
            return holder.engine;
        }

        private static BaseCameraController GetCamera()
        {
            ReferenceHolder holder = ReferenceHolder.Get(true);
            if (holder == null || holder.engine == null)
            {
                return null;
            }
            return holder.engine.MainCamera;
        }
    }
}
