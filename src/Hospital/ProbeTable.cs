/*
 * Growth has three phases: empty, producing while the timer runs, and waiting for harvest once it
 * reaches 0. The timer runs down in IsoUpdate and in EmulateTime for time away, and both paths end
 * in FinishGrowing. Seed and Collect accept a tile and act only when it lies on the table. The
 * hover methods share the hoverOpen flag with FinishGrowing so an open hover can switch to the
 * harvest tools. AddToMap and RemoveFromMap keep the table in the miniature's seedable and
 * collectable lists.
 */
using System;
using System.Globalization;
using System.Text;
using Hospital.Story.Actions;
using IsoEngine;
using MireTra;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// A plant table: a seed dragged onto it grows for the plant's production time, then the
    /// grown plant waits to be harvested into the tank. Tables taking part in a tutorial carry a
    /// flag so the tutorial can find them. Saved as "base;flag!plant!secondsLeft".
    /// </summary>
    public class ProbeTable : RotatableObject, ICollectable, ISeedable
    {
        /// <summary>
        /// Marks the tables a tutorial works with.
        /// </summary>
        public enum Flag
        {
            Default,
            AloeVeraTutorial,
            HorseTailTutorial
        }

        /// <summary>
        /// Separates the flag, plant and seconds inside the table's own save field.
        /// </summary>
        private const char DATA_SEPARATOR = '!';

        public Flag flag = Flag.Default;

        /// <summary>
        /// The plant growing or grown on the table; null while it is empty.
        /// </summary>
        public MedicineRef producedElixir;

        /// <summary>
        /// Seconds until the plant is grown.
        /// </summary>
        public float ProductionTimeLeft;

        /// <summary>
        /// Looked up lazily by Selection and cleared whenever the table is added to or removed from
        /// the map.
        /// </summary>
        private GameObject selection;
        /// <summary>
        /// Set only by a hover that passed its tutorial check; CloseHover does nothing while it is
        /// false.
        /// </summary>
        private bool hoverOpen;

        /// <summary>
        /// The marker shown under the table while it is picked.
        /// </summary>
        public GameObject Selection
        {
            get
            {
                // A destroyed marker compares equal to null in Unity, so it is looked up or built
                // again.
                if (selection == null)
                {
                    Transform model = GetActualGameObject().transform;
                    Transform found = model.Find("Selection");
                    if (found != null)
                    {
                        selection = found.gameObject;
                    }
                    else
                    {
                        // Without a "Selection" child, an empty inactive object is made, so
                        // callers can always call SetActive on it.
                        selection = new GameObject("Selection");
                        selection.transform.SetParent(model, false);
                        selection.SetActive(false);
                    }
                }
                return selection;
            }
        }

        #region State

        public TableState GetTableState()
        {
            if (producedElixir == null)
            {
                return TableState.empty;
            }
            // Example: a plant whose timer has reached 0 gives waitingForUser.
            return ProductionTimeLeft > 0 ? TableState.producing : TableState.waitingForUser;
        }

        public bool ReadyToSeed()
        {
            // Seeding also needs the table itself to be in the working state.
            return state == State.working && producedElixir == null;
        }

        public bool Producing()
        {
            return producedElixir != null && ProductionTimeLeft > 0;
        }

        public bool IsReadyToCollect()
        {
            return producedElixir != null && ProductionTimeLeft <= 0;
        }

        /// <summary>
        /// True when the tile lies on the table.
        /// </summary>
        public bool IsOnPosition(Vector2i pos)
        {
            return GetRect().Contains(pos);
        }

        #endregion

        #region Seeding and harvest

        /// <summary>
        /// Plants the seed when the tile is the table's and the table is empty.
        /// </summary>
        public bool Seed(Vector2i position, MedicineRef medicine)
        {
            // Every rejection returns false before anything on the table changes.
            if (medicine == null || !IsOnPosition(position) || !ReadyToSeed())
            {
                return false;
            }
            MedicineDatabaseEntry entry = ResourcesHolder.Get().GetMedicineInfos(medicine);
            // An unknown plant, or one above the player's level, is refused. Example: minimumLevel
            // 8 at level 6 returns false.
            if (entry == null || entry.minimumLevel > GameState.Get().actualLevel)
            {
                return false;
            }
            producedElixir = medicine;
            // A negative production time is clamped; a time of 0 finishes growing in this same
            // call.
            ProductionTimeLeft = Mathf.Max(0f, entry.ProductionTime);
            SoundsController.Instance.PlaySeedPlant();
            NotificationCenter.Instance.ProductionStarted.Invoke(new ProductionStartedEventArgs(medicine));
            if (ProductionTimeLeft <= 0)
            {
                FinishGrowing();
            }
            return true;
        }

        /// <summary>
        /// Harvests the grown plant into the tank when the tile is the table's; a full tank opens
        /// the storage-full popup and the plant stays.
        /// </summary>
        public bool Collect(Vector2i position)
        {
            if (!IsOnPosition(position) || !IsReadyToCollect())
            {
                return false;
            }
            MedicineRef plant = producedElixir;
            // A result of 0 or less means the storage has no room for one plant.
            if (GameState.Get().CanAddResource(plant, 1, false) <= 0)
            {
                GameObject panel = UIManager.onGetPanelReference(UiPanel.StorageFullPopup);
                // If the popup or its initializer is missing, nothing is shown; the call still
                // returns false and the plant stays.
                StorageFullInitializer initializer = panel != null ? panel.GetComponent<StorageFullInitializer>() : null;
                if (initializer != null)
                {
                    initializer.originCategory = MissingResoucesCategory.Collecting.ToString();
                    initializer.Open(plant.IsMedicineForTankElixir());
                }
                return false;
            }
            // One plant is added, then the experience for that plant, if there is any.
            GameState.Get().AddResource(plant, 1, true, EconomySource.ProbeTable);
            int exp = ResourcesHolder.Get().GetEXPForCure(plant);
            if (exp > 0)
            {
                GameState.Get().AddResource(ResourceType.Exp, exp, EconomySource.ProbeTable, false);
                ReferenceHolder.Get().giftSystem.CreateGiftParticle(SimpleUI.GiftType.Exp, transform.position, exp, 0f, 1.75f, Vector3.one, new Vector3(1, 1, 1), null, null, () =>
                {
                    GameState.Get().UpdateCounter(ResourceType.Exp, exp);
                });
            }
            // The table is cleared only after everything is granted, so GetTableState returns
            // empty again.
            producedElixir = null;
            ProductionTimeLeft = 0f;
            SoundsController.Instance.PlayCollectPlant();
            // The event carries the count after the harvest was added.
            NotificationCenter.Instance.MedicineExistInStorage.Invoke(new MedicineExistInStorageEventArgs(plant, GameState.Get().GetCureCount(plant)));
            StoryNotificationCenter.Instance.itemActionEvent.Invoke(new ActionEventItemArgs(StoryAction.StoryActionType.COLLECT, StoryAction.StoryActionSubject.RESOURCE, plant, 1));
            StoryNotificationCenter.Instance.itemActionEvent.Invoke(new ActionEventItemArgs(StoryAction.StoryActionType.HARVEST, StoryAction.StoryActionSubject.FLORA, plant, 1));
            return true;
        }

        /// <summary>
        /// Harvests every grown plant on the map.
        /// </summary>
        public static void HarvestAll()
        {
            // Each table passes its own position as the tile, so the tile check in Collect
            // matches. A full tank stops only that table's harvest.
            foreach (ProbeTable table in FindObjectsOfType<ProbeTable>())
            {
                if (table.IsReadyToCollect())
                {
                    table.Collect(table.position);
                }
            }
        }

        /// <summary>
        /// Grows the plant now for diamonds (free in the tutorial step that asks for it).
        /// </summary>
        public bool SpeedUpWithDiamonds()
        {
            if (!Producing())
            {
                return false;
            }
            MedicineDatabaseEntry entry = ResourcesHolder.Get().GetMedicineInfos(producedElixir);
            // The price is computed from the seconds left and the plant's full production time;
            // without a database entry, the seconds left stand in for both.
            int cost = TutorialValues_MBF.IsFreePlantSpeedUp(producedElixir) ? 0 : DiamondCostCalculator.GetCostForAction(ProductionTimeLeft, entry != null ? entry.ProductionTime : ProductionTimeLeft, Tag);
            // Short of diamonds, the shop opens on its diamond section and the plant keeps
            // growing.
            if (GameState.Get().DiamondAmount < cost)
            {
                AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds;
                MyBeautyFactory.IAPShopUI iapShop = UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<MyBeautyFactory.IAPShopUI>();
                UIManager.onShowPanel(UiPanel.IAPShopPopup);
                iapShop.Open(IAPShopSection.sectionDiamonds, () => { }, true);
                return false;
            }
            // A free speed-up removes no diamonds and sends no bought event.
            if (cost > 0)
            {
                GameState.Get().RemoveDiamonds(cost, EconomySource.SpeedUpProbeTable, true);
                NotificationCenter.Instance.BoughtWithDiamonds.Invoke(new BoughtWithDiamondsEventArgs(null));
            }
            ProductionTimeLeft = 0f;
            FinishGrowing();
            return true;
        }

        private void FinishGrowing()
        {
            // Reset here as well, because IsoUpdate calls this with the timer already below 0.
            ProductionTimeLeft = 0f;
            NotificationCenter.Instance.ProductionEnded.Invoke(new BluePotionsCollectedEventArgs(producedElixir));
            StoryNotificationCenter.Instance.itemActionEvent.Invoke(new ActionEventItemArgs(StoryAction.StoryActionType.PRODUCE, StoryAction.StoryActionSubject.RESOURCE, producedElixir, 1));
            // An open hover turns to the harvest once the plant is grown.
            if (hoverOpen && TutorialConditions_MBF.IsFulfilled(new ShowCollectHoverAfterProducingTutorialCondition()))
            {
                ShowHover();
            }
        }

        public override void IsoUpdate()
        {
            base.IsoUpdate();
            // Producing() turns false once the timer is at 0, so FinishGrowing runs once per
            // plant.
            if (state == State.working && Producing())
            {
                // Example: with 0.2 s left and a 0.3 s frame, the timer reaches -0.1, and
                // FinishGrowing sets it to 0.
                ProductionTimeLeft -= Time.deltaTime;
                if (ProductionTimeLeft <= 0)
                {
                    FinishGrowing();
                }
            }
        }

        /// <summary>
        /// Message 1 carries the seconds the game spent away; they are applied to the timers.
        /// </summary>
        public override void Notify(int id, object parameters = null)
        {
            base.Notify(id, parameters);
            if (id == 1 && parameters is float)
            {
                EmulateTime((float)parameters);
            }
        }

        public override void EmulateTime(float time)
        {
            base.EmulateTime(time);
            // Zero or negative time is ignored, as is a table that is not working.
            if (state == State.working && Producing() && time > 0)
            {
                // Example: 60 s left and 90 s away gives 0, and the plant finishes growing.
                ProductionTimeLeft = Mathf.Max(0f, ProductionTimeLeft - time);
                if (ProductionTimeLeft <= 0)
                {
                    FinishGrowing();
                }
            }
        }

        #endregion

        #region Hover

        /// <summary>
        /// Picks the table: its marker and outline show and the seed or harvest tools are offered.
        /// </summary>
        public void ShowHover()
        {
            TableState tableState = GetTableState();
            // The tutorial condition is chosen by phase: seed when empty, speed-up while
            // producing, collect otherwise. A failed condition leaves the hover closed.
            if (visitingMode || !TutorialConditions_MBF.IsFulfilled(tableState == TableState.empty ? new ShowPlantHoverForSeedTutorialCondition(this)
                : tableState == TableState.producing ? (BaseTutorialCondition)new ShowPlantHoverForSpeedUpTutorialCondition(this) : new ShowPlantHoverForCollectTutorialCondition(this)))
            {
                return;
            }
            hoverOpen = true;
            Selection.SetActive(true);
            SetBorderActive(true, false, 3);
            SoundsController.Instance.PlayField_select(GetTableState());
            // The next touch on the map restores the normal touch action and closes this hover.
            HospitalAreasMapController.Map.ChangeOnTouchType(x =>
            {
                HospitalAreasMapController.Map.ResetOntouchAction();
                CloseHover();
            });
            NotificationCenter.Instance.ProbeTableHoverOpened.Invoke(new ProbeTableHoverEventArgs(GetTableState()));
        }

        public void CloseHover()
        {
            if (!hoverOpen)
            {
                return;
            }
            hoverOpen = false;
            ForceDisableSelection();
            SetBorderActive(false);
            NotificationCenter.Instance.ProbeTableHoverClosed.Invoke(new ProbeTableHoverEventArgs(GetTableState()));
        }

        public void ForceDisableSelection()
        {
            if (selection != null)
            {
                selection.SetActive(false);
            }
        }

        protected override void OnClickWorking()
        {
            // A tap closes an open hover; a forced click shows it again instead.
            if (hoverOpen && !isForceClick)
            {
                CloseHover();
                return;
            }
            ShowHover();
        }

        #endregion

        #region Map and save

        protected override void AddToMap(bool addWithoutValidation = false)
        {
            base.AddToMap(addWithoutValidation);
            // Cleared so the next read of Selection finds the marker on the current model.
            selection = null;
            // The checks keep a table from being listed twice when it is added again.
            if (!ProbeTableDraggableMiniature.collectable.Contains(this))
            {
                ProbeTableDraggableMiniature.collectable.Add(this);
            }
            if (!ProbeTableDraggableMiniature.seedable.Contains(this))
            {
                ProbeTableDraggableMiniature.seedable.Add(this);
            }
        }

        protected override void RemoveFromMap()
        {
            // The table leaves both lists before the base removal runs.
            ProbeTableDraggableMiniature.collectable.Remove(this);
            ProbeTableDraggableMiniature.seedable.Remove(this);
            selection = null;
            base.RemoveFromMap();
        }

        protected override void LoadFromString(string save, float timePassed, int actionsDone = 0)
        {
            // The table's own data is read first, so the time away grows the loaded plant.
            string[] parts = save.Split(';');
            // Reset first, so a save without table data loads an empty table.
            producedElixir = null;
            ProductionTimeLeft = 0f;
            if (parts.Length > 1 && !string.IsNullOrEmpty(parts[1]))
            {
                string[] data = parts[1].Split(DATA_SEPARATOR);
                Flag loadedFlag;
                if (data.Length > 0 && Enum.TryParse(data[0], out loadedFlag))
                {
                    flag = loadedFlag;
                }
                // "null" is the marker SaveToString writes for an empty table.
                if (data.Length > 1 && !string.IsNullOrEmpty(data[1]) && data[1] != "null")
                {
                    producedElixir = MedicineRef.Parse(data[1]);
                }
                float timeLeft;
                if (data.Length > 2 && float.TryParse(data[2], NumberStyles.Float, CultureInfo.InvariantCulture, out timeLeft))
                {
                    ProductionTimeLeft = Mathf.Max(0f, timeLeft);
                }
            }
            base.LoadFromString(save, timePassed, actionsDone);
        }

        protected override string SaveToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(base.SaveToString());
            builder.Append(";");
            builder.Append(Checkers.CheckedEnumValue(flag));
            builder.Append(DATA_SEPARATOR);
            // An empty table is written as the literal "null", which LoadFromString skips.
            builder.Append(producedElixir != null ? Checkers.CheckedMedicine(producedElixir, Tag) : "null");
            builder.Append(DATA_SEPARATOR);
            // At most two decimals with a dot, e.g. 7.5 s is saved as "7.5".
            builder.Append(Mathf.Max(0f, ProductionTimeLeft).ToString("0.##", CultureInfo.InvariantCulture));
            return builder.ToString();
        }

        protected override StoryAction.StoryActionSubject GetStoryActionSubject()
        {
            return StoryAction.StoryActionSubject.FLORA;
        }

        #endregion
    }
}
