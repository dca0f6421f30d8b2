/*
 * Runs a placed decoration that spawns coin collectables on a timer, handing the timing to a small
 * state machine held in a StateManager. AddToMap, loading and unwrapping install a generating
 * state, and IsoUpdate ticks it every frame; when its timer passes, it swaps to a ready state that
 * spawns the coins. A click sends a Collecting notice to the current state, which starts the
 * staggered collect coroutine and begins a new cycle. Before the object is moved, RemoveFromMap
 * sends Dragging so the state leaves a timestamp in tempTime, and AddToMap reads it back. Saving
 * appends the state's string after a '/' separator, and LoadFromString splits the text on that
 * separator.
 */
using UnityEngine;
using IsoEngine;
using System;
using System.Collections.Generic;
using MyBeautyFactory;
using MovementEffects;
using System.Linq;
using SimpleUI;
using Hospital.Story;
using Hospital.Story.Actions;
using MireTra;

namespace Hospital
{
    /// <summary>
    /// The member names are the status tokens that the states write when saving and that
    /// LoadFromString compares, so renaming one stops saved strings that use the old name from
    /// matching.
    /// </summary>
    public enum ResourceSpawnerStatus
    {
        Default,
        Generating,
        ReadyToCollect
    }

	public class ResourceSpawnerDecoration : Decoration
	{
		//////////////
		/// 
		/// Fields
		/// 
		//////////////
		
		[HideInInspector]
		public ResourceSpawnerStatus ResourceSpawnerStatus = ResourceSpawnerStatus.Default;

        /// <summary>
        /// Holds the active spawner state; AddToMap replaces it for a working object, and
        /// SetResourceSpawnerDecorationState and RemoveFromMap create it if it is missing.
        /// </summary>
        private StateManager ResourceSpawnerStateManager;

        private IncomeClientsBehaviourController clientController;

        /// <summary>
        /// Set while DelayedUnwrap runs, so clicks during its 0.6 second wait do not start a second
        /// unwrap.
        /// </summary>
        private bool isUnwraping = false;

        /// <summary>
        /// Timestamp carried across a move: the current state writes it on Dragging, and AddToMap
        /// or RemoveFromMap pass it as the spawn time of a new generating state.
        /// </summary>
        private int tempTime = 0;

        private IncomeStationHoverInitializer _incomeStationHover;
        public IncomeStationHoverInitializer IncomeStationHover
        {
            get
            {
                // Looked up from the UI panel on first read and cached for every later read.
                return _incomeStationHover ?? (_incomeStationHover = UIManager.onGetPanelReference(UiPanel.IncomeStationHover).GetComponent<IncomeStationHoverInitializer>());
            }
        }

        /// <summary>
        /// Not cached: each read searches the object's children again, and it is null when isoObj
        /// is missing or holds no badge.
        /// </summary>
        private IncomeStationsProgressBadge progressBadge {
            get {
                if (isoObj == null) return null;
                return isoObj.GetGameObject().GetComponentInChildren<IncomeStationsProgressBadge>();
            }
        }

        private ResourceSpawnerDecorationInfo DecorationInfo
        {
            // Casts the shared info to the spawner type; an info of another type throws
            // InvalidCastException.
            get { return (ResourceSpawnerDecorationInfo)info.infos; }
        }


        //////////////
        /// 
        /// Methods
        /// 
        //////////////
        public IState GetResourceSpawnerDecorationState()
        {
            return ResourceSpawnerStateManager.State;
        }

        public void SetResourceSpawnerDecorationState(IState state)
        {
            // Creates the manager if none exists, so a state can be set even when AddToMap never
            // built one.
            if (ResourceSpawnerStateManager == null)
                ResourceSpawnerStateManager = new StateManager();

            ResourceSpawnerStateManager.State = state;
        }

        public void SetTempTime(int time)
        {
            tempTime = time;
        }

        public override void StartBuilding()
        {
            StartBuildingSpawner();
        }

        protected override void AddToMap(bool addWithoutValidation = false)
        {
            base.AddToMap(addWithoutValidation);

            // Only a working object with a live game object gets a state. Its spawn time is
            // tempTime, which holds the value saved on Dragging or 0 if it was never set; 0 lies
            // before any positive server time, so that state turns ready on the next update.
            if (state == State.working && isoObj != null && isoObj.GetGameObject() != null)
            {
                SetClientController();

                ResourceSpawnerStateManager = new StateManager();
                ResourceSpawnerStateManager.State = new Hospital.ResourceSpawnerDecorationGeneratingState(this, this.DecorationInfo, tempTime);
            }
        }

        private void SetClientController()
        {
            // Finds the object on this decoration's map tile and keeps its client controller for
            // SwitchAnimation; the field is null when the tile is empty.
            var t = RotatableObject.map.GetObject(new Vector2i(position.x, position.y));
            if(t == null)
            {
                clientController = null;
                return;
            }
            clientController = t.GetComponent<IncomeClientsBehaviourController>();
        }

        protected override string SaveToString()
        {
            var s = new System.Text.StringBuilder();
            s.Append(base.SaveToString());
            // LoadFromString reads only the text after the last '/', for example
            // 'Generating;1700'; with no manager the string ends in a bare '/'.
            s.Append("/");
            if(ResourceSpawnerStateManager != null)
                s.Append(ResourceSpawnerStateManager.State.SaveToString());

            return s.ToString();
        }

        protected override void LoadFromString(string str, float timePassed, int actionsDone = 0)
        {
            // Only working objects restore a state; all others just replay the elapsed time.
            if (state == State.working)
            {
                base.LoadFromString(str, timePassed, actionsDone);

                string[] tempStr = str.Split('/');
                // Splits the text after the last '/' on ';'. A tail of 'Generating;1700' gives the
                // status 'Generating' and spawn time 1700, while 'ReadyToCollect' has only one
                // field.
                string[] properlyStrinfTOProcess = tempStr[tempStr.Length - 1].Split(';');
                if (properlyStrinfTOProcess[0].Equals(Hospital.ResourceSpawnerStatus.ReadyToCollect.ToString()))
                {
                    // Passing true tells the ready state not to spawn collectables again when it
                    // is entered.
                    ResourceSpawnerStateManager.State = new Hospital.ResourceSpawnerDecorationReadyToCollectState(this, this.DecorationInfo, true);
                }
                else if (properlyStrinfTOProcess[0].Equals(Hospital.ResourceSpawnerStatus.Generating.ToString()))
                {
                    ResourceSpawnerStateManager.State = new Hospital.ResourceSpawnerDecorationGeneratingState(this, this.DecorationInfo, int.Parse(properlyStrinfTOProcess[1]));
                }
                else
                {
                    // Any other tail, including the empty one left when no state was saved, starts
                    // a full interval from the current server time.
                    ResourceSpawnerStateManager.State = new Hospital.ResourceSpawnerDecorationGeneratingState(this, this.DecorationInfo, (int)ServerTime.getTime() + DecorationInfo.intervalCollectables);
                }
            }
            else
            {
                EmulateTime(timePassed);
            }
        }

        public override void IsoUpdate()
        {
            base.IsoUpdate();

            // Only working objects advance their state; the generating state uses this tick to
            // move the badge and to switch to ready.
            if(state == State.working && ResourceSpawnerStateManager.State != null)
                ResourceSpawnerStateManager.State.OnUpdate();
        }

        protected override void OnClickWorking()
        {
            if (HospitalAreasMapController.isInEditMode || visitingMode)
                return;

            // While coins are still generating, the camera moves to the footprint's centre plus
            // the room's camera offset, the income hover panel opens and the badge is hidden.
            if (ResourceSpawnerStateManager.State is Hospital.ResourceSpawnerDecorationGeneratingState)
            {
                ReferenceHolder.Get().engine.MainCamera.SmoothMoveToPoint(new Vector3(position.x + actualData.tilesX / 2 + GetRoomInfo().CameraOffset.x, 0,
                position.y + actualData.tilesY / 2 + GetRoomInfo().CameraOffset.y), 0.75f, true, false, 7f);

                if (IncomeStationHover) IncomeStationHover.Initialize((ResourceSpawnerDecorationInfo)GetRoomInfo(), progressBadge);

                if (progressBadge) progressBadge.ActivateBadge(false);
            }

            // Sent to the state whatever its kind; only the ready state handles Collecting, so a
            // click while generating collects nothing.
            ResourceSpawnerStateManager.State.Notify(0, SpawnerNotifications.Collecting);
            base.OnClickWorking();
        }

        protected override void OnClickLocked()
        {
            base.OnClickLocked();
            if (visitingMode)
            {
                return;
            }

            // A station that needs the bridge passes the click on to the bridge rotatable while
            // areas still cannot be bought.
            if (DecorationInfo != null && DecorationInfo.availableWhenBridgeIsOpen && !HospitalAreasMapController.Map.AreasToBuyAvailable)
            {
                var buildingBridge = HospitalAreasMapController.Map.GetRotatableToUnlock("bridge");

                if (buildingBridge != null)
                {
                    buildingBridge.OnClick();
                    return;
                }
            }

            // At or above the unlock level, the popup offers a purchase whose callback pays the
            // needed resources and starts building. Below that level the popup only informs, has
            // no callback and plays a sound.
            bool isEnoughLVL = GameState.Get().actualLevel >= GetRoomInfo().unlockLVL;
            if (isEnoughLVL)
            {
                (UIManager.onGetPanelReference(UiPanel.LockedFeature).GetComponent<LockedFeaturePopupInitializer>()).Initialize(
                    LockedFeature.incomeStation,
                    GetRoomInfo().unlockLVL,
                    () =>
                    {
                        BuyAndAddToMap();
                        UIManager.onClosePanel(UiPanel.LockedFeature);
                    },
                    true,
                    GetNeededResource().ToArray(),
                    (ResourceSpawnerDecorationInfo)GetRoomInfo()
                    );

                UIManager.onShowPanel(UiPanel.LockedFeature);
            }
            else
            {
                ((UIManager.onGetPanelReference(UiPanel.LockedFeature).GetComponent<LockedFeaturePopupInitializer>())).Initialize(
                    LockedFeature.incomeStation,
                    GetRoomInfo().unlockLVL,
                    null,
                    false, null,
                    (ResourceSpawnerDecorationInfo)GetRoomInfo());

                UIManager.onShowPanel(UiPanel.LockedFeature);

                SoundsController.Instance.PlayAddResourceInProdiction();
            }
        }

        private void BuyAndAddToMap()
        {
            // Resources are removed at the object's map position before building starts.
            GameState.Get().RemoveResourcesForFeatures(GetNeededResource(), new Vector3(position.x, 0, position.y));

            StartBuilding();
        }

        private List<NeededResource> GetNeededResource()
        {
            return ReferenceHolder.Get().unlockableStaticsController.GetIncomesResources(Tag);
        }

        public override bool IsEditModeEnabled()
        {
            if (state != State.locked)
                return true;

            return false;
        }

        protected override void OnClickWaitForUser()
        {
            if (isUnwraping)
                return;
            Timing.RunCoroutine(DelayedUnwrap());
        }

        IEnumerator<float> DelayedUnwrap()
        {
            isUnwraping = true;

            // Fires the 'Unwrap' trigger on the first child animator of the map object on this
            // tile, then waits 0.6 seconds before finishing the build.
            RotatableObject.map.GetObject(new Vector2i(position.x, position.y)).transform.GetChild(0).GetComponent<Animator>().SetTrigger("Unwrap");

            yield return Timing.WaitForSeconds(0.6f);
            base.OnClickWaitForUser();

            // Build XP is read from the info as a shop room info. Because updateCounterManually is
            // set, the counter is updated in the callback that runs when the particle lands.
            int expReward = ((ShopRoomInfo)info.infos).buildXPReward;
            GameState.Get().AddResource(ResourceType.Exp, expReward, EconomySource.BuildingBuilt);
            ReferenceHolder.Get().giftSystem.CreateGiftParticle(
                  GiftType.Exp,
                  Camera.main.ScreenToWorldPoint(Input.mousePosition),
                  amount: expReward,
                  passTime: 0.0f, flyTime: 1.75f,
                  startSize: Vector3.one, endSize: new Vector3(1f, 1f, 1f),
                  action: null, onAtEndParticleAddsResource: () =>
                  {
                      GameState.Get().UpdateCounter(ResourceType.Exp, expReward);
                  }, updateCounterManually: true);

            isUnwraping = false;
            // A newly built spawner waits a full interval from the current server time before its
            // first coins.
            ResourceSpawnerStateManager.State = new Hospital.ResourceSpawnerDecorationGeneratingState(this, this.DecorationInfo, (int)ServerTime.getTime() + DecorationInfo.intervalCollectables);
            NotificationCenter.Instance.DecoBuilded.Invoke(new DummyRemovedEventArgs(this));

            // The tag 'green_bar' also shows a tutorial introduction for ann_character, with text
            // terms built from the upper-cased level_6_refreshment_zone step tag.
            if (Tag.Equals("green_bar"))
            {
                var character = ResourcesHolder.Get().storyCharactersDatabase.GetStoryCharacterInfo(
                        Story.StoryCharacter.StoryCharacterTag.ann_character
                );
                if (character != null)
                {
                    character.introductionTextTerm = string.Format("TUTORIAL_V2/{0}", StepTag.level_6_refreshment_zone.ToString().ToUpper());
                    character.introductionAnswerTerm = string.Format("TUTORIAL_V2/{0}_ANSWER", StepTag.level_6_refreshment_zone.ToString().ToUpper());
                    TutorialUIController_MBF.Instance.ShowIntroductionCharacter((ShopRoomInfo)info.infos, character);
                }

            }
        }

        public override void Notify(int id, object parameters = null)
        {
            base.Notify(id, parameters);

            // Id 1 carries elapsed time as a float in parameters and replays it; every id also
            // goes to the base handler first.
            if (id == 1)
            {
                EmulateTime((float)parameters);
            }
        }

        public void SetBadgeProperFillRate(float timeLeft)
        {
            if (progressBadge == null) return;

            progressBadge.SetFillBarFillRate(timeLeft);
        }

        /// <summary>
        /// Raises six story events for one collection: EARN of currency, GET of currency and GET of
        /// tips, each once with this station's tag and once with the ANY_INCOME_STATION tag.
        /// </summary>
        public void NotifyStoryBackend (int amount)
        {
            // Subject Specific
            StoryNotificationCenter.Instance.currencyActionEvent.Invoke(new ActionEventTagArgs(
                StoryAction.StoryActionType.EARN, StoryAction.StoryActionSubject.CURRENCY, amount, Tag));
            // Any Income Station
            StoryNotificationCenter.Instance.currencyActionEvent.Invoke(new ActionEventTagArgs(
                StoryAction.StoryActionType.EARN, StoryAction.StoryActionSubject.CURRENCY, amount, "ANY_INCOME_STATION"));

            // Subject Specific
            StoryNotificationCenter.Instance.currencyActionEvent.Invoke(new ActionEventTagArgs(
                StoryAction.StoryActionType.GET, StoryAction.StoryActionSubject.CURRENCY, amount, Tag));
            // Any Income Station
            StoryNotificationCenter.Instance.currencyActionEvent.Invoke(new ActionEventTagArgs(
                StoryAction.StoryActionType.GET, StoryAction.StoryActionSubject.CURRENCY, amount, "ANY_INCOME_STATION"));

            // Subject Specific
            StoryNotificationCenter.Instance.currencyActionEvent.Invoke(new ActionEventTagArgs(
                StoryAction.StoryActionType.GET, StoryAction.StoryActionSubject.TIP, amount, Tag));
            // Any Income Station
            StoryNotificationCenter.Instance.currencyActionEvent.Invoke(new ActionEventTagArgs(
                StoryAction.StoryActionType.GET, StoryAction.StoryActionSubject.TIP, amount, "ANY_INCOME_STATION"));
        }

        public void SwitchAnimation(bool triggerWorking)
        {
            // Does nothing when SetClientController found no controller on this tile.
            if (clientController == null)
                return;

            clientController.SwitchClientAnimation(triggerWorking);
                
        }

        /// <summary>
        /// Overridden empty, so this call sets up no badge system for this decoration.
        /// </summary>
        public override void InstantiateBadgeSystem()
        { }

        protected override void RemoveFromMap()
        {
            if (state == State.working)
            {
                // A working object without a manager gets a generating state built from tempTime,
                // so the Dragging notice below has a state to receive it.
                if (ResourceSpawnerStateManager == null)
                {
                    ResourceSpawnerStateManager = new StateManager();
                    ResourceSpawnerStateManager.State = new Hospital.ResourceSpawnerDecorationGeneratingState(this, this.DecorationInfo, tempTime);
                }

                // Lets the state store its timestamp in tempTime before removal; AddToMap uses it
                // when the object is placed again.
                ResourceSpawnerStateManager.State.Notify(0, SpawnerNotifications.Dragging);
            }

            base.RemoveFromMap();
        }

        public void CreateCollectables()
        {
            if (collectables == null)
                collectables = new List<Collectable>();

            // Tops the list up to maxCollectables. With 2 existing and a maximum of 5, for
            // example, three coins are added, each worth collectablesSpawn.
            for (int i = collectables.Count; i < DecorationInfo.maxCollectables; i++)
            {
                AddCollectable(new CollectableData(
                    CollectableData.CollectableType.Coin,
                    DecorationInfo.collectablesSpawn,
                    EconomySource.ResourceSpawnerDecortion));
            }
        }

        public void HandleCollecting()
        {
            Timing.KillCoroutine(CollectCollectableCoroutine());
            Timing.RunCoroutine(CollectCollectableCoroutine());
        }

        /// <summary>
        /// Runs maxCollectables rounds 0.15 seconds apart. Each round adds the amount of the list's
        /// first collectable, if there is one, and then calls CollectCollectable. Afterwards the
        /// remaining prefabs are destroyed and the list is cleared before the total goes to the
        /// story events.
        /// </summary>
        IEnumerator<float> CollectCollectableCoroutine()
        {
            SoundsController.Instance.PlayReward();

            int amount = 0;
            for (int i = 0; i < DecorationInfo.maxCollectables; i++)
            {
                if(collectables != null && collectables.Count > 0)
                {
                    var c = collectables.First();
                    if (c != null && c.data != null)
                        amount += c.data.Amount;
                }

                CollectCollectable(false);
                yield return Timing.WaitForSeconds(0.15f);
            }

            foreach (var item in collectables)
            {
                if (item != null && item.prefab != null)
                {
                    UnityEngine.Object.Destroy(item.prefab);
                }
            }
            collectables.Clear();
            NotifyStoryBackend(amount);
            // Passes the bonus percentage and world position to GameState after the coins are
            // collected.
            GameState.Get().UpdateExtraGiftFromIncome(DecorationInfo.bonusSpawnPercentage, transform.position);
        }
    }
}
