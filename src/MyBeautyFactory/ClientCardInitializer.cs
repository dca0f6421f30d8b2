/*
 * Builds and drives the client card popup for the guest lying in a chosen bed. InitializeUI
 * subscribes to client refreshes, zooms the camera and moves it to the bed. SetClientData clears
 * the panel list and rebuilds the card: one service panel per beauty-pack element, then empty or
 * locked panels up to treatmentSlots. Button callbacks send the guest to a room, spend diamonds,
 * collect rewards or discard the guest, and most of them rebuild the card or close it through
 * Exit. The zoom fields hold the camera state that ZoomIn saves and ZoomOut restores when
 * OnDisable runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using Hospital;
using I2.Loc;
using IsoEngine;
using MovementEffects;
using SimpleUI;
using SmartUI;
using UnityEngine;
using MireTra;

namespace MyBeautyFactory
{
	public class ClientCardInitializer : UIInitializer
	{
		/// <summary>
		/// Callback type for UseResourcesForSendingToBeautyRoom, which passes it either the
		/// missing-medicine list or the available-medicine list.
		/// </summary>
		private delegate void ActionResourceUse(List<IMissingResource> resources);

		/// <summary>
		/// Number of ingredient slots each products panel gets; slots past the element's required
		/// cures are marked empty.
		/// </summary>
		[SerializeField] private int itemSlotCount = 6;

		/// <summary>
		/// Number of service panels shown on a card, counting filled, empty and locked ones.
		/// </summary>
		[SerializeField] private int treatmentSlots = 3;

		[SerializeField] private ClientCardController clientCardController;

		/// <summary>
		/// -1 means no zoom is saved. ZoomIn records the camera zoom only while the value is -1,
		/// and ZoomOut sets it back to -1.
		/// </summary>
		private float startingZoom = -1f;

		/// <summary>
		/// 0 means nothing is saved. ZoomIn records the camera's MinZoom only while this is 0, so
		/// calling ZoomIn again keeps the first saved value.
		/// </summary>
		private float prevMinZoom;

		private bool prevZoomEnabled;

		[SerializeField] private float zoomTime = 0.5f;

		[SerializeField] private float popUpZoom = 6.5f;

		[SerializeField] private Vector3 zoomOffset = new Vector3(0f, 0f, 0f);

		/// <summary>
		/// MinZoom applied to the camera while the card is open, so the SmoothZoom to popUpZoom is
		/// not clamped by the regular minimum.
		/// </summary>
		private float minZoom = 0;

		/// <summary>
		/// Taken from info in SetClientData. Timers, speed-up costs and CountRemainingTime all read
		/// elapsed time from it.
		/// </summary>
		private IDiagnosePatient patient;

		private HospitalCharacterInfo info;

		/// <summary>
		/// Bed whose guest is on the card. InitializeUI resets it to -1, so the next SetClientData
		/// with a real bed sees a change and blocks camera input.
		/// </summary>
		private int selectedBedID;
		/// <summary>
		/// Arms the two-step discard: the first click only shows a warning and clears the flag, and
		/// the second click declines the guest. Opening the card or switching guests sets it back
		/// to true; rebuilding the same guest does not.
		/// </summary>
		private bool blockDiscard = true;

		/// <summary>
		/// Handle of the progress-bar timer coroutine, kept so KillCoroutine can stop it before the
		/// panels are rebuilt or the card closes.
		/// </summary>
		IEnumerator<float> countCoroutine;

		public const string CANT_DISMISS = "CANT_DISMISS_GUEST";


		/// <summary>
		/// Sets up camera and listeners for a newly opened card; the card content itself comes from
		/// SetClientData.
		/// </summary>
		public void InitializeUI(HospitalCharacterInfo info, int bedId)
		{
			selectedBedID = -1;
			blockDiscard = true;
			// Replaces any earlier subscription, so opening the card again does not add a second
			// refresh handler.
			Addlisteners();
			
			// The zoom runs only above level 2, while the move to the bed runs from level 1 (see
			// CameraMovement). Below level 3 the card opens without zooming.
			if (GameState.Get().actualLevel > 2)
			{
				ZoomIn();
			}

			CameraMovement(CameraMoveType.move, bedId);
		}

		/// <summary>
		/// Returns the game object of the first service panel in the list, or null when the list is
		/// empty.
		/// </summary>
		public GameObject GetClientActionButton()
		{
			ClientServicePanelsManager clientServicePanelsManager = clientCardController.GetClientServicePanelsManager();
			LinkedList<IItemViewHolder<ClientServicePanelData, ClientServicePanelUI>> views = clientServicePanelsManager.GetViews();

			foreach (IItemViewHolder<ClientServicePanelData, ClientServicePanelUI> iItemViewHolder in views)
			{
				return iItemViewHolder.gameObject;
			}
			return null;
		}
		
		/// <summary>
		/// Finds the ingredient icon whose sprite name matches the sprite for the given medicine.
		/// It searches every panel's slots in order and returns the first match, or null when
		/// nothing matches.
		/// </summary>
		public Image GetServiceMedicine(MedicineRef medicine)
		{
			ClientServicePanelsManager clientServicePanelsManager = clientCardController.GetClientServicePanelsManager();
			LinkedList<IItemViewHolder<ClientServicePanelData, ClientServicePanelUI>> views = clientServicePanelsManager.GetViews();

			foreach (IItemViewHolder<ClientServicePanelData, ClientServicePanelUI> iItemViewHolder in views)
			{
				foreach(ClientServicePanelSlotController slotController in iItemViewHolder.GetPopup().itemSlots)
				{
					// Slots without an icon are skipped so the sprite lookup below is not reached
					// for them.
					if(slotController.itemIcon == null) continue;
					if(slotController.itemIcon.sprite.name == ResourcesHolder.Get().GetSpriteForCure(medicine).name)
						return slotController.itemIcon;
				}
            }
			return null;
		}

		/// <summary>
		/// Rebuilds the whole card for the guest in bedId. Refresh events, reward collection and
		/// speed-ups call it again to redraw. When info is null it only clears the panels and
		/// updates selectedBedID.
		/// </summary>
		public void SetClientData(HospitalCharacterInfo info, int bedId)
		{
			// Clears the panel list and stops the timer first, because the loop below appends
			// panels with AddView.
			ClearData();

			// Camera input is blocked only when the card switches to a different bed.
			if (selectedBedID != bedId)
			{
				ReferenceHolder.Get().engine.MainCamera.BlockUserInput = true;
			}
			selectedBedID = bedId;

			if (info != null)
			{
				this.info = info;

				patient = info.GetComponent<IDiagnosePatient>();

				GameObject customerAvatarPrefab;
				if (patient.GetHospitalCharacterInfo().Sex == Gender.Female)
				{
					customerAvatarPrefab = ResourcesHolder.Get().FemaleCustomerAvatar;
				}
				else
				{
					customerAvatarPrefab = ResourcesHolder.Get().MaleCustomerAvatar;
				}

				int selectedPackElementsCount = info.BeautyPack.ElementsCounter;

				ClientCardData clientCardData = new ClientCardData
				{
					customerName = $"{ScriptLocalization.Get("PATIENT_NAME/" + info.Name)} {ScriptLocalization.Get("PATIENT_SURNAME/" + info.Surname)}",
					customerInfo = info.GetOccupationString(),
					bundleName = info.BeautyPack.GetBeautyPackName(),
					customerAvatarData = patient.GetHospitalCharacterInfo().GetCustomerAvatarData(),
					customerAvatarPrefab = customerAvatarPrefab,
					giftIconSprite = selectedPackElementsCount > 1 ?
						ResourcesHolder.Get().badgeSystemData.GetBadgeIcon(selectedPackElementsCount == 2 ?
						BadgeSystem.BadgeIconTypes.BoxTier2 : BadgeSystem.BadgeIconTypes.BoxTier3) : null,
					onPreviousCustomerButtonClicked = null,
					onNextCustomerButtonClicked = null,
					currentServicesCount = info.BeautyPack.RewardCollected,
					maxServicesCount = info.BeautyPack.ElementsCounter,
					onCloseButtonClicked = () =>
					{
						Exit();
					},
					toolTipData = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<Transform>().localScale)
					{
						toolTipType = ToolTipType.PlainTextDescription
					}
				};

				// The tooltip text keys depend on the pack's tier, taken from its element count.
				clientCardData.toolTipData.ToolTipTitleKey = ResourcesHolder.Get().LocHolder.GetServiceNameTitleForTier(clientCardData.maxServicesCount);
				clientCardData.toolTipData.LongTextDescriptionKey = ResourcesHolder.Get().LocHolder.GetServiceNameBodyForTier(clientCardData.maxServicesCount);
				clientCardData.onServicesNameTouchDown = () =>
				{
					ToolTipController.Instance.ShowToolTip(clientCardData.toolTipData);
				};
				clientCardData.onServicesNameTouchUp = () =>
				{
					ToolTipController.Instance.HideToolTip();
				};

				// When the tutorial database has a beauty pack for the previous relax-room counter
				// of this room's tag, the discard button is greyed out and has no click handler.
				var hospitalPt = info.GetComponent<IHospitalPatient>();
				var relaxCounter = GameState.Get().GetRelaxRoomRandomizedCounter(hospitalPt.GetRoom().Tag);
				var isFirstRelaxRoom = TutorialController_MBF.Instance.Database.GetBeautyPack(relaxCounter - 1, hospitalPt.GetRoom().Tag) != null;
				// A guest whose queue value is 0 can be discarded, after the blockDiscard warning.
				// Any other value gets a greyed button that only shows CANT_DISMISS_GUEST.
				if (info.GetCurrentDiagRoomQueueForPatient() == 0)
				{
					clientCardData.discardButtonData = new ButtonUI2Data
					{
						buttonType = ButtonUI2.ButtonType.icon,
						onClick = isFirstRelaxRoom ? null : () =>
						{
							if (blockDiscard)
							{
								MessageController.instance.ShowMessage(ScriptLocalization.Get("PATIENT_DISCHARGE_BLOCK"));
								blockDiscard = false;
							}
							else
							{
								ReferenceHolder.Get().clientController.DeclineClient(info, true);
								Exit();
							}
						},
						isGrayscale = isFirstRelaxRoom
					};
				}
				else
				{
					clientCardData.discardButtonData = new ButtonUI2Data
					{
						buttonType = ButtonUI2.ButtonType.icon,
						onClick = () =>
						{
							MessageController.instance.ShowMessage(ScriptLocalization.Get(CANT_DISMISS));
						},
						isGrayscale = true
					};
				}

				// The previous and next arrows are wired only when more than one bed counts as
				// available; otherwise they stay null.
				if (GetAllAvailableClients() > 1)
				{
					clientCardData.onPreviousCustomerButtonClicked = () =>
					{
						SetPreviousAvailableClient();
					};

					clientCardData.onNextCustomerButtonClicked = () =>
					{
						SetNextAvailableClient();
					};
				}
				// A non-zero wave type selects Wave limits; zero selects Relax. The choice decides
				// how many panels stay open before the rest are shown as locked.
				var treatmentType = info.GetClientWaveType() != 0 ? BeautyPackConfig.TreatmentType.Wave : BeautyPackConfig.TreatmentType.Relax;

				var beautyPackElements = info.BeautyPack.GetAllBeautyPackElements();
				ClientCardViewStrategy clientCardViewStrategy;
				// More than one element uses the multiple-services layout; one or zero elements
				// use the single-service layout.
				if (beautyPackElements.Count > 1)
					clientCardViewStrategy = new MultipleServicesClientCardViewStrategy();
				else
					clientCardViewStrategy = new SingleServiceClientCardViewStrategy();

				clientCardData.viewStrategy = clientCardViewStrategy;

				ClientServicePanelsManager clientServicePanelsManager = clientCardController.GetClientServicePanelsManager();

				// Highest service count the current level allows for this treatment type; it
				// splits empty slots from locked ones below.
				var maxServiceAmountBundle = AlgorithmHolder.GetMaxServiceAmountInPackage(treatmentType, GameState.Get().actualLevel);

				// Example with treatmentSlots 3, one element and a level allowance of 2: slot 0
				// shows the element, slot 1 is empty, and slot 2 is locked with service number 3.
				for (int i = 0; i < treatmentSlots; i++)
				{
					if (i < beautyPackElements.Count)
						AddSingleBeautyPackElementView(beautyPackElements[i], clientServicePanelsManager);
					else if (i < maxServiceAmountBundle)
						AddEmptyElementView(clientServicePanelsManager);
					else
						AddLockedElementView(treatmentType, clientServicePanelsManager, i + 1);
				}

				// Marks the card as seen and asks badges to refresh before the card is drawn.
				info.WasPatientCardSeenAfterArriving = true;
				BadgeNotificationCenter.onBadgeRefreshDemand.Invoke();
				clientCardController.Initialize(clientCardData);
			}
        }

		public void AddEmptyElementView(ClientServicePanelsManager clientServicePanelsManager)
		{
			ClientServicePanelData clientServicePanelData = new ClientServicePanelData
			{
				viewStrategy = new EmptyClientServicePanelViewStrategy()
			};
			clientServicePanelsManager.AddView(clientServicePanelData);
		}
		/// <summary>
		/// Builds a locked panel that shows the level at which serviceNumber services unlock.
		/// Service number 2 gets the DOUBLE key; any other number gets the TRIPLE key.
		/// </summary>
		public void AddLockedElementView(BeautyPackConfig.TreatmentType treatmentType, ClientServicePanelsManager clientServicePanelsManager, int serviceNumber)
		{
			var unlockLevel = AlgorithmHolder.GetLevelForServiceAmount(treatmentType, serviceNumber);
			ClientServicePanelData clientServicePanelData = new ClientServicePanelData
			{
				viewStrategy = new LockedClientServicePanelViewStrategy(),
				lockedTextKey = serviceNumber == 2 ? "DOUBLE_TREATMENT_PACK_UNLOCK" : "TRIPLE_TREATMENT_PACK_UNLOCK",
				unlockLevel = unlockLevel
			};
			clientServicePanelsManager.AddView(clientServicePanelData);
		}
		/// <summary>
		/// Builds one element's panel. When the element's room exists, the element's stage picks
		/// the layout: products, reward or timer. Otherwise it shows a build-room button.
		/// </summary>
		public void AddSingleBeautyPackElementView(BeautyPackElement beautyPackElement, ClientServicePanelsManager clientServicePanelsManager)
		{
			var diagRoom = HospitalDataHolder.Instance.ReturnDiagRoom(beautyPackElement.DiagRoom);
			var diagRoomInfo = HospitalAreasMapController.Map.drawerDatabase.GetDiagRoomWithType(beautyPackElement.DiagRoom);

			ClientServicePanelData clientServicePanelData = new ClientServicePanelData
			{
				expRewardAmount = (int)beautyPackElement.ExpReward,
				coinsRewardAmount = (int)beautyPackElement.CoinReward,
				serviceTimePast = (int)patient.GetCurrentDiagnoseTime(),
				facilitySprite = diagRoomInfo.ShopImage,
				facilitySymbolSprite = diagRoomInfo.roomGfxSymbol,
				requiredFacilityName = ScriptLocalization.Get(diagRoomInfo.ShopTitle),
				greenButtonData = new ButtonUI2Data(),
				standardButtonData = new ButtonUI2Data(),
				toolTipData = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<Transform>().localScale)
				{
					toolTipType = ToolTipType.ClientCardTreamentDescription,
					ToolTipTitleKey = diagRoomInfo.ShopTitle,
					LongTextDescriptionKey = diagRoomInfo.ShopDescription
				}
			};
			clientServicePanelData.onPointerDown = () =>
			{
				ToolTipController.Instance.ShowToolTip(clientServicePanelData.toolTipData);
			};

			clientServicePanelData.onPointerUp = () =>
			{
				ToolTipController.Instance.HideToolTip();
			};

			// Past this check diagRoom is used for its mastery multiplier. The else branch never
			// reads it.
			if (HospitalDataHolder.Instance.IsDiagRoomExist(beautyPackElement.DiagRoom))
			{
				var totalServiceTimeValue = (int)beautyPackElement.GetTotalTreatTime(diagRoom.DiagnosisTimeMasteryMultiplier);
				clientServicePanelData.serviceTimeTotal = totalServiceTimeValue;
				clientServicePanelData.serviceStateText = ScriptLocalization.Get("GUEST_ALREADY_IN_TREATMENT_ROOM_ON_PANEL");
				// The generic state text set above stays unless the stage handler replaces it.
				switch (beautyPackElement.diagnoseStage)
				{
					case DiagnoseStage.Diagnose:
						DiagnoseStageBeautyPackElementCard(beautyPackElement, clientServicePanelData, totalServiceTimeValue);
						break;
					case DiagnoseStage.Healed:
						SetCollectReward(clientServicePanelData, beautyPackElement);
						break;
					default:
						// The timer layout is set up only when the elapsed time is zero or more.
						// The speed-up price is based on the remaining time: total minus elapsed.
						var serviceOngoingTimeValue = (int)patient.GetCurrentDiagnoseTime();
						var currentTreatTime = patient.GetHospitalCharacterInfo().GetTotalTreatTime(diagRoom);
						if (serviceOngoingTimeValue >= 0)
						{
							var hospitalPatient = info.GetComponent<IHospitalPatient>();
							var relaxCounter = GameState.Get().GetRelaxRoomRandomizedCounter(hospitalPatient.GetRoom().Tag);
							var currentRelaxTreatmentPack = TutorialController_MBF.Instance.Database.GetBeautyPack(relaxCounter - 1, hospitalPatient.GetRoom().Tag);
							// Speed-up is allowed when the tutorial database has no pack for this
							// room's previous counter, or when its pack allows speed-up. Otherwise
							// the diamond button is greyed and has no handler.
							bool wasSpeedupAllowed = currentRelaxTreatmentPack == null || currentRelaxTreatmentPack.CanSpeedUpService;
							clientServicePanelData.viewStrategy = new TimerClientServicePanelViewStrategy();
							clientServicePanelData.standardButtonData.buttonType = ButtonUI2.ButtonType.labelIcon;
							clientServicePanelData.standardButtonData.rightIconSprite = ResourcesHolder.Get().diamondSprite;
							clientServicePanelData.standardButtonData.isGrayscale = !wasSpeedupAllowed;
							clientServicePanelData.standardButtonData.buttonText = DiamondCostCalculator.GetCostForAction(currentTreatTime - serviceOngoingTimeValue, currentTreatTime, "").ToString();
							clientServicePanelData.standardButtonData.onClick = !wasSpeedupAllowed ? null : () =>
							{
								SpeedUpCurrentClientHealing(info);
								Exit();
							};
						}
						break;
                }
				clientServicePanelsManager.AddView(clientServicePanelData);
				// A running timer is started only for elements in a stage other than Healed or
				// Diagnose, matching the timer branch above.
				if (beautyPackElement.diagnoseStage != DiagnoseStage.Healed &&
				    beautyPackElement.diagnoseStage != DiagnoseStage.Diagnose)
				{
					// The panel was just appended, so the last view in the manager is this
					// element's panel.
					ClientServicePanelController lastChapterViewElement = GetLastChapterViewElement(clientServicePanelsManager);
					if (lastChapterViewElement != null)
					{
						countCoroutine = Timing.RunCoroutine(CountRemainingTime(lastChapterViewElement.GetProgressBar()));
					}
				}
			}
			else
			{
				clientServicePanelData.viewStrategy = new FacilityClientServicePanelViewStrategy();
				clientServicePanelData.standardButtonData.buttonText = ScriptLocalization.Get("BUILD_TREATMENT_FROM_CLIENT_CARD");
				// Count of the room's tag in BuildedObjects: when it is above zero the room is
				// treated as already being built, and the button only shows a message.
				if (GameState.BuildedObjects.ContainsKey(diagRoomInfo.Tag) && GameState.BuildedObjects[diagRoomInfo.Tag] > 0)
				{
					clientServicePanelData.standardButtonData.isGrayscale = true;
					clientServicePanelData.standardButtonData.onClick = () =>
					{
						MessageController.instance.ShowMessage(ScriptLocalization.Get("BUILD_TREATMENT_FROM_CLIENT_CARD_IN_PROGRESS"));
					};
				}
				else
				{
					clientServicePanelData.standardButtonData.isGrayscale = false;
					clientServicePanelData.standardButtonData.onClick = () =>
					{
						// The card is closed before the room is placed, so placement is not under
						// the popup.
						Exit();
						// SingleOrDefault throws if more than one shop item has this tag. It
						// returns null when none has it, and then nothing is placed.
						var objectToAdd = HospitalAreasMapController.Map.shopItems.Where(x => ((ShopRoomInfo)x.infos).Tag == diagRoomInfo.Tag).SingleOrDefault();
						if (objectToAdd != null)
						{
							HospitalAreasMapController.Map.GenerateSimpleRotatableItem(objectToAdd, Rotation.North, Vector2i.empty);
							NotificationCenter.Instance.BuildingToMapAdded.Invoke(new RotationNotificationEventArgs(objectToAdd, 0, 0));
						}
					};
				}

				clientServicePanelsManager.AddView(clientServicePanelData);
			}
		}

		/// <summary>
		/// Fills the products layout: one slot per required cure, up to itemSlotCount, each showing
		/// stock and required count. It then sets the send button by room queue and guest queue.
		/// </summary>
		private void DiagnoseStageBeautyPackElementCard(BeautyPackElement beautyPackElement,
			ClientServicePanelData clientServicePanelData, int serviceTotalTimeValue)
		{
			clientServicePanelData.viewStrategy =
				new ProductsClientServicePanelViewStrategy();
			clientServicePanelData.requiredItemsSlotsData = new ClientServicePanelSlotData[itemSlotCount];
			for (int i = 0; i < itemSlotCount; i++)
			{
				ClientServicePanelSlotData tmpSlot = new ClientServicePanelSlotData();
				// Cures beyond itemSlotCount are not shown; slots beyond the cure count are empty.
				if (i < beautyPackElement.requiredCures.Count)
				{
					var medicineRef = beautyPackElement.requiredCures[i].Med.GetMedicineRef();
					tmpSlot.isEmpty = false;
					tmpSlot.itemSprite = ResourcesHolder.Get().GetSpriteForCure(medicineRef);
					tmpSlot.currentItemsCount = GameState.Get().GetCureCount(medicineRef);
					tmpSlot.requiredItemsCount = beautyPackElement.requiredCures[i].Amount;
					tmpSlot.toolTipData = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<Transform>().localScale)
					{
						toolTipType = ToolTipType.MedicineDescription,
						MedicineSourceKey =
							ResourcesHolder.Get().GetMedicineInfos(medicineRef).producedIn != null ? ResourcesHolder.Get().GetMedicineInfos(medicineRef).producedIn.ShopTitle : null,
						ToolTipTitleKey = ResourcesHolder.Get().GetMedicineInfos(medicineRef).Name,
						ItemProductionTimeText = TimeHelper.GetFormattedTime((int)ResourcesHolder.Get().GetMedicineInfos(medicineRef).ProductionTime),
						ItemAmountInStorage = GameState.Get().GetCureCount(medicineRef)
					};
					// tmpSlot is declared inside the loop, so each slot's tooltip handlers capture
					// their own slot.
					tmpSlot.onPointerDown = () =>
					{
						ToolTipController.Instance.ShowToolTip(tmpSlot.toolTipData);
					};
					tmpSlot.onPointerUp = () =>
					{
						ToolTipController.Instance.HideToolTip();
					};
				}
				else
				{
					tmpSlot.isEmpty = true;
					tmpSlot.itemSprite = null;
				}
				clientServicePanelData.requiredItemsSlotsData[i] = tmpSlot;
			}
			clientServicePanelData.greenButtonData.buttonText = UIController.GetFormattedShortTime(serviceTotalTimeValue);
			clientServicePanelData.greenButtonData.leftIconSprite = ResourcesHolder.Get().clientCardTimeIcon;
			// Sending is possible only while the room's queue is below MaxQueueSize and the
			// guest's own queue value is 0. A full queue greys the button with TREATMENT_BUSY.
			if (HospitalDataHolder.Instance.ReturnDiseaseQueue(beautyPackElement.DiagRoom).Count < HospitalDataHolder.Instance.MaxQueueSize)
			{
				if (info.GetCurrentDiagRoomQueueForPatient() == 0)
				{
					clientServicePanelData.greenButtonData.buttonType = ButtonUI2.ButtonType.iconLabelIcon;
					clientServicePanelData.greenButtonData.rightIconSprite = ResourcesHolder.Get().clientCardArrowIcon;
					clientServicePanelData.greenButtonData.isGrayscale = false;
					clientServicePanelData.serviceStateText = ScriptLocalization.Get("SEND_GUEST_TO_TREATMENT_ROOM");
					clientServicePanelData.greenButtonData.onClick = () =>
					{
						SendClientToBeautyRoom(beautyPackElement, info);
					};
				}
				else
				{
					clientServicePanelData.greenButtonData.buttonType = ButtonUI2.ButtonType.iconLabel;
					clientServicePanelData.greenButtonData.rightIconSprite = null;
					clientServicePanelData.greenButtonData.isGrayscale = true;
					clientServicePanelData.serviceStateText = ScriptLocalization.Get("GUEST_ALREADY_IN_TREATMENT_ROOM_ON_GRAY_PANEL");
					clientServicePanelData.greenButtonData.onClick = () =>
					{
						MessageController.instance.ShowMessage(ScriptLocalization.Get("GUEST_ALREADY_IN_TREATMENT_ROOM_ON_PANEL"));
					};
				}
			}
			else
			{
				clientServicePanelData.greenButtonData.buttonType = ButtonUI2.ButtonType.iconLabel;
				clientServicePanelData.greenButtonData.rightIconSprite = null;
				clientServicePanelData.greenButtonData.isGrayscale = true;
				clientServicePanelData.serviceStateText = ScriptLocalization.Get("TREATMENT_BUSY");
				clientServicePanelData.greenButtonData.onClick = () =>
				{
					MessageController.instance.ShowMessage(ScriptLocalization.Get("CANT_SEND_TO_TREATMENT_ROOM"));
				};
			}
		}

		/// <summary>
		/// Healed elements: an uncollected reward gets a collect button; a collected one gets the
		/// collected layout with no state text.
		/// </summary>
		private void SetCollectReward(ClientServicePanelData clientServicePanelData,
			BeautyPackElement beautyPackElement)
		{
			if (!beautyPackElement.IsRewardCollected)
			{
				clientServicePanelData.greenButtonData.buttonText = ScriptLocalization.Get("COLLECT_REWARD_FROM_CLIENT_CARD");
				clientServicePanelData.serviceStateText = ScriptLocalization.Get("REWARD_EARNED");
				clientServicePanelData.greenButtonData.onClick = () =>
				{
					// After collecting, CheckRewardsAvailable reports whether treatment is done
					// and all services are collected. When not all are collected, DeclineClient is
					// called with the negation of wasTreatmentDone before the card closes.
					CollectReward(beautyPackElement, UIInputManager.GetUIInputPosition());
					ReferenceHolder.Get().clientController.CheckRewardsAvailable(info, out var wasTreatmentDone, out var allServicesCollected);
					if (!allServicesCollected)
					{
						ReferenceHolder.Get().clientController.DeclineClient(info, !wasTreatmentDone);
					}
					Exit();
				};
				clientServicePanelData.viewStrategy = new RewardClientServicePanelViewStrategy();
			}
			else
			{
				clientServicePanelData.serviceStateText = string.Empty;
				clientServicePanelData.viewStrategy =
					new RewardCollectedClientServicePanelViewStrategy();
			}
		}

		/// <summary>
		/// Cleanup when the card is hidden: unsubscribes, stops the timer, unblocks camera input
		/// and restores the zoom under the same level rule as InitializeUI.
		/// </summary>
		private void OnDisable()
		{
			RemoveListners();
			KillCoroutine();

			ReferenceHolder.Get().engine.MainCamera.BlockUserInput = false;
			if (GameState.Get().actualLevel > 2)
			{
				ZoomOut();
			}

			Exit();
		}

		public override void Exit()
		{
			UIManager.onClosePanel(UiPanel.ClientCardNew);
		}

		/// <summary>
		/// Saves the camera's MinZoom and current zoom once, lowers MinZoom, zooms to popUpZoom
		/// over zoomTime, then turns zoom off so the player cannot zoom while the card is open.
		/// </summary>
		private void ZoomIn()
		{
			if (prevMinZoom == 0)
			{
				prevMinZoom = ReferenceHolder.Get().engine.MainCamera.MinZoom;
			}

			prevZoomEnabled = ReferenceHolder.Get().engine.MainCamera.Settings.ZoomEnabled = true;

			if (startingZoom == -1f)
			{
				startingZoom = ReferenceHolder.Get().engine.MainCamera.GetZoom();
			}

			ReferenceHolder.Get().engine.MainCamera.MinZoom = minZoom;
			ReferenceHolder.Get().engine.MainCamera.SmoothZoom(popUpZoom, zoomTime, true, false);
			ReferenceHolder.Get().engine.MainCamera.Settings.ZoomEnabled = false;
		}

		/// <summary>
		/// Turns zoom back on to the saved setting and zooms back to startingZoom. MinZoom is
		/// restored only after zoomTime, so the smooth zoom-out is not clamped while it runs.
		/// </summary>
		private void ZoomOut()
		{
			ReferenceHolder.Get().engine.MainCamera.Settings.ZoomEnabled = prevZoomEnabled;
			ReferenceHolder.Get().engine.MainCamera.SmoothZoom(startingZoom, zoomTime, false, false);
			Timing.RunCoroutine(DelayZoomOut(zoomTime, prevMinZoom));
			// Resetting the sentinel lets the next ZoomIn save a fresh starting zoom.
			startingZoom = -1f;
		}

		/// <summary>
		/// Waits for the zoom-out to finish, then restores the saved MinZoom and enables camera
		/// zoom.
		/// </summary>
		public IEnumerator<float> DelayZoomOut(float delay, float prevMinZoom)
		{
			yield return Timing.WaitForSeconds(delay);
			ReferenceHolder.Get().engine.MainCamera.MinZoom = prevMinZoom;
			prevMinZoom = 0;
			ReferenceHolder.Get().engine.MainCamera.Settings.ZoomEnabled = true;
		}

		private void ClearData()
		{
			KillCoroutine();
			ClientServicePanelsManager clientServicePanelsManager = clientCardController.GetClientServicePanelsManager();
			clientServicePanelsManager.ClearScroll();
		}

		/// <summary>
		/// Walks beds forward from the current one, wrapping to 0 at the end. It stops at the first
		/// occupied, non-reserved bed with a patient whose treatment is not done, and shows that
		/// guest. The walk ends after coming back to the starting bed.
		/// </summary>
		private void SetNextAvailableClient()
		{
			int bedsAmount = HospitalAreasMapController.Map.hospitalBedSystem.Beds.Count;
			if (bedsAmount != 0)
			{
				HospitalCharacterInfo newInfo = null;
				int startId = selectedBedID;
				int nextId = selectedBedID + 1;
				// Example with 4 beds and current bed 3: nextId wraps to 0 and the search checks
				// beds 0, 1 and 2.
				if (nextId >= bedsAmount)
					nextId = 0;
				while (nextId != startId)
				{
					int bedStatus = HospitalAreasMapController.Map.hospitalBedSystem.GetBedStatusForID(nextId);
					var nextPatient = HospitalAreasMapController.Map.hospitalBedSystem.Beds[nextId].patient;
					// Empty and reserved beds are skipped, and so are beds without a patient
					// object.
					if (bedStatus != PatientBed.Empty && bedStatus != PatientBed.Reserved
					    && nextPatient != null)
					{
						ReferenceHolder.Get().clientController.CheckRewardsAvailable(nextPatient.GetHospitalCharacterInfo(),
							out var wasTreatmentDone, out var allServicesCollected);
						if (!wasTreatmentDone)
						{
							newInfo = nextPatient.GetHospitalCharacterInfo();
							// A different guest starts with the discard warning armed again.
							blockDiscard = true;
							SetClientData(newInfo, nextId);
							CameraMovement(CameraMoveType.move, nextId);
							break;
						}
					}
					nextId++;
					if (nextId >= bedsAmount)
						nextId = 0;

				}
			}
			else
			{
				// With no beds at all the card closes.
				Exit();
			}
		}
		/// <summary>
		/// Same search as SetNextAvailableClient but backwards, wrapping from index 0 to the last
		/// bed.
		/// </summary>
		private void SetPreviousAvailableClient()
		{
			int bedsAmount = HospitalAreasMapController.Map.hospitalBedSystem.Beds.Count;
			if (bedsAmount != 0)
			{
				HospitalCharacterInfo newInfo = null;
				int startId = selectedBedID;
				int prevId = selectedBedID - 1;
				// Example with 4 beds and current bed 0: prevId starts at 3 and the search checks
				// 3, 2 and 1.
				if (prevId < 0)
					prevId = bedsAmount - 1;
				while (prevId != startId)
				{
					int bedStatus = HospitalAreasMapController.Map.hospitalBedSystem.GetBedStatusForID(prevId);
					if (bedStatus != PatientBed.Empty && bedStatus != PatientBed.Reserved)
					{
						var prevPatient = HospitalAreasMapController.Map.hospitalBedSystem.Beds[prevId].patient;
						if (prevPatient != null)
						{
							ReferenceHolder.Get().clientController.CheckRewardsAvailable(prevPatient.GetHospitalCharacterInfo(),
								out var wasTreatmentDone, out var allServicesCollected);
							if (!wasTreatmentDone)
							{
								newInfo = prevPatient.GetHospitalCharacterInfo();
								blockDiscard = true;
								SetClientData(newInfo, prevId);
								CameraMovement(CameraMoveType.move, prevId);
								break;
							}
						}
					}
					prevId--;

					if (prevId < 0)
						prevId = bedsAmount - 1;
				}
			}
			else
			{
				Exit();
			}
		}
		
		/// <summary>
		/// Counts beds that would be stops for the previous and next arrows. An occupied bed counts
		/// when its patient's treatment is not done, or when the bed has no patient object.
		/// </summary>
		private int GetAllAvailableClients()
		{
			int availableClients = 0;
			int bedsAmount = HospitalAreasMapController.Map.hospitalBedSystem.Beds.Count;
			if (bedsAmount != 0)
			{
				for (int i = 0; i < bedsAmount; i++)
				{
					int bedStatus = HospitalAreasMapController.Map.hospitalBedSystem.GetBedStatusForID(i);
					if (bedStatus == PatientBed.Occupied)
					{
						if (HospitalAreasMapController.Map.hospitalBedSystem.Beds[i].patient != null)
						{
							ReferenceHolder.Get().clientController.CheckRewardsAvailable(
								HospitalAreasMapController.Map.hospitalBedSystem.Beds[i].patient.GetHospitalCharacterInfo(),
								out var wasTreatmentDone, out var allServicesCollected);
							if (!wasTreatmentDone)
								availableClients++;
						}
						else
							availableClients++;
					}
				}
			}

			return availableClients;
		}

		/// <summary>
		/// Sends the guest to the element's room in two passes. The first pass (checkResources
		/// true) checks medicine stock and, by calling itself with false, moves straight on or goes
		/// through the not-enough-resources popup. The second pass removes the cures, plays the
		/// item animations, hands the guest to the client controller and closes the card.
		/// </summary>
		private void SendClientToBeautyRoom(BeautyPackElement beautyPackElement, HospitalCharacterInfo info, bool checkResources = true)
		{
			// A tutorial condition can stop the send entirely.
			if (!TutorialConditions_MBF.IsFulfilled(new SendToBeautyRoomTutorialCondition(info)))
			{
				return;
			}

			// When info is given, the send goes ahead only if the guest's status is BeautyRoom or
			// Healed.
			if (info != null &&
			    (info.GetComponent<IDiagnosePatient>().GetCharacterStatus() != CharacterStatus.BeautyRoom &&
			     info.GetComponent<IDiagnosePatient>().GetCharacterStatus() !=
			     CharacterStatus.Healed))
			{
				return;
			}

			if (checkResources)
			{
				UseResourcesForSendingToBeautyRoom(beautyPackElement, (List<IMissingResource> available) =>
				{
					SendClientToBeautyRoom(beautyPackElement, info, false);
				}, (List<IMissingResource> missing) =>
				{
					NotEnoughResourcesInitializer component =
						UIManager.onGetPanelReference(UiPanel.NotEnoughResourcesPopup).GetComponent<NotEnoughResourcesInitializer>();
					// The popup's confirm callback re-enters with checkResources false, so the
					// missing items are taken as handled there and only stock is removed here.
					component.Open(info, missing, true, () =>
					{
						SendClientToBeautyRoom(beautyPackElement, info, false);
					}, null, () => { });
					UIManager.onShowPanel(UiPanel.NotEnoughResourcesPopup);
				});
			}
			else
			{
				float time = 0;
				int count = 0;
				foreach (var beautyPackElementRequiredCure in beautyPackElement.requiredCures)
				{
					var medicineAmount = beautyPackElementRequiredCure.Amount;
					int cureToRemove = medicineAmount;
					EconomySource source = EconomySource.Treatment;
					// Pack size sets the economy source: 2 elements use MediumBox, 3 use BigBox,
					// and any other count uses Treatment. CollectReward uses the same mapping.
					switch (info.BeautyPack.ElementsCounter)
					{
						case 2: source = EconomySource.MediumBox; break;
						case 3: source = EconomySource.BigBox; break;
					}

					// A zero or negative amount removes nothing, but the item animation below
					// still plays.
					if (cureToRemove > 0)
						GameState.Get().GetCure(
							beautyPackElementRequiredCure.Med.GetMedicineRef(),
							cureToRemove,
							source);
					count++;
					// Each cure's animation starts 0.4 s after the one before it: the first at 0.4
					// s, the second at 0.8 s.
					time = count * 0.4f;
					ReferenceHolder.Get().giftSystem.CreateItemUsed(
						info.transform.position, medicineAmount, time, Vector2.zero,
						Vector2.zero, ResourcesHolder.Get().GetSpriteForCure(beautyPackElementRequiredCure.Med.GetMedicineRef()));
				}

				ReferenceHolder.Get().clientController.SendClientToBeautyRoom(info, beautyPackElement);
				Exit();
			}
		}

		/// <summary>
		/// Sorts the element's required cures by current stock. If any is short, only the missing
		/// list goes to onResourceMissing; otherwise the available list goes to
		/// onResourceAvailable. With no cures, or no beauty pack on info, both lists stay empty and
		/// onResourceAvailable runs.
		/// </summary>
		private void UseResourcesForSendingToBeautyRoom(
			BeautyPackElement beautyPack, ActionResourceUse onResourceAvailable,
			ActionResourceUse onResourceMissing)
		{
			int medicineAmount;
			int current;

			List<IMissingResource> mediciensMissing = new List<IMissingResource>();
			List<IMissingResource> mediciensAvailable = new List<IMissingResource>();

			if (info.BeautyPack != null && beautyPack.requiredCures != null)
			{
				foreach (var beautyPackElementRequiredCure in beautyPack.requiredCures)
				{
					medicineAmount = beautyPackElementRequiredCure.Amount;
					current = GameState.Get().GetCureCount(beautyPackElementRequiredCure.Med.GetMedicineRef());
					// A missing entry records the shortfall. For example, 3 required with 1 in
					// stock is recorded as 2 missing.
					if (medicineAmount > current)
						mediciensMissing.Add(new MissingMedicine(beautyPackElementRequiredCure.Med, medicineAmount - current, MissingResoucesCategory.Treatment.ToString(), beautyPack.DiagRoom.ToString()));
					else
					{
						// An available entry records the full stock count, not the required
						// amount.
						mediciensAvailable.Add(new MissingMedicine(beautyPackElementRequiredCure.Med, current, MissingResoucesCategory.Treatment.ToString(), beautyPack.DiagRoom.ToString()));
					}
				}
			}

			if (mediciensMissing.Count > 0)
			{
				onResourceMissing(mediciensMissing);
			}
			else
			{
				onResourceAvailable(mediciensAvailable);
			}
		}
		/// <summary>
		/// Grants the experience and coin rewards, marks them collected and redraws the card.
		/// Calling it again for the same element does nothing once the reward is collected.
		/// </summary>
		private void CollectReward(BeautyPackElement beautyPack, Vector2 position)
		{
			if (!beautyPack.IsRewardCollected)
			{
				EconomySource source = EconomySource.Treatment;
				switch (info.BeautyPack.ElementsCounter)
				{
					case 2: source = EconomySource.MediumBox; break;
					case 3: source = EconomySource.BigBox; break;
				}
				var rewardExp = (int)beautyPack.ExpReward;


				// The resource is added with the last argument false, and the displayed counter is
				// updated in the callback given to the gift particle.
				GameState.Get().AddResource(ResourceType.Exp, (rewardExp), source, false);
				ReferenceHolder.Get().giftSystem.CreateGiftParticleUI(GiftType.Exp, position, rewardExp, 0, 1.75f, Vector3.one, new Vector3(1.0f, 1.0f, 1.0f), null, null, delegate ()
				{
					GameState.Get().UpdateCounter(ResourceType.Exp, rewardExp);
				});
				var rewardCoins = (int)beautyPack.CoinReward;
				GameState.Get().AddResource(ResourceType.Coin, rewardCoins, source, false);
				ReferenceHolder.Get().giftSystem.CreateGiftParticleUI(GiftType.Coin, position, rewardCoins, 0, 1.75f, Vector3.one, new Vector3(1.0f, 1.0f, 1.0f), null, null, delegate ()
				{
					GameState.Get().UpdateCounter(ResourceType.Coin, rewardCoins);
				});

				beautyPack.SetRewardAsCollected();
				// The card is rebuilt right away so the element switches to the collected layout.
				SetClientData(info, selectedBedID);
			}
		}

		/// <summary>
		/// Collects the reward of every Healed element of the current guest. CollectReward skips
		/// rewards already collected and rebuilds the card after each one it grants.
		/// </summary>
		private void CollectAllRewards()
		{
			if (info != null)
			{
				var beautyPackElements = info.BeautyPack.GetAllBeautyPackElements();
				if (beautyPackElements != null && beautyPackElements.Count > 0)
				{
					for (int i = 0; i < beautyPackElements.Count; i++)
					{
						if (beautyPackElements[i].diagnoseStage == DiagnoseStage.Healed)
						{
							CollectReward(beautyPackElements[i], UIInputManager.GetUIInputPosition());
						}
					}
				}
			}
		}

		/// <summary>
		/// The diamond price comes from remaining time over total time for the room the patient is
		/// in. The price is checked against the diamond balance. With enough diamonds the treatment
		/// is sped up, the spend animation plays and the card is rebuilt. Otherwise the diamonds
		/// section of the shop opens.
		/// </summary>
		private void SpeedUpCurrentClientHealing(HospitalCharacterInfo info)
		{
			if (info != null)
			{
				var diag = HospitalDataHolder.Instance.ReturnPatientDiagnosisRoom(patient);
				int serviceOngoingTimeValue = (int)patient.GetCurrentDiagnoseTime();

				float treatmentTime = info.GetTotalTreatTime(diag);
				int cost = DiamondCostCalculator.GetCostForAction(treatmentTime - serviceOngoingTimeValue, treatmentTime, "");

				if (GameState.Get().DiamondAmount >= cost)
				{
					ReferenceHolder.Get().clientController.SpeedUpHealingClientInBeautyRoom(patient, diag);
					ReferenceHolder.Get().giftSystem.CreateItemUsed(Input.mousePosition, cost, 0, Vector2.zero,
						Vector2.zero, ReferenceHolder.Get().giftSystem.particleSprites[1], false);
					SetClientData(info, selectedBedID);
				}
				else
				{
					AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds;
					UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>().Open(IAPShopSection.sectionDiamonds, () => {}, true);
					UIManager.onShowPanel(UiPanel.IAPShopPopup);
				}
			}
		}
		
		/// <summary>
		/// Returns the last view in the panel list when it is a ClientServicePanelController, and
		/// null otherwise.
		/// </summary>
		private ClientServicePanelController GetLastChapterViewElement(ClientServicePanelsManager clientServicePanelsManager)
		{
			var view = clientServicePanelsManager.GetView(clientServicePanelsManager.GetViewSize() - 1);
			if (view != null && view is ClientServicePanelController clientServicePanelController)
			{
				return clientServicePanelController;
			}

			return null;
		}

		private void Addlisteners()
		{
			RemoveListners();
			ReferenceHolder.Get().clientController.OnClientRefresh += ClientController_OnClientRefresh;
		}

		private void RemoveListners()
		{
			ReferenceHolder.Get().clientController.OnClientRefresh -= ClientController_OnClientRefresh;
		}

		/// <summary>
		/// The argument is ignored: any client refresh rebuilds the card for whichever guest is
		/// shown.
		/// </summary>
		private void ClientController_OnClientRefresh(HospitalCharacterInfo client = null)
		{
			if (info != null)
			{
				SetClientData(info, selectedBedID);
			}
		}

		/// <summary>
		/// Refreshes the progress bar every 0.1 s from the patient's elapsed and total time,
		/// rereading both each tick. It ends once elapsed time reaches the total. The bar id
		/// returned by SetBar is stored back on the patient for the next tick.
		/// </summary>
		public IEnumerator<float> CountRemainingTime(ProgressBarUI progressBarUI)
		{
			var room = HospitalDataHolder.Instance.ReturnPatientDiagnosisRoom(patient);
			float currentTime = patient.GetCurrentDiagnoseTime();
			float totalTime = patient.GetHospitalCharacterInfo().GetTotalTreatTime(room);

			while (currentTime < totalTime)
			{
				currentTime = patient.GetCurrentDiagnoseTime();
				totalTime = patient.GetHospitalCharacterInfo().GetTotalTreatTime(room);
				patient.SetProgresBarID(progressBarUI.SetBar((int)currentTime, (int)totalTime,
					ProgressBarUI.progressBarType.time, patient.GetProgresBarID(), false));
				yield return Timing.WaitForSeconds(0.1f);
			}
		}

		/// <summary>
		/// Stops the timer coroutine, if any, and clears the handle so a second call does nothing.
		/// </summary>
		public void KillCoroutine()
		{
			if (countCoroutine != null)
			{
				Timing.KillCoroutine(countCoroutine);
				countCoroutine = null;
			}
		}

		/// <summary>
		/// Scales zoomOffset by the screen aspect ratio. On a 1920x1080 screen the ratio is about
		/// 1.78, so the offset grows by that factor.
		/// </summary>
		private Vector3 CalculateZoomOffset()
		{
			float ratio = (float)Screen.width / Screen.height;
			return zoomOffset * ratio;
		}

		/// <summary>
		/// Runs only from level 1. The move case glides the camera over 0.5 s to the bed's position
		/// plus the aspect-scaled offset.
		/// </summary>
		private void CameraMovement(CameraMoveType cameraMove, int bedId = 0)
		{
			if (GameState.Get().actualLevel > 0)
			{

				switch (cameraMove)
				{
					case CameraMoveType.zoomIn:

						ZoomIn();
						break;
					case CameraMoveType.zoomOut:

						ZoomOut();
						break;
					case CameraMoveType.move:
						ReferenceHolder.Get().engine.MainCamera.SmoothMoveToPoint(HospitalAreasMapController.Map.hospitalBedSystem.Beds[bedId].bed.gameObject.transform.position + CalculateZoomOffset(), 0.5f, false, false, 7);

						break;
				}
			}
		}
	}
}
