using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using BadgeSystem;
using Hospital.Story.Actions;
using IsoEngine;
using MireTra;
using MyBeautyFactory;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// Every object that stands on the map and can be turned: rooms, machines, decorations,
    /// obstacles. It knows its tag, tile, facing and life state (fresh while being placed, building
    /// while the build timer runs, waiting for the player's tap once built, then working; locked
    /// for objects that must be unlocked first). The object's model is spawned from the prefab of
    /// its facing and holds its tiles on the map; collectables (coins, experience, items) wait on
    /// top of the model until collected.
    /// Saved as "(x,y)/Rotation/state/buildTimer/collectables": the build timer is "null" or
    /// "secondsLeft:totalSeconds", the collectables are "Type!Amount!Item&" entries. Subclasses add
    /// their own data after the base string.
    /// </summary>
    public abstract class RotatableObject : MonoBehaviour
    {
        /// <summary>
        /// Life of a map object. The names are the state token of a save.
        /// </summary>
        public enum State
        {
            fresh = 0,
            building = 1,
            waitingForUser = 2,
            working = 3,
            locked = 4,
            download = 5
        }

        /// <summary>
        /// Part of the spa the object stands in, where it matters to the object.
        /// </summary>
        public enum Area
        {
            Default,
            Flora
        }

        /// <summary>
        /// Hover kinds as the hover notifications report them.
        /// </summary>
        public static class HoverType
        {
            public const SimpleUI.HoverType Building = SimpleUI.HoverType.Building;
            public const SimpleUI.HoverType Production = SimpleUI.HoverType.Production;
            public const SimpleUI.HoverType RemoveObstacle = SimpleUI.HoverType.RemoveObstacle;
            public const SimpleUI.HoverType None = SimpleUI.HoverType.None;
            public const SimpleUI.HoverType RotatableToUnlockHover = SimpleUI.HoverType.RotatableToUnlockHover;
            public const SimpleUI.HoverType ExpandBuildingHover = SimpleUI.HoverType.ExpandBuildingHover;
            public const SimpleUI.HoverType Enhanced = SimpleUI.HoverType.Enhanced;
            public const SimpleUI.HoverType FloraProductionHover = SimpleUI.HoverType.FloraProductionHover;
            public const SimpleUI.HoverType UnlockingFeature = SimpleUI.HoverType.UnlockingFeature;
        }

        /// <summary>
        /// The tiles held by the objects on the map, so an object can be found by a tile and a
        /// placement can be checked against the others.
        /// </summary>
        public class TileMap
        {
            private readonly List<RotatableObject> placed = new List<RotatableObject>();

            internal void Add(RotatableObject obj)
            {
                if (!placed.Contains(obj))
                {
                    placed.Add(obj);
                }
            }

            internal void Remove(RotatableObject obj)
            {
                placed.Remove(obj);
            }

            /// <summary>
            /// The model standing on the tile, or null when no object holds it.
            /// </summary>
            public GameObject GetObject(Vector2i tile)
            {
                RotatableObject owner = GetOwner(tile);
                if (owner == null)
                {
                    return null;
                }
                return owner.GetActualGameObject();
            }

            /// <summary>
            /// The object holding the tile, or null.
            /// </summary>
            public RotatableObject GetOwner(Vector2i tile)
            {
                placed.RemoveAll(x => x == null);
                foreach (RotatableObject obj in placed)
                {
                    if (obj.GetRect().Contains(tile))
                    {
                        return obj;
                    }
                }
                return null;
            }

            /// <summary>
            /// True when no object other than ignore holds any tile of rect.
            /// </summary>
            public bool IsFree(Rectangle rect, RotatableObject ignore)
            {
                placed.RemoveAll(x => x == null);
                foreach (RotatableObject obj in placed)
                {
                    if (obj != ignore && obj.GetRect().Contains(rect))
                    {
                        return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// The objects whose tiles meet rect, except ignore.
            /// </summary>
            public List<RotatableObject> GetColliding(Rectangle rect, RotatableObject ignore)
            {
                placed.RemoveAll(x => x == null);
                return placed.Where(obj => obj != ignore && obj.GetRect().Contains(rect)).ToList();
            }
        }

        private const string NO_TIMER = "null";
        private const char FIELD_SEPARATOR = '/';
        private const char COLLECTABLE_SEPARATOR = '&';
        private const char TIMER_SEPARATOR = ':';

        /// <summary>
        /// The tiles held by all objects on the map.
        /// </summary>
        public static TileMap map = new TileMap();

        public string Tag { get; private set; }
        public State state;
        public Vector2i position;
        public Rotation actualRotation = Rotation.North;
        public IsoObjectPrefabData actualData = new IsoObjectPrefabData();
        public Rotations info;
        public Area area = Area.Default;
        public IsoObject isoObj;

        /// <summary>
        /// Seconds left until the build ends.
        /// </summary>
        public float BuildStartTime;

        /// <summary>
        /// Length of the current build in seconds.
        /// </summary>
        public int BuildTime;

        /// <summary>
        /// Half of the footprint in tiles, the middle of the object seen from its corner.
        /// </summary>
        public Vector2 HalfSize;

        /// <summary>
        /// Shown where it does not fit, while being placed; holds no tiles.
        /// </summary>
        public bool IsDummy { get; private set; }

        public List<Collectable> collectables = new List<Collectable>();

        /// <summary>
        /// Id of the progress bar the hover shows for this object.
        /// </summary>
        public int progressBarID = -1;

        protected bool isForceClick;

        /// <summary>
        /// An anchored object is fixed on the map; an unanchored one is being moved.
        /// </summary>
        protected bool Anchored = true;

        /// <summary>
        /// A fresh object that is given up is destroyed rather than put back.
        /// </summary>
        protected bool shouldDisappear = true;

        /// <summary>
        /// Whether a fresh object that is given up is destroyed.
        /// </summary>
        internal bool ShouldDisappear
        {
            get { return shouldDisappear; }
        }

        private const float EDIT_HOLD_TIME = 0.6f;

        private bool isTemporary;
        private bool isPressed;
        private float pressStartTime;
        private bool isBuiltRegistered;
        private GameObject model;
        private Borders border;
        private BadgeController badgeController;

        /// <summary>
        /// True while another player's spa is shown.
        /// </summary>
        protected bool visitingMode
        {
            get { return HospitalAreasMapController.Map != null && HospitalAreasMapController.Map.VisitingMode; }
        }

        #region Initialization

        /// <summary>
        /// Sets up a new object. A fresh object is shown as being placed and holds no tiles; any
        /// other state places it on the map at once.
        /// </summary>
        public virtual void Initialize(Rotations info, Vector2i position, Rotation rotation = Rotation.North, State _state = State.fresh, bool shouldDisappear = true, bool addWithoutValidation = false)
        {
            SetInfo(info);
            this.position = position;
            this.actualRotation = rotation;
            this.state = _state;
            this.shouldDisappear = shouldDisappear;
            transform.position = new Vector3(position.x, 0, position.y);
            RegisterBuilt();

            if (state == State.fresh)
            {
                Anchored = false;
                AddToMapTemporary();
                if (!(this is RotatableWithoutAddToMap))
                {
                    // A new object from the shop: the player places it now.
                    RotatableSimpleController.StartPlacing(this, true);
                }
            }
            else
            {
                if (state == State.building && BuildStartTime <= 0)
                {
                    BuildTime = GetBuildTimeSeconds();
                    BuildStartTime = BuildTime;
                }
                AddToMap(addWithoutValidation);
                Anchored = true;
                InstantiateBadgeSystem();
            }
        }

        /// <summary>
        /// Rebuilds an object from its save ("(x,y)/Rotation/state/timer/collectables" and the
        /// subclass data): the base fields first, then the object goes on the map, then the rest
        /// of the save is read and the time spent away is applied.
        /// </summary>
        public virtual void InitializeFromSave(string save, Rotations info, float timePassed)
        {
            SetInfo(info);
            string[] fields = GetBaseFields(save);

            position = fields.Length > 0 ? ParsePosition(fields[0]) : Vector2i.zero;
            actualRotation = Rotation.North;
            if (fields.Length > 1)
            {
                Rotation parsedRotation;
                if (Enum.TryParse(fields[1], out parsedRotation))
                {
                    actualRotation = parsedRotation;
                }
            }
            state = State.working;
            if (fields.Length > 2)
            {
                State parsedState;
                if (Enum.TryParse(fields[2], out parsedState))
                {
                    state = parsedState;
                }
            }
            if (state == State.fresh)
            {
                // An object saved while being placed had been paid for; it stands where it was.
                state = State.working;
            }
            BuildTime = GetBuildTimeSeconds();
            BuildStartTime = 0;
            if (fields.Length > 3 && fields[3] != NO_TIMER)
            {
                string[] timer = fields[3].Split(TIMER_SEPARATOR);
                float left;
                if (float.TryParse(timer[0], NumberStyles.Float, CultureInfo.InvariantCulture, out left))
                {
                    BuildStartTime = left;
                }
                int total;
                if (timer.Length > 1 && int.TryParse(timer[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out total))
                {
                    BuildTime = total;
                }
            }

            transform.position = new Vector3(position.x, 0, position.y);
            RegisterBuilt();
            Anchored = true;
            AddToMap(true);
            LoadFromString(save, timePassed);
            InstantiateBadgeSystem();
        }

        /// <summary>
        /// Reads the collectables of the save and applies the time spent away.
        /// </summary>
        protected virtual void LoadFromString(string save, float timePassed, int actionsDone = 0)
        {
            string[] fields = GetBaseFields(save);
            if (fields.Length > 4 && !string.IsNullOrEmpty(fields[4]))
            {
                ClearCollectables();
                foreach (string entry in fields[4].Split(COLLECTABLE_SEPARATOR))
                {
                    CollectableData data = CollectableData.Parse(entry);
                    if (data != null)
                    {
                        AddCollectable(data, false);
                    }
                }
            }
            EmulateTime(timePassed);
        }

        /// <summary>
        /// "(x,y)/Rotation/state/timer/collectables".
        /// </summary>
        protected virtual string SaveToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(string.Format(CultureInfo.InvariantCulture, "({0},{1})", position.x, position.y));
            builder.Append(FIELD_SEPARATOR);
            builder.Append(Checkers.CheckedEnumValue(actualRotation));
            builder.Append(FIELD_SEPARATOR);
            builder.Append(Checkers.CheckedEnumValue(state == State.fresh ? State.working : state));
            builder.Append(FIELD_SEPARATOR);
            if (state == State.building)
            {
                builder.Append(Mathf.Max(0f, BuildStartTime).ToString("0.##", CultureInfo.InvariantCulture));
                builder.Append(TIMER_SEPARATOR);
                builder.Append(BuildTime.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                builder.Append(NO_TIMER);
            }
            builder.Append(FIELD_SEPARATOR);
            if (collectables != null)
            {
                foreach (Collectable collectable in collectables)
                {
                    string saved = collectable != null ? collectable.SaveToString() : string.Empty;
                    if (!string.IsNullOrEmpty(saved))
                    {
                        builder.Append(saved);
                        builder.Append(COLLECTABLE_SEPARATOR);
                    }
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// The whole save record of the object, "Tag$data", as the map stores it and
        /// RotatableObjectGenerator reads it back.
        /// </summary>
        public override string ToString()
        {
            return Tag + "$" + SaveToString();
        }

        public void SetTag(string tag)
        {
            Tag = tag;
        }

        private void SetInfo(Rotations info)
        {
            this.info = info;
            if (info != null && info.infos != null)
            {
                Tag = info.infos.Tag;
                area = info.infos is FloraProductionMachineInfo ? Area.Flora : Area.Default;
            }
        }

        /// <summary>
        /// The '/' fields of the base part of a save: the part before the first ';' (subclass
        /// data) and before the first '@' (unlock state).
        /// </summary>
        private static string[] GetBaseFields(string save)
        {
            if (string.IsNullOrEmpty(save))
            {
                return new string[0];
            }
            string basePart = save.Split(';')[0].Split('@')[0];
            return basePart.Split(FIELD_SEPARATOR);
        }

        private static Vector2i ParsePosition(string text)
        {
            try
            {
                return Vector2i.Parse(text);
            }
            catch (FormatException)
            {
                Debug.LogError("Wrong position in save: " + text);
                return Vector2i.zero;
            }
        }

        #endregion

        #region Map

        /// <summary>
        /// Puts the object's model on its tile for its facing and state and lets it hold its
        /// tiles.
        /// </summary>
        protected virtual void AddToMap(bool addWithoutValidation = false)
        {
            if (!addWithoutValidation && !CanBePlacedAt(position, actualRotation))
            {
                Debug.LogWarning(Tag + " is placed over another object at " + position);
            }
            SpawnModel(false);
            isTemporary = false;
            IsDummy = false;
            map.Add(this);
        }

        /// <summary>
        /// Shows the object's model without holding tiles, as while it is moved around.
        /// </summary>
        protected void AddToMapTemporary()
        {
            SpawnModel(true);
            isTemporary = true;
            map.Remove(this);
        }

        /// <summary>
        /// Takes the model off the map and frees its tiles.
        /// </summary>
        protected virtual void RemoveFromMap()
        {
            map.Remove(this);
            DestroyModel();
        }

        public virtual bool isTemporaryObject()
        {
            return isTemporary;
        }

        /// <summary>
        /// Moves the object; it holds its new tiles when they are free, otherwise it is shown as a
        /// dummy there.
        /// </summary>
        public virtual void MoveTo(int x, int y)
        {
            MoveTo(x, y, actualRotation);
        }

        /// <summary>
        /// Moves the object and turns it to the given facing.
        /// </summary>
        public virtual void MoveTo(int x, int y, Rotation beforeRotation)
        {
            RemoveFromMap();
            position = new Vector2i(x, y);
            actualRotation = beforeRotation;
            transform.position = new Vector3(x, 0, y);
            if (state != State.fresh && CanBePlacedAt(position, actualRotation))
            {
                AddToMap(true);
            }
            else
            {
                AddToMapTemporary();
                IsDummy = !CanBePlacedAt(position, actualRotation);
            }
            RefreshBorder();
        }

        /// <summary>
        /// Puts the object down for good where its placing ended: it holds its tiles there and is
        /// anchored. A new object stops being fresh (its building starts next).
        /// </summary>
        internal void PlaceOnMap(Vector2i at, Rotation rotation)
        {
            RemoveFromMap();
            position = at;
            actualRotation = rotation;
            transform.position = new Vector3(at.x, 0, at.y);
            if (state == State.fresh)
            {
                state = State.working;
            }
            AddToMap(true);
            SetAnchored(true);
        }

        /// <summary>
        /// Moves the shown model without holding tiles.
        /// </summary>
        protected void MoveToTemporaryObject(int x, int y)
        {
            position = new Vector2i(x, y);
            transform.position = new Vector3(x, 0, y);
            AddToMapTemporary();
            RefreshBorder();
        }

        /// <summary>
        /// Turns the object a quarter to the right when its turned footprint fits where it
        /// stands; otherwise it keeps its facing.
        /// </summary>
        public void RotateRight()
        {
            Rotation next = NextRotation(actualRotation);
            if (!CanBePlacedAt(position, next))
            {
                return;
            }
            bool wasTemporary = isTemporary;
            RemoveFromMap();
            actualRotation = next;
            if (wasTemporary || state == State.fresh)
            {
                AddToMapTemporary();
            }
            else
            {
                AddToMap(true);
            }
            RefreshBorder();
        }

        /// <summary>
        /// Turns the object a quarter to the right whether or not it fits.
        /// </summary>
        public void ForceRotation()
        {
            actualRotation = NextRotation(actualRotation);
            if (model != null)
            {
                bool wasTemporary = isTemporary;
                RemoveFromMap();
                if (wasTemporary)
                {
                    AddToMapTemporary();
                }
                else
                {
                    AddToMap(true);
                }
            }
        }

        /// <summary>
        /// Shows the object as a dummy where it stands: visible, holding no tiles.
        /// </summary>
        public void MakeDummy()
        {
            RemoveFromMap();
            AddToMapTemporary();
            IsDummy = true;
            RefreshBorder();
        }

        /// <summary>
        /// True when the footprint for the facing is free of other objects.
        /// </summary>
        public bool CanBePlacedAt(Vector2i at, Rotation rotation)
        {
            return map.IsFree(GetRect(at, rotation), this);
        }

        /// <summary>
        /// The tiles the object covers where it stands.
        /// </summary>
        public Rectangle GetRect()
        {
            return new Rectangle(position.x, position.y, Mathf.Max(1, actualData != null ? actualData.tilesX : 1), Mathf.Max(1, actualData != null ? actualData.tilesY : 1));
        }

        private Rectangle GetRect(Vector2i at, Rotation rotation)
        {
            IsoObjectPrefabData data = GetPrefabData(rotation);
            return new Rectangle(at.x, at.y, Mathf.Max(1, data.tilesX), Mathf.Max(1, data.tilesY));
        }

        private IsoObjectPrefabData GetPrefabData(Rotation rotation)
        {
            GameObject prefab = GetPrefab(rotation);
            if (prefab != null)
            {
                IsoObjectPrefabController controller = prefab.GetComponent<IsoObjectPrefabController>();
                if (controller != null && controller.prefabData != null)
                {
                    return controller.prefabData;
                }
            }
            return actualData ?? new IsoObjectPrefabData();
        }

        private GameObject GetPrefab(Rotation rotation)
        {
            if (info == null || info.infos == null)
            {
                return null;
            }
            return info.infos.GetPrefab(rotation);
        }

        private static Rotation NextRotation(Rotation rotation)
        {
            return (Rotation)(((int)rotation + 1) % 4);
        }

        private void SpawnModel(bool temporary)
        {
            Vector3 worldPosition = new Vector3(position.x, 0, position.y);
            if (model == null)
            {
                GameObject prefab = GetPrefab(actualRotation);
                Transform parent = null;
                ReferenceHolder holder = ReferenceHolder.Get(true);
                if (holder != null)
                {
                    parent = holder.MapElements;
                }
                model = prefab != null ? Instantiate(prefab, worldPosition, Quaternion.identity, parent) : new GameObject(Tag);
                if (prefab == null && parent != null)
                {
                    model.transform.SetParent(parent);
                }
                IsoObjectPrefabController controller = model.GetComponent<IsoObjectPrefabController>();
                actualData = controller != null && controller.prefabData != null ? controller.prefabData : new IsoObjectPrefabData();
            }
            model.transform.position = worldPosition;
            transform.position = worldPosition;
            HalfSize = new Vector2(actualData.tilesX / 2f, actualData.tilesY / 2f);

            int objectId = -1;
            GameObject registeredPrefab = GetPrefab(actualRotation);
            ReferenceHolder references = ReferenceHolder.Get(true);
            if (registeredPrefab != null && references != null && references.engine != null)
            {
                objectId = references.engine.RegisterObject(registeredPrefab);
            }
            isoObj = new IsoObject(objectId, model, GetRect(), this, temporary);
            PlaceCollectables();
            if (border != null)
            {
                border.SetBorderSize(Mathf.Max(1, actualData.tilesX), Mathf.Max(1, actualData.tilesY));
            }
        }

        private void DestroyModel()
        {
            if (collectables != null)
            {
                foreach (Collectable collectable in collectables)
                {
                    if (collectable != null && collectable.prefab != null)
                    {
                        collectable.prefab.transform.SetParent(transform);
                    }
                }
            }
            if (model != null)
            {
                Destroy(model);
            }
            model = null;
            isoObj = null;
            badgeController = null;
        }

        /// <summary>
        /// The model standing on the map (the object itself when it has none).
        /// </summary>
        public GameObject GetActualGameObject()
        {
            return model != null ? model : gameObject;
        }

        /// <summary>
        /// Removes the object from the map and the game for good.
        /// </summary>
        public virtual void IsoDestroy()
        {
            CancelInvoke();
            StopAllCoroutines();
            RemoveFromMap();
            UnregisterBuilt();
            ClearCollectables();
            if (border != null)
            {
                Destroy(border.gameObject);
                border = null;
            }
            Destroy(gameObject);
        }

        /// <summary>
        /// Puts the object into storage: the stored count of its tag goes up and it leaves the
        /// map. An object that could not be loaded (isFromLoad) was never counted as built.
        /// </summary>
        public void ToStored(bool isFromLoad)
        {
            ShopRoomInfo shopInfo = GetRoomInfo();
            if (shopInfo != null)
            {
                GameState.Get().AddToObjectStored(shopInfo, 1);
            }
            else if (!string.IsNullOrEmpty(Tag))
            {
                // An object whose item is not known any more is stored under its saved tag.
                int stored;
                GameState.StoredObjects.TryGetValue(Tag, out stored);
                GameState.StoredObjects[Tag] = stored + 1;
            }
            if (isFromLoad)
            {
                isBuiltRegistered = false;
            }
            IsoDestroy();
        }

        private void RegisterBuilt()
        {
            if (isBuiltRegistered || string.IsNullOrEmpty(Tag))
            {
                return;
            }
            isBuiltRegistered = true;
            int amount;
            GameState.BuildedObjects.TryGetValue(Tag, out amount);
            GameState.BuildedObjects[Tag] = amount + 1;
        }

        private void UnregisterBuilt()
        {
            if (!isBuiltRegistered)
            {
                return;
            }
            isBuiltRegistered = false;
            int amount;
            if (GameState.BuildedObjects.TryGetValue(Tag, out amount))
            {
                GameState.BuildedObjects[Tag] = Mathf.Max(0, amount - 1);
            }
        }

        private void OnDestroy()
        {
            UnregisterBuilt();
            map.Remove(this);
        }

        #endregion

        #region Anchoring and edit mode

        public virtual void SetAnchored(bool value)
        {
            Anchored = value;
            if (value)
            {
                SetBorderActive(false);
            }
            else
            {
                RefreshBorder();
            }
        }

        public bool IsAnchored()
        {
            return Anchored;
        }

        /// <summary>
        /// Whether the player may move this object: from the edit mode level on, and not while
        /// visiting.
        /// </summary>
        public virtual bool IsEditModeEnabled()
        {
            return !visitingMode && state != State.locked && GameState.Get().actualLevel >= TutorialValues_MBF.EDIT_MODE_LEVEL_UNLOCK;
        }

        #endregion

        #region Borders

        /// <summary>
        /// The outline of the object's tiles, made on first use; null when the game has no border
        /// prefab.
        /// </summary>
        public Borders GetBorder()
        {
            if (border == null)
            {
                ResourcesHolder resources = ResourcesHolder.Get();
                if (resources == null || resources.bordersPrefab == null)
                {
                    return null;
                }
                GameObject borderObject = Instantiate(resources.bordersPrefab, transform);
                borderObject.transform.localPosition = new Vector3(0, 0.05f, 0);
                border = borderObject.GetComponent<Borders>();
                if (border == null)
                {
                    Destroy(borderObject);
                    return null;
                }
                border.SetBorderSize(Mathf.Max(1, actualData.tilesX), Mathf.Max(1, actualData.tilesY));
                borderObject.SetActive(false);
            }
            return border;
        }

        /// <summary>
        /// Shows or hides the outline; a shown one takes the collision colour when blocked, else
        /// the given colour (see Borders.SetBorderColor).
        /// </summary>
        public void SetBorderActive(bool active, bool isBlocked = false, int borderColor = 1)
        {
            Borders objectBorder = active ? GetBorder() : border;
            if (objectBorder == null)
            {
                return;
            }
            objectBorder.gameObject.SetActive(active);
            if (active)
            {
                objectBorder.SetBorderColor(isBlocked ? 2 : borderColor, actualRotation);
            }
        }

        /// <summary>
        /// Colours the outline of the object being placed by whether it fits: the buildable
        /// colour where it does, the collision colour where it does not. Any other object hides
        /// its outline.
        /// </summary>
        public void SetBorderColor(RotatableObject current)
        {
            if (current == this && (!Anchored || state == State.fresh))
            {
                SetBorderActive(true, !CanBePlacedAt(position, actualRotation));
            }
            else
            {
                SetBorderActive(false);
            }
        }

        private void RefreshBorder()
        {
            if (!Anchored || state == State.fresh)
            {
                SetBorderColor(this);
            }
        }

        #endregion

        #region Building

        /// <summary>
        /// Starts the build with the object's own build time; without one it is ready at once.
        /// </summary>
        public virtual void StartBuilding()
        {
            int time = GetBuildTimeSeconds();
            if (TutorialValues_MBF.IsBuidlingAndSpeedUpForFree(Tag))
            {
                time = 0;
            }
            EnforceStartBuildingWithTime(time);
        }

        /// <summary>
        /// Starts the build with the given length in seconds.
        /// </summary>
        protected void EnforceStartBuildingWithTime(int time)
        {
            BuildTime = Mathf.Max(0, time);
            BuildStartTime = BuildTime;
            state = State.building;
            if (isoObj == null)
            {
                AddToMap(true);
            }
            NotificationCenter.Instance.StartBuilding.Invoke(new FinishedBuildingEventArgs(this));
            SendNotificationToStoryBackend(StoryAction.StoryActionType.BUILD);
            if (BuildTime <= 0)
            {
                FinishBuilding();
            }
        }

        /// <summary>
        /// Build length in seconds for this object type.
        /// </summary>
        protected virtual int GetBuildTimeSeconds()
        {
            ShopRoomInfo shopInfo = GetRoomInfo();
            return shopInfo != null ? Mathf.Max(0, shopInfo.buildTime) : 0;
        }

        /// <summary>
        /// Diamonds needed to end the build now.
        /// </summary>
        public virtual int GetSpeedUpCost()
        {
            if (TutorialValues_MBF.IsBuidlingAndSpeedUpForFree(Tag))
            {
                return 0;
            }
            return DiamondCostCalculator.GetCostForBuilding(BuildStartTime, BuildTime, Tag);
        }

        /// <summary>
        /// Ends the build now for diamonds; without enough diamonds the diamond shop opens.
        /// </summary>
        public bool SpeedUpBuilding()
        {
            if (state != State.building)
            {
                return false;
            }
            int cost = GetSpeedUpCost();
            if (GameState.Get().DiamondAmount < cost)
            {
                AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds;
                UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>().Open(IAPShopSection.sectionDiamonds, null, true);
                UIManager.onShowPanel(UiPanel.IAPShopPopup);
                return false;
            }
            if (cost > 0)
            {
                GameState.Get().RemoveDiamonds(cost, EconomySource.SpeedUpBuilding, true);
                NotificationCenter.Instance.BoughtWithDiamonds.Invoke(new BoughtWithDiamondsEventArgs(null));
            }
            BuildStartTime = 0;
            FinishBuilding();
            return true;
        }

        /// <summary>
        /// The build is over: the object waits for the player to unwrap it.
        /// </summary>
        private void FinishBuilding()
        {
            BuildStartTime = 0;
            state = State.waitingForUser;
            NotificationCenter.Instance.FinishedBuilding.Invoke(new FinishedBuildingEventArgs(this));
            NotificationCenter.Instance.ReadyToUnwrap.Invoke(new FinishedBuildingEventArgs(this));
        }

        /// <summary>
        /// Runs the build timer on the frame loop.
        /// </summary>
        private void Update()
        {
            IsoUpdate();
        }

        public virtual void IsoUpdate()
        {
            if (state == State.building)
            {
                BuildStartTime -= Time.deltaTime;
                if (BuildStartTime <= 0)
                {
                    FinishBuilding();
                }
            }
        }

        /// <summary>
        /// Applies time spent away: a build that has run out waits for the player.
        /// </summary>
        public virtual void EmulateTime(float time)
        {
            if (state == State.building && time > 0)
            {
                BuildStartTime = Mathf.Max(0f, BuildStartTime - time);
                if (BuildStartTime <= 0)
                {
                    FinishBuilding();
                }
            }
        }

        /// <summary>
        /// A message from the map: id 1 carries seconds spent away (handled by the objects that
        /// keep their own timers).
        /// </summary>
        public virtual void Notify(int id, object parameters = null)
        {
        }

        #endregion

        #region Clicks

        /// <summary>
        /// A tap on the object: building, waiting, working and locked objects each answer in
        /// their own way, where the tutorial lets the tap, the unwrap or the working object's tap through.
        /// </summary>
        public void OnClick()
        {
            if (HospitalAreasMapController.isInEditMode && !Anchored || !TutorialConditions_MBF.IsFulfilled(new RotatableClickEnabledTutorialCondition(this)))
            {
                return;
            }
            SoundsController.Instance.PlaySoundOnSelected(this);
            NotificationCenter.Instance.OnClickRotatableObject.Invoke(new DummyRemovedEventArgs(this));
            NotificationCenter.Instance.ObjectSelected.Invoke(new ObjectEventArgs(this, null));
            switch (state)
            {
                case State.building:
                    ClickBuilding();
                    break;
                case State.waitingForUser:
                    if (!visitingMode && TutorialConditions_MBF.IsFulfilled(new UnwrapRotatableObjecTutorialCondition(this)))
                    {
                        NotificationCenter.Instance.StartUnwraping.Invoke(new DummyRemovedEventArgs(this));
                        OnClickWaitForUser();
                    }
                    break;
                case State.working:
                    if (!TutorialConditions_MBF.IsFulfilled(new ClickWorkingRotatableObjectTutorialCondition(this)))
                    {
                        break;
                    }
                    NotificationCenter.Instance.OnClickWorking.Invoke(new DummyRemovedEventArgs(this));
                    OnClickWorking();
                    break;
                case State.locked:
                    NotificationCenter.Instance.OnClickLocked.Invoke(new DummyRemovedEventArgs(this));
                    OnClickLocked();
                    break;
            }
        }

        /// <summary>
        /// A tap made for the player (by a tutorial): the hover opens rather than toggles, and the
        /// camera goes to the object when asked.
        /// </summary>
        public void ForceClick(bool moveCamera, bool forceOpen)
        {
            if (moveCamera)
            {
                MoveCameraToObject();
            }
            isForceClick = forceOpen;
            try
            {
                OnClick();
            }
            finally
            {
                isForceClick = false;
            }
        }

        /// <summary>
        /// A tap while the object builds: a tap once the timer ran out unwraps it, otherwise the
        /// building hover shows the time left.
        /// </summary>
        public void ClickBuilding()
        {
            if (state != State.building)
            {
                return;
            }
            if (BuildStartTime <= 0)
            {
                FinishBuilding();
                return;
            }
            SimpleUI.BuildingHover.Open(this);
        }

        /// <summary>
        /// The unwrap tap: the object is put back on the map working, and the experience of
        /// building it is due.
        /// </summary>
        protected virtual void OnClickWaitForUser()
        {
            RemoveFromMap();
            state = State.working;
            AddToMap(true);
            ReferenceHolder holder = ReferenceHolder.Get(true);
            if (holder != null && ResourcesHolder.Get() != null && ResourcesHolder.Get().ParticleUnpack != null)
            {
                GameObject particles = Instantiate(ResourcesHolder.Get().ParticleUnpack, GetActualGameObject().transform.position, Quaternion.identity);
                particles.SetActive(true);
                Destroy(particles, 3f);
            }
            NotificationCenter.Instance.DummyRemoved.Invoke(new DummyRemovedEventArgs(this));
            InstantiateBadgeSystem();
        }

        /// <summary>
        /// Grants the experience the shop info gives for building the object.
        /// </summary>
        protected void GrantBuildExperience()
        {
            ShopRoomInfo shopInfo = GetRoomInfo();
            int expReward = shopInfo != null ? shopInfo.buildXPReward : 0;
            if (expReward <= 0)
            {
                return;
            }
            GameState.Get().AddResource(ResourceType.Exp, expReward, EconomySource.BuildingBuilt, false);
            ReferenceHolder.Get().giftSystem.CreateGiftParticle(SimpleUI.GiftType.Exp, GetHoverPosition(), expReward, 0f, 1.75f, Vector3.one, new Vector3(1f, 1f, 1f), null, null, () =>
            {
                GameState.Get().UpdateCounter(ResourceType.Exp, expReward);
            });
        }

        protected virtual void OnClickWorking()
        {
        }

        protected virtual void OnClickLocked()
        {
            SoundsController.Instance.PlayAddResourceInProdiction();
        }

        /// <summary>
        /// Unity's press on the object's collider: held long enough it starts moving the object.
        /// </summary>
        public void OnMouseDown()
        {
            if (BaseCameraController.IsPointerOverInterface(true))
            {
                return;
            }
            isPressed = true;
            pressStartTime = Time.time;
        }

        public void OnMouseDrag()
        {
            if (isPressed && Anchored && Time.time - pressStartTime >= EDIT_HOLD_TIME && RotatableSimpleController.Active == null && IsEditModeEnabled())
            {
                isPressed = false;
                RotatableSimpleController.StartPlacing(this, false);
            }
        }

        /// <summary>
        /// Unity's click on the object's collider.
        /// </summary>
        public void OnMouseUpAsButton()
        {
            if (isPressed && !BaseCameraController.IsPointerOverInterface(true))
            {
                OnClick();
            }
            isPressed = false;
        }

        /// <summary>
        /// The hover frame the object has open, or null.
        /// </summary>
        public virtual RectTransform GetHoverFrame()
        {
            return null;
        }

        /// <summary>
        /// World point above the middle of the object.
        /// </summary>
        public Vector3 GetHoverPosition()
        {
            return new Vector3(position.x + HalfSize.x, 0, position.y + HalfSize.y);
        }

        protected void MoveCameraToObject()
        {
            ReferenceHolder holder = ReferenceHolder.Get(true);
            if (holder == null || holder.engine == null || holder.engine.MainCamera == null)
            {
                return;
            }
            Vector2 offset = GetRoomInfo() != null ? GetRoomInfo().CameraOffset : Vector2.zero;
            holder.engine.MainCamera.SmoothMoveToPoint(new Vector3(position.x + actualData.tilesX / 2 + offset.x, 0, position.y + actualData.tilesY / 2 + offset.y), 0.75f, true, false, 7f);
        }

        #endregion

        #region Collectables

        /// <summary>
        /// Puts a reward on top of the object for the player to collect.
        /// </summary>
        public void AddCollectable(CollectableData data, bool notify = true)
        {
            Collectable collectable = Collectable.Init(data);
            if (collectable == null)
            {
                return;
            }
            if (collectables == null)
            {
                collectables = new List<Collectable>();
            }
            collectables.Add(collectable);
            PlaceCollectables();
            if (notify)
            {
                NotificationCenter.Instance.CollectableSpawned.Invoke(new CollectableSpawnedEventArgs(collectable, this));
            }
        }

        /// <summary>
        /// Collects the first waiting reward; returns whether one was collected.
        /// </summary>
        public bool CollectCollectable(bool canOverFlow)
        {
            if (collectables == null || collectables.Count == 0)
            {
                return false;
            }
            Collectable collectable = collectables[0];
            bool collected = TryCollect(collectable, canOverFlow);
            if (collected)
            {
                PlaceCollectables();
            }
            return collected;
        }

        /// <summary>
        /// Collects every waiting reward of the type.
        /// </summary>
        public void CollectAllCollectableOfType(CollectableData.CollectableType type, bool canOverFlow)
        {
            if (collectables == null)
            {
                return;
            }
            foreach (Collectable collectable in collectables.Where(x => x != null && x.data != null && x.data.collectableType == type).ToList())
            {
                TryCollect(collectable, canOverFlow);
            }
            PlaceCollectables();
        }

        public bool HasCollectableOfType(CollectableData.CollectableType type)
        {
            return collectables != null && collectables.Any(x => x != null && x.data != null && x.data.collectableType == type);
        }

        /// <summary>
        /// Shows or hides the waiting rewards of the type.
        /// </summary>
        public void SetCollectableVisibility(CollectableData.CollectableType type, bool visible)
        {
            if (collectables == null)
            {
                return;
            }
            foreach (Collectable collectable in collectables)
            {
                if (collectable != null && collectable.data != null && collectable.data.collectableType == type && collectable.prefab != null)
                {
                    collectable.prefab.gameObject.SetActive(visible);
                }
            }
        }

        private bool TryCollect(Collectable collectable, bool canOverFlow)
        {
            if (collectable == null)
            {
                collectables.Remove(collectable);
                return false;
            }
            bool collected = false;
            CollectableCollector.Collect(collectable, type => { collected = true; }, () => OnStorageFull(collectable), canOverFlow);
            if (collected)
            {
                collectables.Remove(collectable);
                if (collectable.prefab != null)
                {
                    Destroy(collectable.prefab.gameObject);
                }
                OnCollectableCollected(collectable);
            }
            // The collector reports a collected medicine itself; other rewards are reported here,
            // with the object they were collected from.
            if (collected && collectable.data.collectableType != CollectableData.CollectableType.MedicineItem)
            {
                NotificationCenter.Instance.CollectableCollected.Invoke(new CollectableCollectedEventArgs(this));
            }
            return collected;
        }

        /// <summary>
        /// The storage had no room for a collected item: the storage-full popup opens on the
        /// storage the item belongs to.
        /// </summary>
        protected virtual void OnStorageFull(Collectable collectable)
        {
            bool isTank = collectable.data.Medicine != null && collectable.data.Medicine.IsMedicineForTankElixir();
            GameObject panel = UIManager.onGetPanelReference(UiPanel.StorageFullPopup);
            StorageFullInitializer initializer = panel != null ? panel.GetComponent<StorageFullInitializer>() : null;
            if (initializer != null)
            {
                initializer.originCategory = MissingResoucesCategory.Collecting.ToString();
                initializer.Open(isTank);
            }
        }

        /// <summary>
        /// Called after a reward was taken from the object.
        /// </summary>
        protected virtual void OnCollectableCollected(Collectable collectable)
        {
        }

        private void PlaceCollectables()
        {
            if (collectables == null)
            {
                return;
            }
            collectables.RemoveAll(x => x == null);
            Transform anchor = GetActualGameObject().transform;
            for (int i = 0; i < collectables.Count; i++)
            {
                collectables[i].UpdatePosition(anchor, Vector3.one);
                if (collectables[i].prefab != null)
                {
                    collectables[i].prefab.transform.localPosition = new Vector3(HalfSize.x, 1.5f + 0.6f * i, HalfSize.y);
                }
            }
        }

        private void ClearCollectables()
        {
            if (collectables == null)
            {
                return;
            }
            foreach (Collectable collectable in collectables)
            {
                if (collectable != null && collectable.prefab != null)
                {
                    Destroy(collectable.prefab.gameObject);
                }
            }
            collectables.Clear();
        }

        #endregion

        #region Infos and queries

        public State GetState()
        {
            return state;
        }

        public Rotations GetRotations()
        {
            return info;
        }

        public BaseRoomInfo GetBaseRoomInfo()
        {
            return info != null ? info.infos : null;
        }

        public ShopRoomInfo GetRoomInfo()
        {
            return info != null ? info.infos : null;
        }

        /// <summary>
        /// The type of the object's info asset.
        /// </summary>
        public Type GetTypeOfInfos()
        {
            return info != null && info.infos != null ? info.infos.GetType() : null;
        }

        #endregion

        #region Badges and story

        /// <summary>
        /// Hooks the badge shown over the object's model to the object.
        /// </summary>
        public virtual void InstantiateBadgeSystem()
        {
            BadgeParent parent = GetBadgeParent();
            if (parent == BadgeParent.Default || model == null)
            {
                return;
            }
            badgeController = model.GetComponentInChildren<BadgeController>(true);
            if (badgeController != null)
            {
                badgeController.Initialize(this, parent);
            }
        }

        public BadgeController GetBadgeController()
        {
            return badgeController;
        }

        /// <summary>
        /// Which badge the object shows; none by default.
        /// </summary>
        protected virtual BadgeParent GetBadgeParent()
        {
            return BadgeParent.Default;
        }

        /// <summary>
        /// Tells the story quests that the object was built or moved.
        /// </summary>
        public void SendNotificationToStoryBackend(StoryAction.StoryActionType actionType)
        {
            StoryNotificationCenter.Instance.buildActionEvent.Invoke(new ActionEventTagArgs(actionType, GetStoryActionSubject(), 1, Tag));
        }

        /// <summary>
        /// What the object counts as in story quests.
        /// </summary>
        protected virtual StoryAction.StoryActionSubject GetStoryActionSubject()
        {
            return StoryAction.StoryActionSubject.DECORATION;
        }

        #endregion
    }
}
