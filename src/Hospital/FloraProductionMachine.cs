/*
 * Runs one plantation plot on the isometric map through a cycle of growing, waiting for harvest,
 * withering, and then being helped or cleared. A per-frame coroutine counts ProductionTimeLeft
 * down and redraws the growth sprite. When the count ends, the plot waits for the player, and
 * Collect pays out up to three units plus experience. The plot then either reseeds or becomes
 * waitingForRenew. From there the owner can post a help request that a visiting player fulfils
 * through DoHelp, or clear the plot with a tool item or a rewarded ad; both clearing paths call
 * FloraStateRefresh and return it to a locked state. Flora-specific fields are saved as
 * semicolon-separated values after the base save string, and loading replays the elapsed offline
 * time before restarting the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using SimpleUI;
using IsoEngine;
using MovementEffects;
using System.Text;
using MyBeautyFactory;
using System.Globalization;
using Hospital.Story.Actions;
using MireTra;

namespace Hospital
{
	/// <summary>
	/// Load and StartBuilding add the machine to FloraDraggableMiniature.collectable, where it is
	/// reached through ICollectable; Collect then accepts only tile positions inside this plot's
	/// footprint.
	/// </summary>
	public class FloraProductionMachine : RotatableWithoutBuilding, ICollectable
	{

		/// <summary>
		/// Harvest cycles left before the plot withers. It starts at StartingRegrowthLeft (1), so
		/// the first Collect lowers it to 0 and moves the plot to waitingForRenew unless SeedByHelp
		/// has restored it.
		/// </summary>
		public int RegrowthLeft{ private set; get;}
		/// <summary>
		/// Starts at 2, drops by one when a posted help request succeeds, and is set to 0 by
		/// SeedByHelp.
		/// </summary>
		public int HelpLeft{ private set; get;}
		public MedicineRef GrowingPlant{ private set; get;}
		/// <summary>
		/// Seconds of growth remaining; -1 marks a finished plant waiting to be collected. Load and
		/// EmulateTime clamp it to the range -1 to productionTime, the same range the saver checks.
		/// </summary>
		public float ProductionTimeLeft{ private set; get;}
		/// <summary>
		/// Server time in milliseconds when the plot was created or reset; its string form is the
		/// key used to post, fulfil and delete help requests.
		/// </summary>
		public long ID{ private set; get;}
		public FloraProductionState FloraState { private set; get;}

		/// <summary>
		/// Full growth duration taken from the medicine info of GrowingPlant; it is the denominator
		/// for sprite progress, the progress bar and the diamond cost.
		/// </summary>
		float productionTime;
		FloraProductionHoverNew hover;

		/// <summary>
		/// Set while a help request post is in flight so HelpAsk cannot post a second one; only the
		/// success callback, load and reset clear it.
		/// </summary>
		bool waitingForHelpAsk =false;


		/// <summary>
		/// Same guard for DoHelp, so repeated clicks by a visitor send one fulfil call at a time.
		/// </summary>
		bool waitingForHelpCallback = false;
		private const int StartingRegrowthLeft = 1;

		/// <summary>
		/// Flora component of the spawned game object; it stays null until SetGameObject or
		/// UpdateGameObject finds it, so the visual helpers check it before use.
		/// </summary>
		Flora floraObject;

		FloraProductionMachineInfo localInfoprivate;

		/// <summary>
		/// Casts info.infos on first read and caches the result; several other methods cast
		/// info.infos directly instead of going through this property.
		/// </summary>
		public FloraProductionMachineInfo localInfo{
			get{
				if (localInfoprivate == null) {
					localInfoprivate = (FloraProductionMachineInfo)this.info.infos;
				}
				return localInfoprivate;
			}
		}

		/// <summary>
		/// Cultivation item ids compared in Cultivate to choose an obstacle-removal sound; any
		/// other id plays the poof sound.
		/// </summary>
		const int axeIndex		= 7;
		const int dynamiteIndex	= 8;
		const int hoeIndex		= 9;

		/// <summary>
		/// Units still to pay out in the current harvest. ReSeed and FloraStateRefresh reset it to
		/// 3, and SaveToString does not write it. If full storage interrupts Collect, the remaining
		/// count stays in memory for the next attempt.
		/// </summary>
		int harvestLeft				= 3;

		Rotation previousRotation = Rotation.West;

		int currentSpriteIndex = 0;
		double spriteChangeInterval = 0;

		/// <summary>
		/// Idle is used for producing, waitingForUser and the dead sprite; working is used for the
		/// other states.
		/// </summary>
		const string IDLE_TRIGGER = "idle";
		const string WORKING_TRIGGER = "working";

		/// <summary>
		/// Registers with the help controller and caches the selection controller. Initialize,
		/// LoadFromString and SetAnchored(true) all call it, so the same machine can be passed to
		/// AddMachine more than once.
		/// </summary>
		private void Init()
		{
			#region Initialize Singletons
			ReferenceHolder.Get().floraHelpController.AddMachine(this);
			#endregion

			#region Set References
			if (isoObj != null) {
				selectionController = isoObj.GetGameObject().GetComponent<IsoObjectSelectionController> ();
			}
			#endregion

		}

		Coroutine productionCoroutine = null;
		/// <summary>
		/// Stops at once unless the plot is producing. Otherwise it updates the hover's progress
		/// panel and sprite each frame while subtracting deltaTime. When the time reaches zero or
		/// below, it raises a PRODUCE story event and switches to waitingForUser.
		/// SpeedUpWithDiamonds sets the time to -1, so a running loop ends on its next frame and
		/// still raises PRODUCE.
		/// </summary>
		private IEnumerator ProductionProgress()
		{

			if (FloraState != FloraProductionState.producing) {
				yield break;
			}

			while (ProductionTimeLeft > 0) {
				// Example: with productionTime 60 and 4 levels, the interval is 60/3 = 20, and
				// after 45 seconds have passed the index is floor(45/20) = 2.
				spriteChangeInterval = productionTime / (localInfo.levels.Count - 1);
				currentSpriteIndex = (int)Math.Floor ((productionTime-ProductionTimeLeft) / spriteChangeInterval);

				if (hover != null && hover.GetProgressPanel ()!=null) {
					hover.GetProgressPanel ().SetMaxValue (productionTime);
					hover.GetProgressPanel ().SetValue (productionTime - ProductionTimeLeft, ref progressBarID);
					hover.GetProgressPanel ().SetSpeedUpCostText (ProductionTimeLeft, productionTime);
				}

				ProductionTimeLeft -= UnityEngine.Time.deltaTime;

				// Passes true only if the state has changed to waitingForRenew while the loop is
				// running.
				SetPlantSprite (FloraState==FloraProductionState.waitingForRenew);

				yield return null;
			}

			StoryNotificationCenter.Instance.itemActionEvent.Invoke(
				new ActionEventItemArgs(StoryAction.StoryActionType.PRODUCE, StoryAction.StoryActionSubject.RESOURCE,
					GrowingPlant, 1));

			FloraState = FloraProductionState.waitingForUser;
			// -1 rather than 0 marks the plant as grown.
			ProductionTimeLeft = -1;

			SetPlantSprite (false);

			if (hover != null) {
				hover.Close ();
			}
		}

		/// <summary>
		/// After base placement, re-reads the Flora component so floraObject follows the current
		/// game object. SetGameObject, by contrast, only fills an empty reference.
		/// </summary>
		override protected void AddToMap(bool addWithoutValidation = false)
		{
			base.AddToMap(addWithoutValidation);
			UpdateGameObject();
		}

		/// <summary>
		/// A new plot starts producing with the full growth time, one regrowth and two help asks.
		/// Its ID comes from the server clock.
		/// </summary>
		public override void Initialize (Rotations info, Vector2i position, Rotation rotation = Rotation.North, State state = State.fresh, bool shouldDisappear = true, bool addWithoutValidation = false)
		{
			base.Initialize (info, position, rotation, state, shouldDisappear);
			this.GrowingPlant=((FloraProductionMachineInfo)(info.infos)).producedFlora;
			RegrowthLeft = StartingRegrowthLeft;
			HelpLeft =2;
			ProductionTimeLeft = ResourcesHolder.Get ().GetMedicineInfos(GrowingPlant).productionTime;
			productionTime = ResourcesHolder.Get ().GetMedicineInfos(GrowingPlant).productionTime;
			FloraState = FloraProductionState.producing;
			ID = ServerTime.getMilliSecTime();
			waitingForHelpAsk = false;
			waitingForHelpCallback = false;

			// Passing false skips the Init call inside SetAnchored, so Init is called explicitly
			// just below.
			this.SetAnchored (false);

			Init ();
		}

		/// <summary>
		/// Field 0 of the ';' split is the base save, and fields 1 to 6 are FloraState, plant, time
		/// left, regrowth, help and ID, in the order SaveToString writes them. The index layout
		/// therefore depends on the base string containing no ';'.
		/// </summary>
		protected override void LoadFromString (string save, float timePassed, int actionsDone = 0)
		{
			base.LoadFromString (save, timePassed, 0);

			string[] unParsedValues = save.Split (';');

			FloraState   = (FloraProductionState)Enum.Parse (typeof(FloraProductionState), unParsedValues[1]);
			GrowingPlant = MedicineRef.Parse(unParsedValues[2]);
			productionTime=ResourcesHolder.Get().GetMedicineInfos(GrowingPlant).ProductionTime;
			// Parsing uses the invariant culture, matching the "n2" invariant format that
			// SaveToString writes.
			ProductionTimeLeft   = Mathf.Clamp ( float.Parse (unParsedValues[3], CultureInfo.InvariantCulture), -1.0f, productionTime);
			RegrowthLeft = int.Parse (unParsedValues[4]);
			HelpLeft = int.Parse (unParsedValues[5]);
			ID = long.Parse (unParsedValues[6]);
			waitingForHelpAsk = false;
			waitingForHelpCallback = false;
			Init ();

			// The base state is read from the third '/'-separated field of the raw save.
			RotatableObject.State loadedState = (RotatableObject.State)Enum.Parse ( typeof(RotatableObject.State),
				save.Split ('/') [2]);
			if (floraObject != null) {
				// A locked plot hides its plant image.
				floraObject.ActivePlantImage (!(loadedState == RotatableObject.State.locked));
			}

			// waitingForHelp and waitingForRenew both show the empty (dead) sprite.
			SetPlantSprite (FloraState == FloraProductionState.waitingForHelp || FloraState == FloraProductionState.waitingForRenew);
			// The help badge is shown only to the owner, never in visiting mode.
			SetHelpBadge (!visitingMode && FloraState == FloraProductionState.waitingForHelp);

			FloraDraggableMiniature.collectable.Add (this as ICollectable);

			// Offline time is applied before the coroutine restarts, so a plot whose time has run
			// out finishes on its first frame.
			EmulateTime (timePassed);

			if (productionCoroutine != null) {
				StopCoroutine (productionCoroutine);
			}
			productionCoroutine = StartCoroutine (ProductionProgress ());
		}


		/// <summary>
		/// For id 1, parameters must be a boxed float of elapsed seconds; any other boxed type
		/// makes the unboxing cast throw InvalidCastException.
		/// </summary>
		public override void Notify (int id, object parameters=null)
		{
			base.Notify (id, parameters);

			if (id == 1) {
				EmulateTime ((float) parameters);
			}
		}

		/// <summary>
		/// Applies only while the base state is working, and floors the result at 0. Example: with
		/// 30 seconds left and 50 passed, Max(-20, 0) gives 0, so the coroutine's loop ends
		/// immediately and the plant finishes.
		/// </summary>
		public override void EmulateTime (float time)
		{
			base.EmulateTime (time);

			if (state == State.working) {
				ProductionTimeLeft =	Mathf.Clamp( Mathf.Max (ProductionTimeLeft - time,0), -1.0f, productionTime);
			}
		}

		/// <summary>
		/// The field order must match the indices read by LoadFromString. The time uses the
		/// invariant "n2" format, so 1234.567 is written as "1,234.57"; float.Parse with the
		/// invariant culture reads this back because its default style allows thousands separators.
		/// </summary>
		override protected string SaveToString ()
		{
			StringBuilder saveBuilder = new StringBuilder();

			saveBuilder.Append (base.SaveToString ());
			saveBuilder.Append (";");
			saveBuilder.Append (Checkers.CheckedEnumValue(FloraState));
			saveBuilder.Append (";");
			saveBuilder.Append (Checkers.CheckedMedicine(GrowingPlant, Tag));
			saveBuilder.Append (";");
			saveBuilder.Append (Checkers.CheckedAmount(ProductionTimeLeft, -1.0f, productionTime, this.Tag+" timeLeft: ").ToString("n2", CultureInfo.InvariantCulture));
			saveBuilder.Append (";");
			saveBuilder.Append (Checkers.CheckedAmount(RegrowthLeft, -1, int.MaxValue, this.Tag+" RegrowthLeft: "));
			saveBuilder.Append (";");
			saveBuilder.Append (Checkers.CheckedAmount(HelpLeft, -1, int.MaxValue, this.Tag+" HelpLeft: "));
			saveBuilder.Append (";");

			saveBuilder.Append (Checkers.CheckedAmount(ID, 0, long.MaxValue, this.Tag+" ID: "));

			return saveBuilder.ToString();
		}

		/// <summary>
		/// Resets the plot through FloraStateRefresh after the bounce coroutine is passed to
		/// Timing.KillCoroutine; Cultivate uses this as its final step.
		/// </summary>
		public void IsoRefrestState(){
			MovementEffects.Timing.KillCoroutine(BounceCoroutine().GetType());
			FloraStateRefresh ();
		}

		/// <summary>
		/// Calls the base IsoDestroy directly, skipping this class's override, so RemoveMachine is
		/// not called on this path.
		/// </summary>
		public void IsoDestroyPermanently () {
			MovementEffects.Timing.KillCoroutine(BounceCoroutine().GetType());
			base.IsoDestroy ();
		}

		/// <summary>
		/// Unregisters from the help controller before the base destroys the object.
		/// </summary>
		public override void IsoDestroy()
		{
			ReferenceHolder.Get().floraHelpController.RemoveMachine(this);
			base.IsoDestroy();
		}

		/// <summary>
		/// Returns the plot to a locked, unbuilt state with full time, fresh counters and a new ID,
		/// so old help requests no longer match it. The coroutine is stopped, and StartBuilding
		/// restarts it later.
		/// </summary>
		private void FloraStateRefresh()
		{
			// Set locked state
			state = State.locked;
			// The bool cast uses Unity's object test, which is also false for a destroyed
			// component.
			if ((bool)floraObject) {
				floraObject.ActivePlantImage (false);
			}
			FloraState	= FloraProductionState.buildInitilizeHover;

			GrowingPlant = ((FloraProductionMachineInfo)(this.info.infos)).producedFlora;
			ProductionTimeLeft = ResourcesHolder.Get ().GetMedicineInfos(GrowingPlant).productionTime;
			productionTime = ResourcesHolder.Get ().GetMedicineInfos(GrowingPlant).productionTime;

			RegrowthLeft = StartingRegrowthLeft;
			HelpLeft =2;
			harvestLeft = 3;
			ID = ServerTime.getMilliSecTime();
			waitingForHelpAsk = false;
			waitingForHelpCallback = false;

			SetPlantSprite (false);
			SetHelpBadge (false);

			if (productionCoroutine != null) {
				StopCoroutine (productionCoroutine);
			}
		}

		/// <summary>
		/// Anchoring re-runs Init; un-anchoring leaves registration unchanged.
		/// </summary>
		override public void SetAnchored(bool value)
		{
			base.SetAnchored(value);

			if (value) {
				Init ();
			}
		}

		/// <summary>
		/// Removes the plot from the map and adds it back around the switch to working/producing,
		/// restoring the earlier anchor state afterwards. It then restarts growth from the full
		/// time set by the last reset, announces the building, and opens the hover.
		/// </summary>
		override public void StartBuilding()
		{
			FloraDraggableMiniature.collectable.Add (this as ICollectable);

			bool previousAnchorState = Anchored;

			SetAnchored (false);
			RemoveFromMap();

			state = State.working; // vytvaranie nove
			FloraState = FloraProductionState.producing;

			AddToMap();

			SetAnchored (previousAnchorState);

			GetBorder().SetBorderColor (4, actualRotation);
			if (productionCoroutine != null) {
				StopCoroutine (productionCoroutine);
			}
			productionCoroutine = StartCoroutine (ProductionProgress ());

			NotificationCenter.Instance.StartBuilding.Invoke (
				new FinishedBuildingEventArgs (this));

			ShowHover();
		}

		public override bool IsEditModeEnabled()
		{
			return false;
		}

		/// <summary>
		/// Opens the hover only for the owner, and only once the player level reaches the plot's
		/// unlock level.
		/// </summary>
		override protected void OnClickLocked()
		{
			base.OnClickLocked();
			if (GameState.Get().actualLevel >= localInfo.unlockLVL) {
				if (!visitingMode) {
					ShowHover ();
				}

			}
		}

		/// <summary>
		/// A visitor's click can only fulfil help, and only while the badge is visible and the
		/// state is waitingForHelp. For the owner, a click closes an open hover unless isForceClick
		/// is set; otherwise it opens one.
		/// </summary>
		override protected void OnClickWorking()
		{
			SoundsController.Instance.PlayButtonClick2 ();
			Bounce ();
			if (visitingMode) {
				if (IsHelpBadgeVisible() && FloraState == FloraProductionState.waitingForHelp) {
					DoHelp ();
				}
			} else if (hover != null && !isForceClick) {
				CloseHover ();
			} else {
				ShowHover ();
			}
		}

		public override RectTransform GetHoverFrame ()
		{
			if (hover == null) {
				return null;
			} else {
				return hover.hoverFrame;
			}
		}

		public MedicineRef GetCultivationItem(){
				return ((FloraProductionMachineInfo)(this.info.infos)).cultivationItem;
		}

		public Sprite GetHarvestSprite(){
			return ((FloraProductionMachineInfo)(this.info.infos)).harvestSprite;
		}

		/// <summary>
		/// Acts only while producing or waitingForRenew, and returns true only after a purchase.
		/// The cost comes from the remaining and total time; in waitingForRenew the remaining time
		/// equals the full time, so the full price applies. If there are not enough diamonds, it
		/// opens the diamond section of the shop and returns false.
		/// </summary>
		public bool SpeedUpWithDiamonds()
		{
			if (FloraState == FloraProductionState.producing || FloraState == FloraProductionState.waitingForRenew) {
				int cost = DiamondCostCalculator.GetCostForAction (ProductionTimeLeft, productionTime, "");
				if (GameState.Get ().DiamondAmount >= cost) {
					GameState.Get().RemoveDiamonds(cost, EconomySource.SpeedUpPlantation);
					ProductionTimeLeft = -1.0f;
					FloraState = FloraProductionState.waitingForUser;
					SetPlantSprite(false);
					NotificationCenter.Instance.BoughtWithDiamonds.Invoke(
						new BoughtWithDiamondsEventArgs()
					);
					CloseHover ();


					return true;
				} else {
					Debug.LogError ("TODO?");
					GameObject panelGO = UIManager.onGetPanelReference (UiPanel.IAPShopPopup);
					IAPShopUI initializer	= panelGO.GetComponent<IAPShopUI>();
					UIManager.onShowPanel( UiPanel.IAPShopPopup);
					initializer.Open(IAPShopSection.sectionDiamonds, ()=>{});
				}
			}
			return false;
		}

		/// <summary>
		/// Closes any active draggable tool first. If the player owns the cultivation item, one
		/// unit is consumed, any pending help request is deleted, a sound matching the item id
		/// plays, and the plot resets. Otherwise the missing-resources popup opens with a callback
		/// that does the same work but always plays the shoveling sound. The method returns true on
		/// both paths.
		/// </summary>
		public bool Cultivate(FloraTool tool = null)
		{
			MedicineRef cultiVationItem = GetCultivationItem();


			if (UIController.get.ActiveTool!=null && UIController.get.ActiveTool.GetComponent<DraggableMiniature>()!=null) {
				UIController.get.ActiveTool.GetComponent<DraggableMiniature>().Close();
			}

			if (GameState.Get().GetCureCount(cultiVationItem) > 0) {

				if (FloraState == FloraProductionState.waitingForHelp) {
					HelpDynamoConnector.Instance.DeleteHelpRequest(ID.ToString(), null);
				}

				GameState.Get().GetCure(cultiVationItem, 1, EconomySource.Plantation);

				ReferenceHolder.Get().giftSystem.CreateItemUsed(transform.position, 1, 0, Vector3.zero, Vector3.zero, ResourcesHolder.Get().GetSpriteForCure(cultiVationItem));

				FireCultivationParticles ();

				switch (localInfo.cultivationItem.id) {
				case axeIndex:
					SoundsController.Instance.PlayRemoveObstacle (ObstacleType.tree);
					break;
				case dynamiteIndex:
					SoundsController.Instance.PlayRemoveObstacle (ObstacleType.rock);
					break;
				case hoeIndex:
					SoundsController.Instance.PlayRemoveObstacle (ObstacleType.bush);
					break;
				default:
					SoundsController.Instance.PlayPoof ();
					break;
				}

				IsoRefrestState();
			} else {
				List<IMissingResource> missingResources = new List<IMissingResource> ();
				missingResources.Add (new MissingMedicine(ResourcesHolder.Get ().GetMedicineInfos(cultiVationItem), 1, MissingResoucesCategory.Production.ToString(), this.Tag));
				GameObject panelGO = UIManager.onGetPanelReference (UiPanel.NotEnoughResourcesPopup);
				NotEnoughResourcesInitializer initializer	= panelGO.GetComponent<NotEnoughResourcesInitializer> ();
				UIManager.onShowPanel (UiPanel.NotEnoughResourcesPopup);
				initializer.Open (missingResources, false, () => {
					if (FloraState == FloraProductionState.waitingForHelp) {
						HelpDynamoConnector.Instance.DeleteHelpRequest(ID.ToString(), null);
					}

					GameState.Get().GetCure(cultiVationItem, 1, EconomySource.Plantation);
					ReferenceHolder.Get().giftSystem.CreateItemUsed(transform.position, 1, 0, Vector3.zero, Vector3.zero, ResourcesHolder.Get().GetSpriteForCure(cultiVationItem));


					FireCultivationParticles ();

					SoundsController.Instance.PlayShoveling();


					IsoRefrestState();

				}, null);
			}


			if (hover != null) {
				hover.Close ();
			}
			return true;
		}

		/// <summary>
		/// The storage-full popup is prepared before any check. Collecting is rejected unless the
		/// plant is grown and the tapped tile lies on this plot. Each loop pass pays one unit with
		/// its particles, experience and story events, and fails early if the matching tank or
		/// elixir storage is full.
		/// </summary>
		public bool Collect(Vector2i position)
		{
			GameObject panelGO = UIManager.onGetPanelReference (UiPanel.StorageFullPopup);
			StorageFullInitializer initializer	= panelGO.GetComponent<StorageFullInitializer> ();
			if (initializer != null) {
				initializer.originCategory = MissingResoucesCategory.Collecting.ToString ();
			}


			if (FloraState != FloraProductionState.waitingForUser || !IsOnPosition (position)) {
				return false;
			}

			while(harvestLeft > 0) {

				if (GrowingPlant.IsMedicineForTankElixir()&&
					!GameState.Get().CanAddAmountForTankStorage(1)) {
					MessageController.instance.ShowMessage(47);
					initializer.Open (true);
					UIManager.onShowPanel (UiPanel.StorageFullPopup);
					return false;
				}

				if (!GrowingPlant.IsMedicineForTankElixir()&&
					!GameState.Get().CanAddAmountForElixirStorage(1)) {
					MessageController.instance.ShowMessage(9);
					initializer.Open ();
					UIManager.onShowPanel (UiPanel.StorageFullPopup);
					return false;
				}

				SoundsController.Instance.PlayHarvestWithBasket(GrowingPlant);

				// This pending count is removed again by the particle callback when the flying
				// item arrives.
				UIController.get.storageCounter.Add (GrowingPlant.IsMedicineForTankElixir(), true);


				MedicineBadgeHintsController.Get().RemoveMedInProduction(GrowingPlant);
				GameState.Get().AddResource(GrowingPlant, 1, false, EconomySource.Plantation);


				MyBeautyFactory.CosmeticReadyIndicatorType particleType = GameState.Get().CheckIfShouldShowPatientReadyFloatIcon(GrowingPlant, 1);
				ReferenceHolder.Get().giftSystem.SpawnEnoughResourcesParticle(particleType);

				bool isTank = GrowingPlant.IsMedicineForTankElixir();
				ReferenceHolder.Get().giftSystem.CreateGiftParticle (
					GiftType.Medicine,
					this.transform.position,
					amount: 1,
					spread: 0.5f,
					delayEnd: 1.75f,
					meshScaleStart: Vector3.one,
					meshScaleEnd: new Vector3(1,1,1),
					sprite: ResourcesHolder.Get ().GetSpriteForCure (GrowingPlant),
					callback: () => {
						UIController.get.storageCounter.Remove(1, isTank, true);
					}
				);

				int expReward = ResourcesHolder.Get().GetEXPForCure(GrowingPlant);

				// exp
				GameState.Get().AddResource(ResourceType.Exp, expReward, EconomySource.PlantProduced);

				ReferenceHolder.Get().giftSystem.CreateGiftParticle (
					GiftType.Exp,
					this.transform.position,
					amount: expReward,
					spread: 0f,
					delayEnd:1.75f,
					meshScaleStart: Vector3.one,
					meshScaleEnd: new Vector3(1,1,1),
					callback: () => {
						GameState.Get().UpdateCounter(ResourceType.Exp, expReward);
					}
				);

				GameState.Get().UpdateExtraGift(this.transform.position);


				NotificationCenter.Instance.MedicineExistInStorage.Invoke(
					new MedicineExistInStorageEventArgs(
						GrowingPlant, GameState.Get().GetCureCount(GrowingPlant))
				);


				StoryNotificationCenter.Instance.itemActionEvent.Invoke(
					new ActionEventItemArgs(
						ActionType:StoryAction.StoryActionType.COLLECT,
						ActionSubject: StoryAction.StoryActionSubject.RESOURCE,
						Item:GrowingPlant,
						Amount: 1
					)
				);

				StoryNotificationCenter.Instance.itemActionEvent.Invoke(
					new ActionEventItemArgs(
						ActionType:StoryAction.StoryActionType.HARVEST,
						ActionSubject: StoryAction.StoryActionSubject.FLORA,
						Item:GrowingPlant,
						Amount: 1
					)
				);


				// Decrements only after a full payout, so a storage-full return keeps the
				// remaining units for the next Collect.
				harvestLeft--;
			}

			// Example: with RegrowthLeft 1, this makes 0, so the else branch withers the plot; a
			// value of 2 would reseed instead.
			RegrowthLeft--;

			// Refilling the timer here also means a later speed-up from waitingForRenew is priced
			// at the full growth time.
			ProductionTimeLeft=productionTime;
			bool isDead = false;
			if (RegrowthLeft > 0) {
				ReSeed ();
			} else {	// No Regrowth left
				FloraState = FloraProductionState.waitingForRenew ;
				isDead = true;
			}

			SetPlantSprite (isDead);
			StartCoroutine(FireCollectionParticles());

			Bounce ();

			if (hover != null) {
				hover.Close ();
			}
			return true;
		}

		/// <summary>
		/// Restores one regrowth, hides the help badge, sets HelpLeft to 0 and starts growing again
		/// through ReSeed.
		/// </summary>
		public bool SeedByHelp()
		{
			RegrowthLeft = StartingRegrowthLeft;
			SetHelpBadge (false);
			HelpLeft = 0;
			return ReSeed ();
		}

		/// <summary>
		/// Returns false only when no plant is set. Otherwise it restarts growth with full time and
		/// three units to harvest, marks the save, and replaces any running coroutine.
		/// </summary>
		public bool ReSeed()
		{
			if (GrowingPlant == null) {
				Debug.Log ("GrowingPlant is NULL");
				return false;
			}

			ProductionTimeLeft = productionTime;
			FloraState = FloraProductionState.producing;
			harvestLeft = 3;
			SetPlantSprite (false);
			Bounce ();
			SaveDynamoConnector.Instance.MarkToSave (SavePriorities.PlantationSeeded);
			if (productionCoroutine != null) {
				StopCoroutine (productionCoroutine);
			}
			productionCoroutine = StartCoroutine (ProductionProgress ());
			return true;
		}

		/// <summary>
		/// The footprint is half-open. Example: a plot at (10,4) with 2x2 tiles accepts x of 10 and
		/// 11 and rejects 12.
		/// </summary>
		public bool IsOnPosition(Vector2i pos)
		{
			return (position.x <= pos.x && pos.x < position.x + actualData.tilesX &&
			position.y <= pos.y && pos.y < position.y + actualData.tilesY);
		}

		/// <summary>
		/// Allowed only from waitingForRenew with no post in flight. The badge, state change,
		/// HelpLeft decrement and story event happen in the success callback, but the bounce and
		/// hover close happen immediately.
		/// </summary>
		public bool HelpAsk(FloraTool tool = null)
		{
			if (FloraState != FloraProductionState.waitingForRenew || waitingForHelpAsk) {
				return false;
			}
			Bounce ();
			waitingForHelpAsk = true;
			HelpDynamoConnector.Instance.PostHelpRequest(ID.ToString(), () => {
				HelpLeft--;
				waitingForHelpAsk = false;
				FloraHelpController.HasAnyHelpRequest = true;
				FloraState = FloraProductionState.waitingForHelp;

				if(floraObject != null){
					ReferenceHolder.Get().giftSystem.CreateItemUsed(floraObject.transform.position, int.MaxValue, 0, Vector3.zero, Vector3.zero, ReferenceHolder.Get().giftSystem.particleSprites[5]);
				}

				SetHelpBadge (true);

				AnalyticsController.instance.ReportSocialHelp(SocialHelpAction.RequestHelpPlantation);

				StoryNotificationCenter.Instance.helpActionEvent.Invoke(
					new ActionEventHelpArgs(
						ActionType: StoryAction.StoryActionType.ASK,
						ActionSubject: StoryAction.StoryActionSubject.PLAYER,
						helpRequestType: HelpRequestType.PLANT_HELP_REQUEST,
						Amount: 1
					)
				);
			}, null);
			if (hover != null) {
				hover.Close ();
			}
			return true;
		}

		/// <summary>
		/// Visitor side of the help flow. It sends the helper's save ID with this plot's ID, then
		/// awards experience from the balanced parameter (default 15), shows the float for three
		/// seconds and clears the badge.
		/// </summary>
		private void DoHelp()
		{
			if (waitingForHelpCallback) {
				return;
			}
			waitingForHelpCallback = true;
			HelpDynamoConnector.Instance.FullfillHelpRequest(
				SaveLoadController.SaveState.ID,
				ID.ToString(),
				() => {
					Debug.Log("Successfully helped");
					SoundsController.Instance.PlayShoveling();
					Bounce();

					int expRevard = BundleManager.GetParamByKey (BalancedParam.Key.expForGardenHelp, 15);

					// exp
					GameState.Get().AddResource(ResourceType.Exp, expRevard, EconomySource.PlantationHelp);

					ReferenceHolder.Get().giftSystem.CreateGiftParticle (
						GiftType.Exp,
						this.transform.position,
						amount: expRevard,
						spread: 0.5f,
						delayEnd:2f,
						meshScaleStart: Vector3.one,
						meshScaleEnd: new Vector3(1,1,1),
						callback: () => {
							GameState.Get().UpdateCounter(ResourceType.Exp, expRevard);
						}
					);




					SetFloat(true);
					// Invoke is called by method name, so renaming CloseFloat breaks it silently;
					// CancelInvoke in OnDestroy drops the pending call.
					Invoke ("CloseFloat", 3f);

					FloraState = FloraProductionState.buildInitilizeHover;

					SoundsController.Instance.PlayShoveling();

					AnalyticsController.instance.ReportSocialHelp(SocialHelpAction.GiveHelpPlantation, SaveLoadController.SaveState.ID);

					StoryNotificationCenter.Instance.helpActionEvent.Invoke(
						new ActionEventHelpArgs(
							ActionType: StoryAction.StoryActionType.HELP,
							ActionSubject: StoryAction.StoryActionSubject.PLAYER,
							helpRequestType: HelpRequestType.PLANT_HELP_REQUEST,
							Amount: 1
						)
					);


					waitingForHelpCallback = false;
					GameState.Get().IncrementHelpsCounter();

					SetHelpBadge(false);
					SetPlantSprite(false);
				}, null);
		}


		/// <summary>
		/// A touch anywhere on the map closes the hover. The OnShowed subscription makes other
		/// panels close it too, and CloseHover and OnDestroy remove that subscription.
		/// </summary>
		private void ShowHover()
		{

			HospitalAreasMapController.Map.ChangeOnTouchType(
				(position) => {
					ReferenceHolder.Get().engine.MainCamera.StopCameraMoveAnywayAndUnblockPlayerInteraction();

					CloseHover();
				});
			UIComponent.OnShowed += UIComponent_OnShow;
			FloraProductionHoverNew tempHover = FloraProductionHoverNew.Open (this, localInfo, FloraState, CloseHover);
			hover = tempHover;
			hover.FitToHover ();
			Bounce ();
			HidePlayerHelpBadge ();

		}

		/// <summary>
		/// Works when hover is already null, and also clears the selection and the border.
		/// </summary>
		public void CloseHover()
		{

			UIComponent.OnShowed -= UIComponent_OnShow;

			if(hover != null) {
				hover.CloseWithNotification();
			}

			if (selectionController != null) {
				selectionController.SetSelectionActive (false);
			}

			hover = null;

			SetBorderActive (false, false, 3);
		}

		private void FireCultivationParticles()
		{
			// The particles spawn one unit above the plot, rotated to face upward.
			GameObject cultivationParticles = GameObject.Instantiate(ResourcesHolder.Get().ParticleRemovingFlora, transform.position + new Vector3(0f, 1.0f, 0f), Quaternion.Euler(-90.0f, 180.0f, 0.0f));

			cultivationParticles.SetActive(true);
		}


		/// <summary>
		/// The plot resets only in the action that runs after the rewarded ad finishes. On an ad
		/// error, the loader closes and the exception is logged. The active tool and the hover
		/// close immediately either way.
		/// </summary>
		public void Remove(FloraProductionMachineInfo floraInfo)
		{
			AdsController.instance.SetActionAfterAdFinished(delegate() {
				ReferenceHolder.Get().giftSystem.CreateItemUsed(this.transform.position, 1, 0, Vector3.zero, Vector3.zero, ResourcesHolder.Get().GetSpriteForCure(floraInfo.cultivationItem));
				FloraStateRefresh();
	        });
			AdsController.instance.ShowAd (AdsController.AdType.rewarded_ad_obstacle, LoaderController.CloseLoader, delegate(Exception e) {
				LoaderController.CloseLoader();
				Debug.LogErrorFormat("Message: {0} \n StackTrace: {1}", e.Message, e.StackTrace);
	        });


			if (UIController.get.ActiveTool != null && UIController.get.ActiveTool.GetComponent<DraggableMiniature>() != null) {
				UIController.get.ActiveTool.GetComponent<DraggableMiniature>().Close();
			}

			CloseHover ();
		}

		private void Bounce()
		{
			MovementEffects.Timing.RunCoroutine(BounceCoroutine());
		}

		/// <summary>
		/// Scales the plant from 1 to 1.1 over 0.15 s and back again; at timer 0.075 the scale is
		/// 1.05.
		/// </summary>
		IEnumerator<float> BounceCoroutine()
		{
			if (floraObject!=null) {
				float bounceTime = 0.15f;
				float timer = 0;

				Vector3 normalScale = Vector3.one;
				Vector3 targetScale  = Vector3.one * 1.1f;
				if (normalScale == Vector3.zero) {
					normalScale = floraObject.transform.localScale;
				}
				targetScale = normalScale * 1.1f;
				// making sure scale is not zero after assingment
				if (normalScale != Vector3.zero && normalScale != Vector3.zero) {
					while(timer < bounceTime) {
						timer += Time.deltaTime;

						floraObject.transform.localScale = Vector3.Lerp(normalScale, targetScale, (timer / bounceTime));
						yield return 0.0f;
					}

					timer = 0;

					while(timer < bounceTime) {
						timer += Time.deltaTime;

						floraObject.transform.localScale = Vector3.Lerp(targetScale, normalScale, (timer / bounceTime));
						yield return 0.0f;
					}
				}
			}
		}

		/// <summary>
		/// Waits about 0.21 s, then parents the plant's explosion effect to the plot, at the origin
		/// for salt and two units up otherwise, and destroys it after 3 s.
		/// </summary>
		IEnumerator FireCollectionParticles()
		{
			if (GrowingPlant!=null) {

				yield return new WaitForSeconds (0.20833333f);
			
				GameObject explosion = GameObject.Instantiate (((BasePlantInfo)ResourcesHolder.Get ().GetMedicineInfos (GrowingPlant)).Explosion);
				explosion.transform.SetParent (this.transform);
			
				if (localInfo.floraType == FloraType.Salt) {
					explosion.transform.localPosition = Vector3.zero;
				} else {
					explosion.transform.localPosition = new Vector3 (0f, 2f, 0f);
				}
				explosion.transform.rotation = Quaternion.Euler (270, 0, 0);
				Destroy (explosion, 3);
				yield return 0;
			}
		}

		/// <summary>
		/// Looks up floraObject first if needed. A dead plot shows the empty sprite; otherwise
		/// progress is 1 minus the remaining fraction. Example: 15 of 60 seconds left gives 0.75,
		/// and a time of -1 gives about 1.017.
		/// </summary>
		void SetPlantSprite(bool isDead = false)
		{
			SetGameObject();
			if (isDead) {

				SetDeadPlantSprite();
				if (HelpLeft > 0 && !HospitalAreasMapController.Map.VisitingMode) {
					return;
				}

			} else {
				SetGrowingPlantSprite(1f-(ProductionTimeLeft/(float)productionTime));
			}
		}


		/// <summary>
		/// Producing and waitingForUser use the idle animation; other states use working.
		/// </summary>
		void SetGrowingPlantSprite(float percent)
		{
			Sprite sprite = this.localInfo.GetSprite (percent);
			if (sprite != null && floraObject != null) {
				floraObject.SetPlantSprite (sprite);
				if (FloraState == FloraProductionState.producing || FloraState == FloraProductionState.waitingForUser) {
					floraObject.SetPlantAnimator (IDLE_TRIGGER);
				} else {
					floraObject.SetPlantAnimator (WORKING_TRIGGER);
				}
			}
		}

		void SetDeadPlantSprite()
		{
			Sprite sprite = ((FloraProductionMachineInfo)(this.info.infos)).GetSpriteEmpty();
			if (sprite != null && floraObject != null) {
				floraObject.SetPlantSprite (sprite);
				floraObject.SetPlantAnimator (IDLE_TRIGGER);
			}
		}

		public void SetHelpBadge (bool isActive = false)
		{
			if (floraObject != null) {
				floraObject.SetHelpState (isActive);
			}
		}

		private bool IsHelpBadgeVisible() {
			if (floraObject == null) {
				return false;
			} else {
				return floraObject.IsHelpBadgeVisible ();
			}
		}

		private void SetFloat(bool isActive = false)
		{
			if (floraObject != null)
			{
				floraObject.SetFloat (isActive);
			}
		}

		private void CloseFloat()
		{
			if (floraObject != null) {
				floraObject.SetFloat (false);
			}
		}

		/// <summary>
		/// Fills floraObject only when it is empty, whereas UpdateGameObject always re-reads it.
		/// </summary>
		void SetGameObject(){ 
			if (floraObject == null && isoObj != null) {
				GameObject spawnedPortal = isoObj.GetGameObject ();
				if (spawnedPortal != null && spawnedPortal.GetComponent<Flora> () != null) {
					floraObject = spawnedPortal.GetComponent<Flora> ();
				}
			}
		}

		void UpdateGameObject()
		{ 
			if (isoObj != null) {
				GameObject spawnedPortal = isoObj.GetGameObject ();

				if (spawnedPortal != null && spawnedPortal.GetComponent<Flora> () != null) {
					floraObject = spawnedPortal.GetComponent<Flora> ();
				}
			}
		}

		/// <summary>
		/// Logs the helper's details and forwards them to the Flora component when it exists.
		/// </summary>
		public void ShowPlayerHelpBadge(string HospitalName, int Level, string FacebookID, string saveID)
		{
			if (floraObject != null) {
                Debug.LogError ("Helped by: " + HospitalName + " " + Level +  " " + FacebookID);
				floraObject.ShowPlayerHelpBadge (HospitalName, Level, FacebookID, saveID);
			}
		}

		private void HidePlayerHelpBadge()
		{
			if (floraObject != null) {
				floraObject.HidePlayerHelpBadge ();
			}
		}

		/// <summary>
		/// Sets the waiting state and badge without posting a request or changing HelpLeft.
		/// </summary>
		public void SetWaitingForHelpState() {
			FloraState = FloraProductionState.waitingForHelp;
			SetHelpBadge (true);
		}

		/// <summary>
		/// Tutorial avatar panels may appear over the hover; any other panel resets the map's touch
		/// action and closes it.
		/// </summary>
		private void UIComponent_OnShow(UiPanel panel) {
			if (panel != UiPanel.TutorialHudAvatarSidePanel && panel != UiPanel.TutorialHudAvatarPanel) {
				HospitalAreasMapController.Map.ResetOntouchAction ();
				CloseHover ();
			}
		}

		/// <summary>
		/// Set by Init from the iso object; every use checks it for null.
		/// </summary>
		IsoObjectSelectionController selectionController;
		

		/// <summary>
		/// Removes the panel subscription, stops growth and cancels the pending CloseFloat call.
		/// </summary>
		protected void OnDestroy() {
			UIComponent.OnShowed -= UIComponent_OnShow;
			if (productionCoroutine != null) {
				StopCoroutine (productionCoroutine);
			}
			CancelInvoke ();
		}

		public Vector2i GetPosition ()
		{
			return Vector2i.zero;
		}

		/// <summary>
		/// Shows the border with colour 4 for the current rotation. Salt plots get an offset border
		/// position. The selection marker turns on when a selection controller exists.
		/// </summary>
		public void HighlightField()
		{
			SetBorderActive(true, false, 3);
			GetBorder().SetBorderColor (4, actualRotation);
			if (localInfo.floraType == FloraType.Salt) {
				GetBorder().transform.localPosition = new Vector3 (-0.67f, -0, -0.53f);
			}
			if (selectionController != null) {
				selectionController.SetSelectionActive (true);
			}
		}
	}
}
