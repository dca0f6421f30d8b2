/*
 * Builds and drives the customer card panel for the client lying in a chosen bed. InitializeUI
 * resets the card state, subscribes to the client controller's refresh event and calls
 * SetClientData. SetClientData gathers the client's name, avatar, discard button, navigation
 * arrows, service bookmarks and package tooltip into one CustomerCardData and hands it to
 * customerCardController. Turning a bookmark on calls SetServiceInfoPanel, which builds the info
 * panel for that beauty-pack element; its action button sends the client, shows progress, collects
 * a reward or builds a missing room, depending on the element's stage. The fields info, patient,
 * selectedBedID, currentCard and blockDiscard carry this state between rebuilds. Sending a client
 * and collecting rewards both change game state and then rebuild or close the card, and OnDisable
 * undoes the subscription, the countdown coroutine and the camera input block.
 */
using Hospital;
using I2.Loc;
using IsoEngine;
using SimpleUI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using BadgeSystem;
using System.Linq;
using ScriptableObjectArchitecture;
using MireTra;

namespace MyBeautyFactory
{
    public class CustomerCardInitializer : UIInitializer
    {
        /// <summary>
        /// Localization terms. Most are passed to ScriptLocalization.Get; PROGRESS and
        /// REWARD_EARNED are assigned as they stand to treatmentInfoLeftTerm of the info panel
        /// data.
        /// </summary>
        public const string CANT_DISMISS = "CANT_DISMISS_GUEST";
        public const string VIEW = "TREATMENT_VIEW";
        public const string BUILD = "BUILD_TREATMENT_FROM_CLIENT_CARD";
        public const string REWARD_EARNED = "TREATMENT_COMPLETED";
        public const string COLLECT = "COLLECT_REWARD_FROM_CLIENT_CARD";
        public const string PROGRESS = "CC_IN_PROGRESS";
        public const string IN_OTHER = "GUEST_ALREADY_IN_TREATMENT_ROOM_ON_PANEL";
        public const string CANT_SEND = "CANT_SEND_TO_TREATMENT_ROOM";
        public const string SEND = "SEND_GUEST_TO_TREATMENT_ROOM";

        /// <summary>
        /// The view that takes CustomerCardData and supplies the bookmark toggle group, the
        /// bookmark views, the service info panel and the action button.
        /// </summary>
        [SerializeField]
        private CustomerCardController customerCardController;
        /// <summary>
        /// Inspector sprite references whose Value is read while the info panel is built: view for
        /// an element in progress, buy for Build, collect for Collect and send for Send.
        /// </summary>
        [SerializeField]
        private SpriteReference viewIcon;
        [SerializeField]
        private SpriteReference buyIcon;
        [SerializeField]
        private SpriteReference collectIcon;
        [SerializeField]
        private SpriteReference sendIcon;

        [SerializeField]
        private int itemSlotCount = 6;
        /// <summary>
        /// SetServiceBookmarksData always builds exactly this many bookmarks, each filled, empty or
        /// locked. currentCard is later used as a view index, so it has to stay below this count.
        /// </summary>
        [SerializeField]
        private int treatmentSlots = 3;

        /// <summary>
        /// Set by SetClientData. patient is the IDiagnosePatient component of info. Handlers built
        /// from these fields read whichever client is current at the moment they run.
        /// </summary>
        private IDiagnosePatient patient;
        private HospitalCharacterInfo info;
        /// <summary>
        /// Index into hospitalBedSystem.Beds of the client on the card. It is -1 after
        /// InitializeUI, so the first SetClientData sees a bed change and blocks camera input. It
        /// is also the start point for the previous and next searches.
        /// </summary>
        private int selectedBedID;
        /// <summary>
        /// Handle of the progress-bar countdown. At most one runs, because every start goes through
        /// KillCountingCoroutine first.
        /// </summary>
        private Coroutine countCoroutine;

        /// <summary>
        /// Two-step discard. The first press only shows a warning and clears the flag, and the
        /// second press discharges the client. InitializeUI and client navigation set it back to
        /// true.
        /// </summary>
        bool blockDiscard = true;

        /// <summary>
        /// Bookmark index to open. -1 means GetBookmarkToOpenID chooses one on the next
        /// SetClientData. Any other value is kept across rebuilds from refreshes and reward
        /// collection, and SetServiceInfoPanel updates it whenever a bookmark is turned on.
        /// </summary>
        int currentCard = -1;

        /// <summary>
        /// Teardown when the panel is hidden. Unsubscribing stops refresh events from rebuilding a
        /// hidden card, and the camera input block set in SetClientData is released here.
        /// </summary>
        private void OnDisable()
        {
            RemoveListners();
            KillCountingCoroutine();
            ReferenceHolder.Get().engine.MainCamera.BlockUserInput = false;
            Exit();
        }

        /// <summary>
        /// Only raises onClosePanel for ClientCardNew. Every path that leaves the card, including
        /// OnDisable, goes through this method.
        /// </summary>
        public override void Exit()
        {
            UIManager.onClosePanel.Invoke(UiPanel.ClientCardNew);
        }

        /// <summary>
        /// Entry point for opening the card on bedId. The three resets make this call behave as a
        /// fresh opening: the camera is blocked, a bookmark is chosen automatically and the discard
        /// warning is armed.
        /// </summary>
        public void InitializeUI(HospitalCharacterInfo info, int bedId, DiagRoomType roomType = DiagRoomType.Default)
        {
            selectedBedID = -1;
            currentCard = -1;

            blockDiscard = true;

            // Addlisteners removes the handler before adding it, so repeated InitializeUI calls
            // leave a single subscription.
            Addlisteners();

            SetClientData(info, bedId, roomType);
            // bedId indexes Beds directly, with no range check. The camera glides to that bed over
            // 0.5.
            ReferenceHolder.Get().engine.MainCamera.SmoothMoveToPoint(HospitalAreasMapController.Map.hospitalBedSystem.Beds[bedId].bed.gameObject.transform.position, 0.5f);
        }

        /// <summary>
        /// Exposes the card's action button as a GameObject for callers outside this class.
        /// </summary>
        public GameObject GetClientActionButton()
        {
            return customerCardController.GetActionButton().gameObject;
        }

        /// <summary>
        /// Searches the required-medicine views on the card for the icon whose sprite name equals
        /// the name of the sprite ResourcesHolder returns for medicine. The match is by name, not
        /// by reference. Views without an icon are skipped, and null is returned when nothing
        /// matches.
        /// </summary>
        public Image GetServiceMedicine(MedicineRef medicine)
        {
            var serviceReqs = customerCardController.GetRequiredMedicinesList();
            var views = serviceReqs.GetViews();

            foreach (var item in views)
            {
                var itemPopup = item.GetPopup();

                if (itemPopup.medicineIcon == null)
                {
                    continue;
                }

                if (itemPopup.medicineIcon.sprite.name == ResourcesHolder.Get().GetSpriteForCure(medicine).name)
                {
                    return itemPopup.medicineIcon;
                }
            }

            return null;
        }


        /// <summary>
        /// Rebuilds the whole card. ClearData always stops the countdown first, so only an info
        /// panel built during this call can start it again. When info is null, only the countdown
        /// stop, the camera block and the bed ID update take place, and the card is not rebuilt.
        /// </summary>
        public void SetClientData(HospitalCharacterInfo info, int bedId, DiagRoomType roomType = DiagRoomType.Default)
        {
            ClearData();

            if (selectedBedID != bedId)
            {
                ReferenceHolder.Get().engine.MainCamera.BlockUserInput = true;
            }
            selectedBedID = bedId;

            if (info != null)
            {
                this.info = info;

                patient = info.GetComponent<IDiagnosePatient>();

                GameObject clientAvatarPrefab;

                // A female client gets FemaleCustomerAvatar; any other sex value falls back to
                // MaleCustomerAvatar.
                if (patient.GetHospitalCharacterInfo().Sex == CharacterSex.female)
                {
                    clientAvatarPrefab = ResourcesHolder.Get().FemaleCustomerAvatar;
                }
                else
                {
                    clientAvatarPrefab = ResourcesHolder.Get().MaleCustomerAvatar;
                }

                // Gift icon from the element count: 1 or less gives no icon, 2 gives BoxTier2, and
                // 3 or more gives BoxTier3.
                var badgeCounter = info.BeautyPack.ElementsCounter;

                // The name joins two localization terms, "PATIENT_NAME/"+Name and
                // "PATIENT_SURNAME/"+Surname, with a space. The navigation callbacks start as null
                // and are wired only further down.
                CustomerCardData customerCardData = new CustomerCardData
                {
                    customerName = ScriptLocalization.Get("PATIENT_NAME/" + info.Name) + " " + ScriptLocalization.Get("PATIENT_SURNAME/" + info.Surname),
                    customerInfo = info.GetOccupationString(),
                    customerAvatarData = patient.GetHospitalCharacterInfo().GetCustomerAvatarData(false),
                    customerAvatarPrefab = clientAvatarPrefab,
                    giftIconSprite = badgeCounter > 1 ? ResourcesHolder.Get().badgeSystemData.GetBadgeIcon(badgeCounter == 2 ? BadgeIconTypes.BoxTier2 : BadgeIconTypes.BoxTier3) : null,
                    onPreviousCustomerButtonClicked = null,
                    onNextCustomerButtonClicked = null,
                    onCloseButtonClicked = () =>
                    {
                        Exit();
                    }
                };

                // The tutorial database is looked up at index counter-1 for the room's tag; a
                // counter of 1 reads index 0. When a pack is defined there, the discard button is
                // grayscale with no click handler.
                var hospitalPatient = info.GetComponent<IHospitalPatient>();
                var currentCounter = GameState.Get().GetRelaxRoomRandomizedCounter(hospitalPatient.GetRoom().Tag);

                var hasDefinedPack = TutorialController_MBF.Instance.Database.GetBeautyPack(currentCounter - 1, hospitalPatient.GetRoom().Tag) != null;

                // Only a client that is in no diagnostic queue gets a working discard button. A
                // queued client gets a grayscale button that only shows CANT_DISMISS.
                if (info.GetCurrentDiagRoomQueueForPatient() == DiagRoomQueueNumber.NotInQueue)
                {
                    customerCardData.discardButtonData = new ButtonUI2Data
                    {
                        buttonType = ButtonUI2.ButtonType.icon,
                        onClick = hasDefinedPack ? null : () =>
                        {
                            // The first press shows PATIENT_DISCHARGE_BLOCK and clears the flag.
                            // The second press pays out every Healed element through
                            // CollectAllRewards before DeclineClient runs, then closes the card.
                            if (blockDiscard)
                            {
                                MessageController.instance.ShowMessage(ScriptLocalization.Get("PATIENT_DISCHARGE_BLOCK"));
                                blockDiscard = false;
                                return;
                            }

                            CollectAllRewards();
                            ReferenceHolder.Get().clientController.DeclineClient(info, true, true);
                            Exit();
                        },
                        isGrayscale = hasDefinedPack
                    };
                }
                else
                {
                    customerCardData.discardButtonData = new ButtonUI2Data
                    {
                        buttonType = ButtonUI2.ButtonType.icon,
                        onClick = () =>
                        {
                            MessageController.instance.ShowMessage(ScriptLocalization.Get(CANT_DISMISS));
                        },
                        isGrayscale = true
                    };

                }

                // The arrows are wired only when GetAllAvailableClients counts two or more; with
                // zero or one, both callbacks stay null.
                if (GetAllAvailableClients() > 1)
                {
                    customerCardData.onPreviousCustomerButtonClicked = () =>
                    {
                        SetPreviousAvailableClient();
                    };

                    customerCardData.onNextCustomerButtonClicked = () =>
                    {
                        SetNextAvailableClient();
                    };
                }

                // Clients of the LevelUpServices wave use the Wave treatment type and all others
                // use Relax. The type decides the maximum service count and the unlock levels of
                // the bookmarks.
                var treatmentType = info.GetClientWaveType() == ClientWaveType.LevelUpServices ? BeautyPackConfig.TreatmentType.Wave : BeautyPackConfig.TreatmentType.Relax;
                var beautyPackElements = info.BeautyPack.GetAllBeautyPackElements();

                customerCardData.viewStrategy = new CustomerCardViewStrategy();

                customerCardData.serviceBookmarkData = SetServiceBookmarksData(
                    treatmentType,
                    beautyPackElements);

                // The gift button is visible only for packs with two or more elements.
                customerCardData.isGiftButtonVisible = beautyPackElements.Count > 1;

                // The tooltip gets RewardCollected as the current count and ElementsCounter as the
                // required count; the latter also selects the tier of the title and body keys.
                customerCardData.tooltipData = GetServicePackageTooltipData(
                    info.BeautyPack.RewardCollected,
                    info.BeautyPack.ElementsCounter
                );

                // The seen flag is set before the badge refresh is raised, so that refresh reads
                // the updated flag.
                info.WasPatientCardSeenAfterArriving = true;

                BadgeNotificationCenter.onBadgeRefreshDemand.Invoke();

                // The card is initialized before a bookmark is turned on, because
                // SetServiceBookmarkOn reaches the bookmark views through the same controller.
                customerCardController.Initialize(customerCardData);

                // currentCard is -1 only on the first build after InitializeUI; later rebuilds
                // reopen the last chosen bookmark.
                if (currentCard == -1)
                {
                    currentCard = GetBookmarkToOpenID(beautyPackElements, roomType);
                }

                SetServiceBookmarkOn(currentCard);

            }
        }

        /// <summary>
        /// The counts pass straight through. The localization keys come from LocHolder for the tier
        /// given by required.
        /// </summary>
        private ServicePackageTooltipData GetServicePackageTooltipData(int current, int required)
        {
            var tooltipData = new ServicePackageTooltipData
            {
                viewStrategy = new ServicePackageTooltipViewStrategy(),

                titleKey = ResourcesHolder.Get().LocHolder.GetServiceNameTitleForTier(required),
                infoKey = ResourcesHolder.Get().LocHolder.GetServiceNameBodyForTier(required),
                currentCount = current,
                requiredCount = required,

            };

            return tooltipData;
        }

        /// <summary>
        /// Slot i is filled when the pack has an element i. Otherwise it is empty when i is below
        /// the level's maximum service amount, and locked when it is not, carrying service number
        /// i+1. Example: treatmentSlots 3, one element and maxService 2 give filled, empty,
        /// locked(3).
        /// </summary>
        private List<ServiceBookmarkData> SetServiceBookmarksData(BeautyPackConfig.TreatmentType treatmentType, List<BeautyPackElement> beautyPackElements)
        {
            List<ServiceBookmarkData> serviceBookmarksData = new List<ServiceBookmarkData>();

            var maxService = AlgorithmHolder.GetMaxServiceAmountInPackage(treatmentType, GameState.Get().actualLevel);

            for (int i = 0; i < treatmentSlots; i++)
            {
                if (i < beautyPackElements.Count)
                {
                    // This index becomes currentCard when the bookmark's toggle turns on.
                    int locId = i;

                    serviceBookmarksData.Add(GetSingleServiceBookmarkData(beautyPackElements[i], locId));
                }
                else if(i < maxService)
                {
                    serviceBookmarksData.Add(GetEmptyServiceBookmarkData());
                }
                else
                {
                    serviceBookmarksData.Add(GetLockedServiceBookmarkData(treatmentType, i + 1));
                }
            }

            return serviceBookmarksData;
        }

        /// <summary>
        /// Rewards and icon come from the element's room info, and turning the toggle on opens that
        /// element's info panel. With the room built, a Diagnose element looks available and may be
        /// marked occupied or ready. A Healed element looks completed. Any other stage looks
        /// available and is marked in progress when the patient's diagnose time is not negative.
        /// Without the room, the element only looks available.
        /// </summary>
        private ServiceBookmarkData GetSingleServiceBookmarkData(BeautyPackElement beautyPackElement, int id)
        {
            DiagnosticRoom diagRoom = HospitalDataHolder.Instance.ReturnDiagRoom(beautyPackElement.DiagRoom);
            DiagnosticRoomInfo diagRoomInfo = HospitalAreasMapController.Map.drawerDatabase.GetDiagRoomWithType(beautyPackElement.DiagRoom);

            ServiceBookmarkData serviceBookmarkData = new ServiceBookmarkData
            {
                expAmount = (int)beautyPackElement.ExpReward,
                coinsAmount = (int)beautyPackElement.CoinReward,
                serviceIcon = diagRoomInfo.roomGfxSymbol,
                onToggleAction = (value) => {
                    if (value)
                    {
                        SetServiceInfoPanel(beautyPackElement, id);
                    }
                },
                toggleGroup = customerCardController.GetServiceBookmarksToggleGroup(),
                isToggleInteractable = true
            };

            if (HospitalDataHolder.Instance.IsDiagRoomExist(beautyPackElement.DiagRoom))
            {
                switch (beautyPackElement.diagnoseStage)
                {
                    case DiagnoseStage.Diagnose:
                        serviceBookmarkData.viewStrategy = new AvailableServiceBookmarkViewStrategy();

                        // The queue counts as full at MaxQueueSize or more; for example, 3 queued
                        // with a maximum of 3 marks the bookmark occupied. isReady is set only
                        // when the queue has space and the client is in no queue; it is true when
                        // every required cure is in stock.
                        bool isQueueFull =
                            HospitalDataHolder.Instance.ReturnDiseaseQueue(beautyPackElement.DiagRoom).Count >=
                            HospitalDataHolder.Instance.MaxQueueSize;
                        bool canGoToBeautyRoom = info.GetCurrentDiagRoomQueueForPatient() == DiagRoomQueueNumber.NotInQueue;

                        if (!isQueueFull)
                        {
                            if (canGoToBeautyRoom)
                            {
                                serviceBookmarkData.isReady = CheckIfIsReady(beautyPackElement);
                            }
                        }
                        else
                        {
                            serviceBookmarkData.isOccupied = true;
                        }

                        break;
                    case DiagnoseStage.Healed:
                        serviceBookmarkData.viewStrategy = new CompletedServiceBookmarkViewStrategy();
                        break;
                    default:
                        serviceBookmarkData.viewStrategy = new AvailableServiceBookmarkViewStrategy();

                        // The time is truncated to int. A negative value leaves isInProgress
                        // false.
                        int progress = (int)patient.GetCurrentDiagnoseTime();

                        if (progress >= 0)
                        {
                            serviceBookmarkData.isInProgress = true;
                        }
                        break;
                }
            }

            else
            {
                serviceBookmarkData.viewStrategy = new AvailableServiceBookmarkViewStrategy();
            }

            return serviceBookmarkData;
        }

        /// <summary>
        /// Builds the data for one element's info panel. With the room built, it sets the total
        /// time and then switches on the stage: Diagnose gets the send setup, Healed gets the
        /// collect setup, and every other stage gets the progress view. Without the room, the panel
        /// shows a Build button.
        /// </summary>
        private ServiceInfoPanelData GetServiceInfoPanelData(BeautyPackElement beautyPackElement)
        {
            DiagnosticRoom diagRoom = HospitalDataHolder.Instance.ReturnDiagRoom(beautyPackElement.DiagRoom);
            DiagnosticRoomInfo diagRoomInfo = HospitalAreasMapController.Map.drawerDatabase.GetDiagRoomWithType(beautyPackElement.DiagRoom);

            ServiceInfoPanelData serviceInfoPanelData = new ServiceInfoPanelData
            {
                facilityNameTerm = diagRoomInfo.ShopTitle,
                expReward = (int)beautyPackElement.ExpReward,
                coinsReward = (int)beautyPackElement.CoinReward,
                facilityImage = diagRoomInfo.ShopImage,
                actionButtonData = new ButtonUI2Data()
            };

            if (HospitalDataHolder.Instance.IsDiagRoomExist(beautyPackElement.DiagRoom))
            {
                // Computed only inside the existence check. The value is the element's total treat
                // time with the built room's mastery multiplier, truncated to whole seconds.
                int serviceTotalTimeValue = (int)beautyPackElement.GetTotalTreatTime(diagRoom.DiagnosisTimeMasteryMultiplier);

                serviceInfoPanelData.requiredTimeSeconds = serviceTotalTimeValue;

                switch (beautyPackElement.diagnoseStage)
                {
                    case DiagnoseStage.Diagnose:
                        DiagnoseStageBeautyPackElementCard(beautyPackElement, serviceInfoPanelData, serviceTotalTimeValue);
                        break;
                    case DiagnoseStage.Healed:
                        SetCollectReward(serviceInfoPanelData, beautyPackElement);
                        break;
                    default:
                        var progress = (int)patient.GetCurrentDiagnoseTime();
                        var total = patient.GetHospitalCharacterInfo().GetTotalTreatTime(diagRoom);

                        // When progress is negative, this branch sets no view strategy and leaves
                        // the default button data.
                        if (progress >= 0)
                        {
                            var hospitalPatient = info.GetComponent<IHospitalPatient>();
                            var diagPatient = info.GetComponent<IDiagnosePatient>();

                            var currentCounter = GameState.Get().GetRelaxRoomRandomizedCounter(hospitalPatient.GetRoom().Tag);
                            var definedPatientPack = TutorialController_MBF.Instance.Database.GetBeautyPack(currentCounter - 1, hospitalPatient.GetRoom().Tag);

                            serviceInfoPanelData.viewStrategy = new ProgressServiceInfoPanelViewStrategy();
                            serviceInfoPanelData.treatmentInfoLeftTerm = PROGRESS;
                            serviceInfoPanelData.actionButtonData.buttonType = ButtonUI2.ButtonType.labelIcon;
                            serviceInfoPanelData.actionButtonData.rightIconSprite = viewIcon.Value;

                            var diagRoom2 = HospitalDataHolder.Instance.GetDiagRoom(beautyPackElement.DiagRoom);
                            
                            // A patient who waits in a queue but is not the room's current patient
                            // gets a grayscale button with no click handler and the text IN_QUEUE.
                            // Otherwise the View button closes the card and calls
                            // OpenServiceScreen.
                            if (HospitalDataHolder.Instance.QueueContainsPatient(diagPatient) && diagRoom2.currentPatient != diagPatient)
                            {
                                serviceInfoPanelData.actionButtonData.isGrayscale = true;
                                serviceInfoPanelData.actionButtonData.onClick = null;
                                serviceInfoPanelData.actionButtonData.buttonText = "IN_QUEUE";

                            }
                            else
                            {
                                serviceInfoPanelData.actionButtonData.isGrayscale = false;
                                serviceInfoPanelData.actionButtonData.onClick = () => {

                                    Exit();
                                    OpenServiceScreen(patient, beautyPackElement.DiagRoom);
                                };

                                serviceInfoPanelData.actionButtonData.buttonText = ScriptLocalization.Get(VIEW);
                            }
                        }
                        break;
                }

                // The countdown starts only for stages other than Healed and Diagnose, which is
                // the in-progress branch above, whatever the progress value was.
                if (beautyPackElement.diagnoseStage != DiagnoseStage.Healed &&
                    beautyPackElement.diagnoseStage != DiagnoseStage.Diagnose)
                    StartCountingCoroutine(customerCardController.GetServiceInfoPanel().GetProgressbar());
            }
            else
            {
                serviceInfoPanelData.viewStrategy = new MissingFacilityServiceInfoPanelViewStrategy();

                serviceInfoPanelData.actionButtonData.buttonType = ButtonUI2.ButtonType.labelIcon;
                serviceInfoPanelData.actionButtonData.rightIconSprite = buyIcon.Value;
                serviceInfoPanelData.actionButtonData.buttonText = ScriptLocalization.Get(BUILD);

                // When BuildedObjects holds a positive count for the room's tag, the Build button
                // turns grayscale and only shows the in-progress message.
                if (GameState.BuildedObjects.ContainsKey(diagRoomInfo.Tag) && GameState.BuildedObjects[diagRoomInfo.Tag] > 0)
                {
                    serviceInfoPanelData.actionButtonData.isGrayscale = true;
                    serviceInfoPanelData.actionButtonData.onClick = () =>
                    {
                        MessageController.instance.ShowMessage(ScriptLocalization.Get("BUILD_TREATMENT_FROM_CLIENT_CARD_IN_PROGRESS"));
                    };
                }
                else
                {
                    serviceInfoPanelData.actionButtonData.isGrayscale = false;
                    // Build closes the card and looks for the shop item whose ShopRoomInfo tag
                    // equals the room's tag. Each entry's infos is cast to ShopRoomInfo.
                    // SingleOrDefault throws when more than one item matches and gives null when
                    // none does, and in that case nothing is placed. A match is placed facing
                    // North at Vector2i.empty, and BuildingToMapAdded is raised.
                    serviceInfoPanelData.actionButtonData.onClick = () =>
                    {
                        Exit();

                        var item = HospitalAreasMapController.Map.shopItems.Where(x => ((ShopRoomInfo)x.infos).Tag == diagRoomInfo.Tag).SingleOrDefault();

                        if (item != null)
                        {
                            HospitalAreasMapController.Map.GenerateSimpleRotatableItem(item, Rotation.North, Vector2i.empty);
                            NotificationCenter.Instance.BuildingToMapAdded.Invoke(new RotationNotificationEventArgs(item, 0, 0));
                        }
                    };
                }
            }

            return serviceInfoPanelData;
        }

        /// <summary>
        /// A slot the level allows but this pack does not use. It is non-interactable and has no
        /// rewards or callbacks.
        /// </summary>
        private ServiceBookmarkData GetEmptyServiceBookmarkData()
        {
            ServiceBookmarkData serviceBookmarkData = new ServiceBookmarkData
            {
                viewStrategy = new EmptyServiceBookmarkViewStrategy(),
                toggleGroup = customerCardController.GetServiceBookmarksToggleGroup(),
                isToggleInteractable = false
            };

            return serviceBookmarkData;
        }

        /// <summary>
        /// The unlock level comes from AlgorithmHolder for this service number. Number 2 uses the
        /// DOUBLE key and any other number the TRIPLE key; for example, 3 uses TRIPLE. A click
        /// shows the localized text with the level filled into its format placeholder.
        /// </summary>
        private ServiceBookmarkData GetLockedServiceBookmarkData(BeautyPackConfig.TreatmentType treatmentType, int serviceNumber)
        {
            var unlockLevel = AlgorithmHolder.GetLevelForServiceAmount(treatmentType, serviceNumber);
            var lockedTextKey = serviceNumber == 2 ? "DOUBLE_TREATMENT_PACK_UNLOCK" : "TRIPLE_TREATMENT_PACK_UNLOCK";
            
            ServiceBookmarkData serviceBookmarkData = new ServiceBookmarkData
            {
                viewStrategy = new LockedServiceBookmarkViewStrategy(),
                toggleGroup = customerCardController.GetServiceBookmarksToggleGroup(),
                isToggleInteractable = false,
                onClick = () => MessageController.instance.ShowMessage(string.Format(ScriptLocalization.Get(lockedTextKey), unlockLevel))
            };
            return serviceBookmarkData;
        }

        /// <summary>
        /// Only stops the countdown coroutine; SetClientData calls it before every rebuild.
        /// </summary>
        private void ClearData()
        {
            KillCountingCoroutine();
        }

        /// <summary>
        /// The panel data is built first, which may start the countdown. The id is then stored in
        /// currentCard, so later rebuilds reopen this bookmark.
        /// </summary>
        void SetServiceInfoPanel(BeautyPackElement beautyPackElement, int id)
        {
            var serviceInfoPanelData = GetServiceInfoPanelData(beautyPackElement);

            currentCard = id;
            customerCardController.GetServiceInfoPanel().Initialize(serviceInfoPanelData);
        }

        /// <summary>
        /// When the reward is uncollected, the button becomes Collect. A click pays out the element
        /// through CollectReward, which also rebuilds the card. It then calls
        /// CheckRewardsAvailable, declines the client with the inverted discard flag when nothing
        /// is left available, and closes the card. When the reward is collected, only the
        /// RewardCollected view is set and the button gets no action.
        /// </summary>
        private void SetCollectReward(ServiceInfoPanelData serviceInfoPanelData, BeautyPackElement beautyPackElement)
        {
            if (!beautyPackElement.IsRewardCollected)
            {
                serviceInfoPanelData.treatmentInfoLeftTerm = REWARD_EARNED;
                serviceInfoPanelData.actionButtonData.buttonType = ButtonUI2.ButtonType.labelIcon;
                serviceInfoPanelData.actionButtonData.rightIconSprite = collectIcon.Value;
                serviceInfoPanelData.actionButtonData.buttonText = ScriptLocalization.Get(COLLECT);
                serviceInfoPanelData.actionButtonData.onClick = () =>
                {
                    CollectReward(beautyPackElement, UIInputManager.GetUIInputPosition());

                    bool discardClient, available;
                    ReferenceHolder.Get().clientController.CheckRewardsAvailable(info, out discardClient, out available);

                    if (!available)
                    {
                        ReferenceHolder.Get().clientController.DeclineClient(info, !discardClient, true);
                    }

                    Exit();
                };
                serviceInfoPanelData.viewStrategy = new CollectRewardServiceInfoPanelViewStrategy();
            }
            else
            {
                serviceInfoPanelData.viewStrategy = new RewardCollectedServiceInfoPanelViewStrategy();
            }
        }
        /// <summary>
        /// Adds one entry per required cure, showing its icon, the stock in storage, the required
        /// amount and a tooltip sized by the main canvas scale. tmpData is declared inside the
        /// loop, so each pointer handler captures its own entry. The tooltip shows while the
        /// pointer is down and hides on release or when a drag starts.
        /// </summary>
        private void DiagnoseStageBeautyPackElementCard(BeautyPackElement beautyPackElement, ServiceInfoPanelData serviceInfoPanelData, int serviceTotalTimeValue)
        {
            serviceInfoPanelData.viewStrategy = new SendToServiceInfoPanelViewStrategy();

            serviceInfoPanelData.requiredMedicines = new List<ServiceRequiredMedicineData>();

            for (int i = 0; i < beautyPackElement.requiredCures.Count; i++)
            {
                ServiceRequiredMedicineData tmpData = new ServiceRequiredMedicineData();

                var mr = beautyPackElement.requiredCures[i].Med.GetMedicineRef();

                tmpData.viewStrategy = new ServiceRequiredMedicineViewStrategy();
                tmpData.icon = ResourcesHolder.Get().GetSpriteForCure(mr);
                tmpData.currentAmount = GameState.Get().GetCureCount(mr);
                tmpData.requiredAmount = beautyPackElement.requiredCures[i].Amount;

                tmpData.toolTipData = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<Transform>().localScale);
                tmpData.toolTipData.toolTipType = ToolTipType.MedicineDescription;
                tmpData.toolTipData.MedicineSourceKey = ResourcesHolder.Get().GetMedicineInfos(mr).producedIn.ShopTitle;
                tmpData.toolTipData.ToolTipTitleKey = ResourcesHolder.Get().GetMedicineInfos(mr).Name;
                tmpData.toolTipData.ItemProductionTimeText = TimeHelper.GetFormattedTime((int)ResourcesHolder.Get().GetMedicineInfos(mr).ProductionTime);
                tmpData.toolTipData.ItemAmountInStorage = GameState.Get().GetCureCount(mr);

                tmpData.onPointerDown = () =>
                {
                    ToolTipController.Instance.ShowToolTip(tmpData.toolTipData);
                };

                tmpData.onPointerUp = () =>
                {
                    ToolTipController.Instance.HideToolTip();
                };

                tmpData.onDragStart = () => {
                    ToolTipController.Instance.HideToolTip();
                };

                serviceInfoPanelData.requiredMedicines.Add(tmpData);
            }

            serviceInfoPanelData.requiredTimeSeconds = serviceTotalTimeValue;

            serviceInfoPanelData.actionButtonData.buttonType = ButtonUI2.ButtonType.labelIcon;
            serviceInfoPanelData.actionButtonData.buttonText = ScriptLocalization.Get(SEND);
            serviceInfoPanelData.actionButtonData.rightIconSprite = sendIcon.Value;

            // The queue full check and the client in no queue check are the same as in the
            // bookmark. With space and no queue, Send is grayscale until the tutorial condition
            // holds, but it stays clickable, and SendClientToBeautyRoom checks the condition
            // again. A queued client gets IN_OTHER, and a full queue gets CANT_SEND.
            bool isQueueFull =
                HospitalDataHolder.Instance.ReturnDiseaseQueue(beautyPackElement.DiagRoom).Count >=
                HospitalDataHolder.Instance.MaxQueueSize;
            bool canGoToBeautyRoom = info.GetCurrentDiagRoomQueueForPatient() == DiagRoomQueueNumber.NotInQueue;

            if (!isQueueFull)
            {
                if (canGoToBeautyRoom)
                {
                    serviceInfoPanelData.actionButtonData.isGrayscale = !TutorialConditions_MBF.IsFulfilled(new SendToBeautyRoomTutorialCondition(info));

                    serviceInfoPanelData.actionButtonData.onClick = () =>
                        SendClientToBeautyRoom(beautyPackElement, info);
                }
                else
                {
                    serviceInfoPanelData.actionButtonData.isGrayscale = true;

                    serviceInfoPanelData.actionButtonData.onClick = () =>
                        MessageController.instance.ShowMessage(ScriptLocalization.Get(IN_OTHER));
                }

            }
            else
            {
                serviceInfoPanelData.actionButtonData.isGrayscale = true;

                serviceInfoPanelData.actionButtonData.onClick = () =>
                    MessageController.instance.ShowMessage(ScriptLocalization.Get(CANT_SEND));
            }
        }

        /// <summary>
        /// Returns false at the first cure whose required amount is above its stock; for example, 3
        /// required and 2 stocked gives false. An empty cure list gives true.
        /// </summary>
        private bool CheckIfIsReady(BeautyPackElement beautyPackElement)
        {
            for (int i = 0; i < beautyPackElement.requiredCures.Count; i++)
            {
                if (beautyPackElement.requiredCures[i].Amount >
                    GameState.Get().GetCureCount(beautyPackElement.requiredCures[i].Med.GetMedicineRef()))
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Turns on the bookmark view at index id. The id must be a valid view index.
        /// </summary>
        void SetServiceBookmarkOn(int id)
        {
            customerCardController.GetBookmarksManager().GetView(id).GetComponent<ServiceBookmarkController>().SetToggleOn(true);
        }

        private void OpenServiceScreen(IDiagnosePatient patient, DiagRoomType diagRoomType)
        {

        }

        /// <summary>
        /// Shows nothing right away. It assigns, and so replaces, the room's onNewPatient handler
        /// with one that sets up ServicePopup for this patient and room, highlights the room, shows
        /// the popup, refreshes badges and then clears itself, so it runs once.
        /// </summary>
        private void OpenServicePopupOnSendCustomer(IDiagnosePatient patient, DiagRoomType diagRoomType)
        {
            var serviceInitializer = UIManager.onGetPanelReference.Invoke(UiPanel.ServicePopup).GetComponent<ServiceHoverInitializer>();

            var diagRoom = HospitalDataHolder.Instance.ReturnDiagRoom(diagRoomType);

            diagRoom.onNewPatient = () =>
            {
                serviceInitializer.Initialize(patient, diagRoom);

                HighLightComponent.objToHighLighOnPanelShow = diagRoom.Tag;

                UIManager.onShowPanel.Invoke(UiPanel.ServicePopup);
                BadgeNotificationCenter.onBadgeRefreshDemand.Invoke();

                diagRoom.onNewPatient = null;
            };
        }

        /// <summary>
        /// Priority order: the element for roomType, then the first Healed element with an
        /// uncollected reward, then the first element that can be sent, and finally 0. Example:
        /// roomType Default with elements [Healed and collected, Diagnose and sendable] gives 1.
        /// </summary>
        private int GetBookmarkToOpenID(List<BeautyPackElement> beautyPackElements, DiagRoomType roomType)
        {
            int foundId = -1;
            foundId = GetDefinedRoom(beautyPackElements, roomType);

            if (foundId > -1)
            {
                return foundId;
            }


            foundId = GetFirstToCollect(beautyPackElements);

            if (foundId > -1)
            {
                return foundId;
            }

            foundId = GetFirstToSend(beautyPackElements);

            if (foundId > -1)
            {
                return foundId;
            }

            return 0;
        }

        /// <summary>
        /// Default means no preferred room and gives -1. Otherwise the index of the first element
        /// in that room is returned.
        /// </summary>
        private int GetDefinedRoom(List<BeautyPackElement> beautyPackElements, DiagRoomType roomType)
        {
            if (roomType == DiagRoomType.Default)
            {
                return -1;
            }

            for (int i = 0; i < beautyPackElements.Count; i++)
            {
                if (beautyPackElements[i].DiagRoom == roomType)
                {
                    return i;
                }
            }

            return -1;
        }

        private int GetFirstToCollect(List<BeautyPackElement> beautyPackElements)
        {
            for (int i = 0; i < beautyPackElements.Count; i++)
            {
                if (beautyPackElements[i].diagnoseStage == DiagnoseStage.Healed &&
                    !beautyPackElements[i].IsRewardCollected)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Sendable means: Diagnose stage, every cure in stock, the room's queue below its maximum
        /// and the client in no queue. These are the same tests that set isReady on a bookmark.
        /// </summary>
        private int GetFirstToSend(List<BeautyPackElement> beautyPackElements)
        {
            for (int i = 0; i < beautyPackElements.Count; i++)
            {
                if (beautyPackElements[i].diagnoseStage == DiagnoseStage.Diagnose &&
                    CheckIfIsReady(beautyPackElements[i]) &&
                    HospitalDataHolder.Instance.ReturnDiseaseQueue(beautyPackElements[i].DiagRoom).Count < HospitalDataHolder.Instance.MaxQueueSize 
                    && info.GetCurrentDiagRoomQueueForPatient() == DiagRoomQueueNumber.NotInQueue
                    )
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// The running countdown is stopped before the new one starts, so only one coroutine ever
        /// writes to the bar.
        /// </summary>
        private void StartCountingCoroutine(ProgressBarUI progressBarUI)
        {
            KillCountingCoroutine();
            countCoroutine = StartCoroutine(CountRemainingTime(progressBarUI));
        }

        /// <summary>
        /// Reads the patient's diagnosis room once, then re-reads the current and total time every
        /// 0.1 seconds until current reaches total. The bar ID that SetBar returns is stored back
        /// on the patient. When the first reading is already complete, the loop body never runs and
        /// the bar is not set.
        /// </summary>
        private IEnumerator CountRemainingTime(ProgressBarUI progressBarUI)
        {
            DiagnosticRoom room = HospitalDataHolder.Instance.ReturnPatientDiagnosisRoom(patient);
            var currentTime = patient.GetCurrentDiagnoseTime();
            var totalTime = patient.GetHospitalCharacterInfo().GetTotalTreatTime(room);
            while (currentTime < totalTime)
            {
                currentTime = patient.GetCurrentDiagnoseTime();
                totalTime = patient.GetHospitalCharacterInfo().GetTotalTreatTime(room);

                patient.SetProgresBarID(progressBarUI.SetBar((int) currentTime, (int) totalTime, ProgressBarUI.progressBarType.time, patient.GetProgresBarID(), false));
                yield return new WaitForSeconds(0.1f);
            }
        }

        private void KillCountingCoroutine()
        {
            if (countCoroutine != null)
            {
                StopCoroutine(countCoroutine);
                countCoroutine = null;
            }
        }

        /// <summary>
        /// Works in two phases. With checkResources true, it only checks the cures: if all are in
        /// stock it calls itself with false, and if not it opens NotEnoughResourcesPopup, whose
        /// confirm callback also calls itself with false. The second phase uses up the cures, plays
        /// the used-item effects, collects rewards, sends the client, closes the card and arms the
        /// service popup.
        /// </summary>
        void SendClientToBeautyRoom(BeautyPackElement beautyPackElement, HospitalCharacterInfo info, bool checkResources = true)
        {
            // When the tutorial condition is not met, the method returns silently; this applies to
            // both phases.
            if (!TutorialConditions_MBF.IsFulfilled(new SendToBeautyRoomTutorialCondition(info)))
            {
                return;
            }

            // Continues only when the patient status is Sending or Healed. A null info skips this
            // check.
            if (info != null && info.GetComponent<IDiagnosePatient>().GetCharacterStatus() != CharacterStatus.Sending && info.GetComponent<IDiagnosePatient>().GetCharacterStatus() != CharacterStatus.Healed)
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
                    NotEnoughResourcesInitializer initializer = UIManager.onGetPanelReference.Invoke(UiPanel.NotEnoughResourcesPopup).GetComponent<NotEnoughResourcesInitializer>();
                    initializer.Open(info, missing, true,
                        () => {
                            SendClientToBeautyRoom(beautyPackElement, info, false);
                        },
                        null,
                        () => { return; }
                    );

                    UIManager.onShowPanel.Invoke(UiPanel.NotEnoughResourcesPopup);
                });
            }
            else
            {
                float counter = 0f;
                int itemCount = 0;

                foreach (var item in beautyPackElement.requiredCures)
                {
                    var amount = item.Amount;
                    var amountRemaining = amount;

                    var econSource = EconomySource.Treatment;

                    // Economy source from the pack size: 2 elements give MediumBox, 3 give BigBox,
                    // and any other count gives Treatment. CollectReward uses the same mapping.
                    switch (info.BeautyPack.ElementsCounter)
                    {
                        case 2:
                            econSource = EconomySource.MediumBox;
                            break;
                        case 3:
                            econSource = EconomySource.BigBox;
                            break;
                    }

                    if (amountRemaining > 0)
                    {
                        GameState.Get().GetCure(item.Med.GetMedicineRef(), amountRemaining, econSource);
                    }

                    itemCount++;

                    // Each item's effect is delayed a further 0.4, giving 0.4, 0.8 and 1.2 for
                    // three cures. Each effect shows the full required amount.
                    counter = itemCount * 0.4f;

                    ReferenceHolder.Get().giftSystem.CreateItemUsed(info.transform.position, amount,
                        counter, Vector3.zero, Vector3.zero, ResourcesHolder.Get().GetSpriteForCure(item.Med.GetMedicineRef()));
                }

                // Rewards are paid before the client controller sends the client. The popup is
                // armed after Exit and waits for the room's onNewPatient.
                CollectAllRewards();
                ReferenceHolder.Get().clientController.SendClientToBeautyRoom(info, beautyPackElement);
                Exit();
                OpenServicePopupOnSendCustomer(patient, beautyPackElement.DiagRoom);
            }
        }

        private delegate void ActionResourceUse(List<IMissingResource> resources);

        /// <summary>
        /// Sorts each required cure as missing, with the shortfall, or available, with the full
        /// stock. Exactly one callback fires: the missing one when any cure falls short, otherwise
        /// the available one. Example: 5 required and 2 stocked lists a missing 3. When the pack or
        /// its cures are null, the available callback gets an empty list.
        /// </summary>
        void UseResourcesForSendingToBeautyRoom(BeautyPackElement beautyPack, ActionResourceUse onResourceAvailable, ActionResourceUse onResourceMissing)
        {
            int amountAccessor, amountAvailable;

            List<IMissingResource> resourcesMissing = new List<IMissingResource>();
            List<IMissingResource> resourcesAvailable = new List<IMissingResource>();

            if (info.BeautyPack != null && beautyPack.requiredCures != null)
            {
                foreach (var item in beautyPack.requiredCures)
                {
                    amountAccessor = item.Amount;
                    amountAvailable = GameState.Get().GetCureCount(item.Med.GetMedicineRef());

                    if (amountAccessor > amountAvailable)
                    {
                        resourcesMissing.Add(new MissingMedicine(item.Med, amountAccessor - amountAvailable, MissingResoucesCategory.Treatment.ToString(), beautyPack.DiagRoom.ToString()));
                    }
                    else
                    {
                        resourcesAvailable.Add(new MissingMedicine(item.Med, amountAvailable, MissingResoucesCategory.Treatment.ToString(), beautyPack.DiagRoom.ToString()));
                    }
                }
            }

            if (resourcesMissing.Count > 0)
            {
                onResourceMissing(resourcesMissing);
            }
            else
            {
                onResourceAvailable(resourcesAvailable);
            }
        }

        /// <summary>
        /// Walks the beds forward from selectedBedID, wraps to 0 and stops on returning to the
        /// start. It skips beds with status ID 3 or 0, beds without a patient, and clients that
        /// CheckRewardsAvailable marks for discard. Example: with 4 beds and bed 3 selected, it
        /// checks 0, 1 and 2. With zero beds the card closes.
        /// </summary>
        private void SetNextAvailableClient()
        {
            var bedCount = HospitalAreasMapController.Map.hospitalBedSystem.Beds.Count;

            if (bedCount != 0)
            {
                HospitalCharacterInfo info = null;

                int current = selectedBedID;
                int next = selectedBedID + 1;
                if (next >= bedCount)
                {
                    next = 0;
                }

                while (next != current)
                {

                    var statusId = HospitalAreasMapController.Map.hospitalBedSystem.GetBedStatusForID(next);
                    var patient = HospitalAreasMapController.Map.hospitalBedSystem.Beds[next].patient;

                    if (
                        statusId != 3 &&
                        statusId != 0 &&
                        patient != null
                    )
                    {
                        ReferenceHolder.Get().clientController.CheckRewardsAvailable(
                            patient.GetHospitalCharacterInfo(),
                            out var discardClient, out var available
                        );

                        // The first match re-arms the discard warning, rebuilds the card and moves
                        // the camera. currentCard is not reset here, so the new client opens on
                        // the same bookmark index.
                        if (!discardClient)
                        {
                            info = patient.GetHospitalCharacterInfo();
                            blockDiscard = true;

                            SetClientData(info, next);
                            ReferenceHolder.Get().engine.MainCamera.SmoothMoveToPoint(HospitalAreasMapController.Map.hospitalBedSystem.Beds[next].bed.gameObject.transform.position, 0.5f);
                            
                            return;
                        }
                    }

                    next++;
                    if (next >= bedCount)
                    {
                        next = 0;
                    }
                }
            }
            else
            {
                Exit();
            }

        }


        /// <summary>
        /// Mirrors SetNextAvailableClient but walks backward, wrapping from 0 to the last bed. The
        /// patient is read only after the bed status passes.
        /// </summary>
        private void SetPreviousAvailableClient()
        {
            var bedCount = HospitalAreasMapController.Map.hospitalBedSystem.Beds.Count;

            if (bedCount != 0)
            {
                HospitalCharacterInfo info = null;

                int current = selectedBedID;
                int next = selectedBedID - 1;
                if (next < 0)
                {
                    next = bedCount - 1;
                }

                while (next != current)
                {

                    var statusId = HospitalAreasMapController.Map.hospitalBedSystem.GetBedStatusForID(next);

                    if (
                        statusId != 3 && 
                        statusId != 0
                        )
                    {
                        var patient = HospitalAreasMapController.Map.hospitalBedSystem.Beds[next].patient;

                        if (patient != null)
                        {
                            ReferenceHolder.Get().clientController.CheckRewardsAvailable(
                                patient.GetHospitalCharacterInfo(),
                                out var discardClient, out var available
                            );

                            if (!discardClient)
                            {
                                info = patient.GetHospitalCharacterInfo();
                                blockDiscard = true;

                                SetClientData(info, next);
                                ReferenceHolder.Get().engine.MainCamera.SmoothMoveToPoint(HospitalAreasMapController.Map.hospitalBedSystem.Beds[next].bed.gameObject.transform.position, 0.5f);
                                
                                return;
                            }
                        }
                    }

                    next--;
                    if (next < 0)
                    {
                        next = bedCount - 1;
                    }
                }
            }
            else
            {
                Exit();
            }
        }


        /// <summary>
        /// Counts only beds whose status ID is exactly 1. Such a bed with no patient still counts.
        /// A bed with a patient counts only when CheckRewardsAvailable does not mark it for
        /// discard. The result is compared against 1 to decide whether the arrows are wired.
        /// </summary>
        private int GetAllAvailableClients()
        {
            var clients = 0;

            var bedCount = HospitalAreasMapController.Map.hospitalBedSystem.Beds.Count;

            if (bedCount != 0)
            {
                for (int i = 0; i < bedCount; i++)
                {

                    var statusId = HospitalAreasMapController.Map.hospitalBedSystem.GetBedStatusForID(i);

                    if (
                        statusId == 1
                    )
                    {

                        if(HospitalAreasMapController.Map.hospitalBedSystem.Beds[i].patient != null)
                        {
                            ReferenceHolder.Get().clientController.CheckRewardsAvailable(
                                HospitalAreasMapController.Map.hospitalBedSystem.Beds[i].patient.GetHospitalCharacterInfo(),
                                out var discardClient, out var available
                            );

                            if (!discardClient)
                            {
                                clients++;
                            }
                        }
                        else
                        {
                            clients++;
                        }
                    }
                }
            }

            return clients;
        }
        /// <summary>
        /// Does nothing when the reward is already collected. Otherwise it adds experience and
        /// coins with the source picked from the pack size. Each particle effect flies from
        /// position over 1.75 and calls UpdateCounter with the same amount when it completes.
        /// </summary>
        void CollectReward(BeautyPackElement beautyPack, Vector2 position)
        {
            if (!beautyPack.IsRewardCollected)
            {
                var coinsReward = (int)beautyPack.CoinReward;
                var econSource = EconomySource.Treatment;

                switch (info.BeautyPack.ElementsCounter)
                {
                    case 2:
                        econSource = EconomySource.MediumBox;
                        break;
                    case 3:
                        econSource = EconomySource.BigBox;
                        break;
                }

                var expReward = (int)beautyPack.ExpReward;
                GameState.Get().AddResource(ResourceType.Exp, expReward, econSource,false);

                ReferenceHolder.Get().giftSystem.CreateGiftParticleUI(GiftType.Exp, position, expReward, 0, 1.75f, Vector3.one, new Vector3(1, 1, 1), null, null, () =>
                {
                    GameState.Get().UpdateCounter(ResourceType.Exp, expReward);
                });

                GameState.Get().AddResource(ResourceType.Coin, coinsReward, econSource, false);

                ReferenceHolder.Get().giftSystem.CreateGiftParticleUI(GiftType.Coin, position, coinsReward, 0, 1.75f, Vector3.one, new Vector3(1, 1, 1), null, null, () =>
                {
                    GameState.Get().UpdateCounter(ResourceType.Coin, coinsReward);
                });

                // The element is marked collected before the rebuild, so SetClientData for the
                // same bed shows the collected state.
                beautyPack.SetRewardAsCollected();

                DiagnosticRoomInfo diagRoom = HospitalAreasMapController.Map.drawerDatabase.GetDiagRoomWithType(beautyPack.DiagRoom);

                SetClientData(info, selectedBedID);
            }
        }

        /// <summary>
        /// Uses the info field. It calls CollectReward for every Healed element; collected ones
        /// return early, and each payout rebuilds the card. A null info or an empty list does
        /// nothing.
        /// </summary>
        void CollectAllRewards()
        {
            if (info != null)
            {
                var beautyPacks = info.BeautyPack.GetAllBeautyPackElements();
                if (beautyPacks != null && beautyPacks.Count > 0)
                {
                    for (int i = 0; i < beautyPacks.Count; i++)
                    {
                        if (beautyPacks[i].diagnoseStage == DiagnoseStage.Healed)
                        {
                            CollectReward(beautyPacks[i], UIInputManager.GetUIInputPosition());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removing before adding keeps a single subscription; removing a handler that is not
        /// subscribed has no effect on a C# event.
        /// </summary>
        void Addlisteners()
        {
            RemoveListners();

            ReferenceHolder.Get().clientController.OnClientRefresh += ClientController_OnClientRefresh;
        }

        void RemoveListners()
        {
            ReferenceHolder.Get().clientController.OnClientRefresh -= ClientController_OnClientRefresh;
        }

        /// <summary>
        /// Ignores which client was refreshed and rebuilds the current card for selectedBedID
        /// whenever a client is shown.
        /// </summary>
        void ClientController_OnClientRefresh(HospitalCharacterInfo client = null)
        {
            if (info != null)
            {
                SetClientData(info, selectedBedID);
            }
        }
    }
}
