/*
 * Drives the client card panel for one bed. It builds data objects that describe either the
 * customer now in the bed or the countdown until the next customer spawns, and passes them to
 * clientCardV3Controller.Initialize. InitializeUI and InitializeWaitingForClientSpawnUI are the
 * entry points; both run Init first, which records the bed, resets event subscriptions and
 * coroutines, and pans the camera. After that, coroutines poll timers every 0.1 s and client,
 * discharge and unwrap events rebuild the card for the same bed. Most button callbacks call Exit
 * before opening another panel. Warning 618, the use of members marked Obsolete, is silenced for
 * the whole file.
 */
#pragma warning disable 618

using Hospital;
using I2.Loc;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using MireTra;

namespace MyBeautyFactory
{
    /// <summary>
    /// Keeps per-bed state (info, patient, selectedBedID, diagRoomType) from an initialize call
    /// until Exit. Callbacks placed in the data objects capture local copies of the client, so a
    /// callback still acts on the client it was built for after these fields are overwritten.
    /// </summary>
    public class ClientCardV3Initializer : UIInitializer
    {
        /// <summary>
        /// String keys passed to the tooltip and text systems. TOOLTIP_CURRENT and
        /// TREATMENT_COMPLETED are used as the LongTextDescriptionKey of slot tooltips.
        /// </summary>
        public const string IN_OTHER = "GUEST_ALREADY_IN_TREATMENT_ROOM_ON_PANEL";
        public const string SEND = "SEND_GUEST_TO_TREATMENT_ROOM";
        public const string TREATMENT_COMPLETED = "TREATMENT_COLLECTED";
        public const string TOOLTIP_CURRENT = "CC_TOOLTIP_CURRENT";
        public const string CLIENT_QUEUED = "CLIENT_QUEUED";
        public const string BEAUTY_PACK_TIER = "BEAUTY_PACK_TIER_";
        public const string COUNT = "_COUNT";

        /// <summary>
        /// Animator trigger names. KillClientCardCoroutines resets all of them except BOX_BOUNCE
        /// and TRAY_OUT_TRIGGER, so a trigger queued for the previous card cannot fire when the
        /// next card opens.
        /// </summary>
        public const string FIRST_OPEN_TUTORIAL_TRIGGER = "tut_animation1";
        public const string FIRST_OPEN_TUTORIAL_GIFT_TRIGGER = "tut_animation2";
        public const string FIRST_OPEN_TRIGGER = "1stOpening";
        public const string SWITCH_TO_2_TRIGGER = "SwitchTo2";
        public const string SWITCH_TO_3_TRIGGER = "SwitchTo3";
        public const string TASK_1_TRIGGER = "Task1";
        public const string TASK_2_TRIGGER = "Task2";
        public const string TASK_3_TRIGGER = "Task3";
        public const string BOX_BOUNCE = "BoxBounce";
        public const string TRAY_IN_TRIGGER = "tray_in";
        public const string TRAY_OUT_TRIGGER = "tray_out";

        private delegate void ActionResourceUse(List<IMissingResource> resources);

        /// <summary>
        /// View that receives ClientCardV3Data and exposes the sub-panels, progress bars and texts
        /// that the coroutines and medicine handler write to.
        /// </summary>
        [SerializeField]
        private ClientCardV3Controller clientCardV3Controller;
        /// <summary>
        /// Every trigger call first checks this for null, so the card still works when no Animator
        /// is assigned.
        /// </summary>
        [SerializeField]
        private Animator animator;

        /// <summary>
        /// Title key of the plain-text tooltip that the info button shows on the
        /// waiting-for-customer card.
        /// </summary>
        [SerializeField]
        private string infoButtonLocKey = "Default/TIMER_INFO";

        /// <summary>
        /// IDiagnosePatient component taken from the client's GameObject. The send, queue and
        /// progress code use it to reach the room and the treatment timer.
        /// </summary>
        private IDiagnosePatient patient;
        private HospitalCharacterInfo info;
        /// <summary>
        /// Bed the card is showing, set by Init. Exit sets it to -1, so the discharge handler,
        /// which only reacts to bed IDs of 0 or more, ignores later events.
        /// </summary>
        private int selectedBedID;

        /// <summary>
        /// Room type of the client's first unfinished beauty-pack element.
        /// ReadyToUnwrap_Notification compares finished rooms against it.
        /// </summary>
        private DiagRoomType diagRoomType;

        /// <summary>
        /// Handles kept so that KillClientCardCoroutines can stop the timers and pending animation
        /// of a previous card before a new one starts.
        /// </summary>
        private Coroutine countTreatmentCoroutine;
        private Coroutine autoDiscardTimeLeftCoroutine;
        private Coroutine bedCounterCoroutine;
        private Coroutine clientCardAnimCoroutine;
        /// <summary>
        /// Managed only by StartHideTooltipCheck and StopHideTooltipCheck, not by
        /// KillClientCardCoroutines.
        /// </summary>
        private Coroutine hideTooltipCheckCoroutine;

        /// <summary>
        /// Sub-panel references looked up again on each GetTreatmentInfoPanelData call.
        /// </summary>
        private CCV3TreatmentInfoPanelUI treatmentUIPanel;
        private EnhancedTreatmentShelfInitializer shelfInit;
        private EnhancedTreatmentShelfUI shelfUI;
        private EnhancedShelfSelectedProductManager enhancedShelfSelectedProductManager;

        private int currentCard = -1;

        /// <summary>
        /// Distance in screen pixels that the pointer must move on either axis before
        /// HideTooltipCheck hides the info tooltip.
        /// </summary>
        [SerializeField]
        private float tooltipDragTreshold = 5f;

        /// <summary>
        /// Returns the client from the last SetClientData call that received a non-null client.
        /// Init and Exit do not clear it, so it can still hold that client after the card switches
        /// to the waiting view.
        /// </summary>
        public HospitalCharacterInfo GetCharacterInfo()
        {
            return info;
        }

        /// <summary>
        /// Unity calls this when the panel object is disabled. It drops the subscriptions, stops
        /// the card coroutines, gives camera input back, tears down the speech bubble and
        /// enhancement shelf, then runs Exit, which announces that the panel closed.
        /// </summary>
        private void OnDisable()
        {
            RemoveListners();
            KillClientCardCoroutines();

            // Camera input is unblocked here whatever state the card left it in, so the map
            // responds again once the card is gone.
            ReferenceHolder.Get().engine.MainCamera.BlockUserInput = false;

            clientCardV3Controller.GetAvatarClientMessageBubblePanel().OnViewDestroy();
            clientCardV3Controller.GetPopup().GetTreatmentInfoPanel().GetPopup().GetEnhancedTreatmentShelfInitializer().Exit();
            Exit();

            GameState.onMedicineAmountChanged -= OnMedicineAmountChange;
        }

        /// <summary>
        /// Shared setup for both card kinds. AddListeners removes before it adds, so a repeated
        /// Init never subscribes twice. Stopping the coroutines keeps the previous card's timers
        /// from writing into widgets that are about to be reused. Beds[bedID] indexes directly, so
        /// bedID must be a valid bed index.
        /// </summary>
        private void Init(int bedID)
        {
            selectedBedID = bedID;
            currentCard = -1;

            AddListeners();
            KillClientCardCoroutines();

            // Pans the camera to the bed over 0.5 s.
            ReferenceHolder.Get().engine.MainCamera.SmoothMoveToPoint(HospitalAreasMapController.Map.hospitalBedSystem.Beds[bedID].bed.gameObject.transform.position, 0.5f);
        }
        /// <summary>
        /// Opens the card for a present client. The roomType argument is passed on, but
        /// SetClientData takes diagRoomType from the client's first unfinished beauty-pack element
        /// instead.
        /// </summary>
        public void InitializeUI(HospitalCharacterInfo info, int bedID, DiagRoomType roomType = DiagRoomType.Default)
        {
            Init(bedID);

            SetClientData(info, bedID, roomType);

            // Keeps the cures-ready indicator and the action button in step with stock changes
            // while the card is shown. RemoveListners and OnDisable remove this subscription.
            GameState.onMedicineAmountChanged += OnMedicineAmountChange;
        }

        /// <summary>
        /// Opens the card in its waiting state for an empty bed. The dismiss callback and the
        /// discharge handler use this to switch the card over when a client leaves.
        /// </summary>
        public void InitializeWaitingForClientSpawnUI(int bedID, HospitalBed bed)
        {
            Init(bedID);
            SetWaitingForClientSpawnData(bedID, bed);
        }

        /// <summary>
        /// Closes the card. Clearing selectedBedID makes the discharge handler ignore this card
        /// from now on. The close event goes through a null-conditional call, so nothing happens
        /// when no UIManager listener is attached.
        /// </summary>
        public override void Exit()
        {
            selectedBedID = -1;

            RemoveListners();
            ToolTipController.Instance.HideToolTip();

            UIManager.onClosePanel?.Invoke(UiPanel.ClientCardNew);
        }

        /// <summary>
        /// Gives callers outside the card the GameObject of the controller's action button.
        /// </summary>
        public GameObject GetClientActionButton()
        {
            return clientCardV3Controller.GetActionButton().gameObject;
        }

        /// <summary>
        /// Builds and shows the full card for a client. If info is null, or no unfinished
        /// beauty-pack element is left, the method calls Exit instead. Otherwise it builds the
        /// data, initializes the view, starts the progress and discard timers, picks an intro
        /// animation when updateAnimation is true, then marks the card as seen.
        /// </summary>
        public void SetClientData(HospitalCharacterInfo info, int bedId, DiagRoomType roomType = DiagRoomType.Default, bool updateAnimation = true)
        {
            if (info != null)
            {
                this.info = info;
                patient = info.GetComponent<IDiagnosePatient>();

                // Counts the pack's elements, which decides the reward box icon. A count of 1
                // gives no icon, 2 gives BoxTier2, and 3 or more gives BoxTier3.
                int count = info.BeautyPack.ElementsCounter;

                // Reset before the lookup, so a finished pack does not leave the previous client's
                // room type behind.
                diagRoomType = DiagRoomType.Default;

                // The first element that is not completed is the treatment the card centres on. A
                // null result means no treatment is left, and the card exits.
                BeautyPackElement currentBeautyPackElement = info.BeautyPack.GetFirstNotCompletedBeautyPackElement();
                // Captured by the gift callback so the gift popup shows this client, even if a
                // later SetClientData call replaces this.info.
                HospitalCharacterInfo tmpInfo = this.info;

                if (currentBeautyPackElement != null)
                {
                    diagRoomType = currentBeautyPackElement.DiagRoom;

                    // Callbacks placed in the data run only when clicked. The treatment panel's
                    // selection is the element count minus one, cast to SelectionType; for
                    // example, 3 elements give value 2. GetTreatmentSlotsData uses the same cast,
                    // so the highlighted slot and the panel agree.
                    ClientCardV3Data clientCardV3Data = new ClientCardV3Data()
                    {
                        viewStrategy = new PresentCustomerClientCardV3ViewStrategy(),

                        rewardPackageIcon = (count > 1) ? ResourcesHolder.Get().badgeSystemData.GetBadgeIcon(count == 2 ? BadgeSystem.BadgeIconTypes.BoxTier2 : BadgeSystem.BadgeIconTypes.BoxTier3) : null,
                        rewardPackageNameTerm = info.BeautyPack.Name,

                        onPreviousCustomerButtonClick = null,
                        onNextCustomerButtonClick = null,
                        onCloseButtonClick = delegate
                        {
                            // While the tutorial is on and the button-block condition is met,
                            // closing is ignored so the player cannot leave the guided step.
                            if (TutorialValues_MBF.IsTutorialEnabled() && TutorialConditions_MBF.IsFulfilled(new BlockClientCardButtonsTutorialCondition()))
                            {
                                return;
                            }

                            Exit();
                        },
                        onGiftButtonClick = delegate
                        {
                            if (TutorialValues_MBF.IsTutorialEnabled() && TutorialConditions_MBF.IsFulfilled(new BlockClientCardGiftTutorialCondition()))
                            {
                                return;
                            }

                            // The box bounce plays at once, with zero delay, as the gift popup
                            // opens.
                            StartAnimWithDelay(BOX_BOUNCE, 0f);

                            // Fetches the gift popup, fills it with the captured client, then
                            // shows it.
                            var giftPopupInit = UIManager.onGetPanelReference?.Invoke(UiPanel.GiftInfoPopUp).GetComponent<GiftInfoPopupInitializer>();
                            giftPopupInit.InitializeUI(tmpInfo);
                            UIManager.onShowPanel?.Invoke(UiPanel.GiftInfoPopUp);

                            // Tears down the speech bubble so it is not left over the popup.
                            clientCardV3Controller.GetAvatarClientMessageBubblePanel().OnViewDestroy();
                        },
                        onClientInfoGraphicButtonClick = delegate
                        {
                            if (TutorialValues_MBF.IsTutorialEnabled() && TutorialConditions_MBF.IsFulfilled(new BlockClientCardButtonsTutorialCondition()))
                            {
                                return;
                            }

                            // Opens the RelaxHut infographic and gives it a close callback that
                            // only closes the infographic, so the card stays open underneath.
                            var infoGraphics = UIManager.onGetPanelReference?.Invoke(UiPanel.InfoGraphics).GetComponent<InfographicsScreenInitializer>();
                            infoGraphics.Open(InfographicType.RelaxHut, () =>
                            {
                                infoGraphics.Exit();
                            });
                            clientCardV3Controller.GetAvatarClientMessageBubblePanel().OnViewDestroy();
                        },

                        customerInfoPanelData = GetCustomerInfoPanelData(),
                        treatmentInfoPanelData = GetTreatmentInfoPanelData(currentBeautyPackElement, (ClientCardV3UI.SelectionType)(info.BeautyPack.GetAllBeautyPackElements().Count - 1)),
                        treatmentSlotsPanelData = GetTreatmentSlotsData(info.BeautyPack),
                        avatarClientMessageBubbleData = GetAvatarClientMessageBubbleData()
                    };

                    // From here on, the controller holds the data. The treatment panel's view
                    // strategy, chosen in GetTreatmentInfoPanelData, decides which timer to run
                    // next.
                    clientCardV3Controller.Initialize(clientCardV3Data);

                    // For a room still under construction, build progress is counted, but only
                    // when its progress bar is shown in the hierarchy.
                    if (clientCardV3Controller.GetTreatmentInfoPanel().data.viewStrategy is BuildingFacilityCCV3TreatmentInfoPanelViewStrategy)
                    {
                        // activeInHierarchy also requires every parent to be active, so a bar
                        // hidden by its parent does not start the build timer.
                        if (clientCardV3Controller.GetTreatmentInfoPanel().GetProgressbar().gameObject.activeInHierarchy)
                        {
                            StartCountingCoroutine(clientCardV3Controller.GetTreatmentInfoPanel().GetProgressbar(), true);
                        }
                    }
                    else if (currentBeautyPackElement.diagnoseStage != DiagnoseStage.Healed && currentBeautyPackElement.diagnoseStage != DiagnoseStage.Diagnose)
                    {
                        // Any stage other than Healed or Diagnose means the client is already sent
                        // to a room, so treatment time is counted. Diagnose means the client is
                        // not sent yet.
                        StartCountingCoroutine(clientCardV3Controller.GetTreatmentInfoPanel().GetProgressbar());
                    }

                    // OnClientRefresh passes false here, so event-driven rebuilds do not replay
                    // intro animations.
                    if (updateAnimation)
                    {
                        // Outside the tutorial, or once the tutorial allows client card
                        // animations, the regular intro runs. Otherwise only the tutorial triggers
                        // whose conditions are met fire.
                        if (!TutorialValues_MBF.IsTutorialEnabled() || TutorialConditions_MBF.IsFulfilled(new ShowClientCardAnimsTutorialCondition()))
                        {
                            // The first time the card is opened after the client arrives,
                            // 1stOpening plays, whatever the progress.
                            if (!this.info.WasPatientCardSeenAfterArriving)
                            {
                                StartAnimWithDelay(FIRST_OPEN_TRIGGER, 0.1f);
                            }
                            else
                            {
                                // When the pack changed since the last view, the switch animation
                                // matches how many elements are completed: 1 plays SwitchTo2, 2
                                // plays SwitchTo3, and any other count plays nothing.
                                if (!this.info.WasPatientCardSeenAfterBeautyPackChange)
                                {
                                    switch (this.info.BeautyPack.GetBeautyPackElementCompletedAmount())
                                    {
                                        case 1:
                                            StartAnimWithDelay(SWITCH_TO_2_TRIGGER, 0.1f);
                                            break;
                                        case 2:
                                            StartAnimWithDelay(SWITCH_TO_3_TRIGGER, 0.1f);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                else
                                {
                                    // When nothing changed, the task animation matches the current
                                    // slot: 0 completed plays Task1, 1 plays Task2, 2 plays Task3.
                                    switch (this.info.BeautyPack.GetBeautyPackElementCompletedAmount())
                                    {
                                        case 0:
                                            StartAnimWithDelay(TASK_1_TRIGGER, 0.1f);
                                            break;
                                        case 1:
                                            StartAnimWithDelay(TASK_2_TRIGGER, 0.1f);
                                            break;
                                        case 2:
                                            StartAnimWithDelay(TASK_3_TRIGGER, 0.1f);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The two tutorial conditions are checked on their own, so both
                            // triggers can be queued on the same open.
                            if (TutorialConditions_MBF.IsFulfilled(new ShowFirstClientCardAnimsTutorialCondition()))
                            {
                                StartAnimWithDelay(FIRST_OPEN_TUTORIAL_TRIGGER, 0.1f);
                            }

                            if (TutorialConditions_MBF.IsFulfilled(new ShowClientCardGiftAnimsTutorialCondition()))
                            {
                                StartAnimWithDelay(FIRST_OPEN_TUTORIAL_GIFT_TRIGGER, 0.1f);
                            }
                        }
                    }

                    // Both flags are set only after the animation choice, so the next open takes
                    // the Task branch unless the pack changes in between.
                    this.info.WasPatientCardSeenAfterArriving = true;
                    this.info.WasPatientCardSeenAfterBeautyPackChange = true;

                    // Asks badge listeners to refresh now that the seen flags have changed.
                    BadgeNotificationCenter.onBadgeRefreshDemand?.Invoke();

                    var customerInfoPanelController = clientCardV3Controller.GetCustomerInfoPanel();

                    if (customerInfoPanelController != null)
                    {
                        // The discard countdown starts only when the controller has a customer
                        // info panel.
                        StartAutoDiscardCoroutineTimeText(customerInfoPanelController.GetTimerText(), info);
                    }
                }
                else
                {
                    Exit();
                }
            }
            else
            {
                Exit();
            }
        }

        /// <summary>
        /// Diamond cost to skip the bed's remaining wait. It is used both for the button label and
        /// for the amount charged.
        /// </summary>
        private int GetSpeedupCost(float timeLeft, float totalTime)
        {
            return DiamondCostCalculator.GetCostForBuilding(timeLeft, totalTime);
        }

        /// <summary>
        /// Builds the waiting card for a bed whose next client has not spawned. A null bed, or a
        /// view with no unknown-customer panel, ends in Exit. The return inside the panel check is
        /// the only path that keeps the card open.
        /// </summary>
        public void SetWaitingForClientSpawnData(int bedId, HospitalBed bed)
        {
            // Copied into a local so the speed-up callback keeps this bed ID after selectedBedID
            // changes.
            var selectedBed = bedId;
            if (bed != null)
            {
                var customerInfoPanelData = new CCV3CustomerInfoPanelData()
                {
                    viewStrategy = new UnknownCustomerCCV3CustomerInfoPanelViewStrategy()
                };

                // The bar shows elapsed time, which is total minus time left, clamped at 0 and
                // rounded up. For example, a total of 60 with 42.3 left gives 17.7, which rounds
                // to 18 of 60.
                var unknownCustomerData = new UnknownCustomerPanelData()
                {
                    viewStrategy = new UnknownCustomerPanelViewStrategy(),
                    currentTime = Mathf.CeilToInt(Mathf.Clamp(bed.bedTimeTillNextSpawn - bed.bedTimeLeftTillNextSpawn, 0, Int32.MaxValue)),
                    totaltime = Mathf.CeilToInt(bed.bedTimeTillNextSpawn),
                    speedupButtonData = new ButtonUI2Data()
                    {
                        leftIconSprite = ResourcesHolder.Get().diamondSprite,
                        buttonText = GetSpeedupCost(bed.bedTimeLeftTillNextSpawn, bed.bedTimeTillNextSpawn).ToString(),
                        buttonType = ButtonUI2.ButtonType.iconLabelIcon,
                        onClick = delegate
                        {
                            // The cost is worked out again at click time because time has passed
                            // since the label was built, so the player pays the current price.
                            var diamondCost = GetSpeedupCost(bed.bedTimeLeftTillNextSpawn, bed.bedTimeTillNextSpawn);
                            // With enough diamonds, the method pays, speeds up the bed and closes
                            // the card. Otherwise it opens the diamond section of the IAP shop,
                            // and in the tutorial it fires the bankruptcy tutorial first.
                            if (GameState.Get().DiamondAmount >= diamondCost)
                            {
                                GameState.Get().RemoveDiamonds(diamondCost, EconomySource.SpeedUpBed);
                                HospitalAreasMapController.Map.hospitalBedSystem.SpeedBedWaitingForID(selectedBed);
                                Exit();
                            }
                            else
                            {
                                if (TutorialValues_MBF.IsTutorialEnabled())
                                {
                                    NotificationCenter.Instance.BankruptcyTutorial.Invoke(new BaseNotificationEventArgs());
                                }

                                // Marks the IAP funnel as MissingDiamonds before the shop opens.
                                AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds;
                                var iapShopUI = UIManager.onGetPanelReference?.Invoke(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>();
                                iapShopUI.Open(IAPShopSection.sectionDiamonds, () =>
                                {
                                }, true);
                                UIManager.onShowPanel?.Invoke(UiPanel.IAPShopPopup);
                            }
                        },
                    },
                    infoButtonAction = delegate
                    {
                        // The tooltip is scaled by the main canvas scale. The hide check started
                        // next closes it once the pointer moves past tooltipDragTreshold.
                        var tooltip = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).transform.localScale)
                        {
                            toolTipType = ToolTipType.PlainTextDescription,
                            ToolTipTitleKey = infoButtonLocKey
                        };
                        ToolTipController.Instance.ShowToolTip(tooltip);
                        StartHideTooltipCheck();
                    }
                };

                // The waiting card uses the unknown-customer view strategies and sets only the
                // close and infographic callbacks, so it has no gift or reward actions.
                var data = new ClientCardV3Data()
                {
                    viewStrategy = new UnknownCustomerClientCardV3ViewStrategy(),

                    customerInfoPanelData = customerInfoPanelData,
                    unknownCustomerPanelData = unknownCustomerData,
                    onCloseButtonClick = delegate
                    {
                        if (TutorialValues_MBF.IsTutorialEnabled() && TutorialConditions_MBF.IsFulfilled(new BlockClientCardButtonsTutorialCondition()))
                        {
                            return;
                        }

                        Exit();
                    },
                    onClientInfoGraphicButtonClick = delegate
                    {
                        if (TutorialValues_MBF.IsTutorialEnabled() && TutorialConditions_MBF.IsFulfilled(new BlockClientCardButtonsTutorialCondition()))
                        {
                            return;
                        }

                        var infoGraphics = UIManager.onGetPanelReference?.Invoke(UiPanel.InfoGraphics).GetComponent<InfographicsScreenInitializer>();
                        infoGraphics.Open(InfographicType.RelaxHut, () =>
                        {
                            infoGraphics.Exit();
                        });
                    }
                };

                clientCardV3Controller.Initialize(data);

                // The spawn timer runs only when the panel has a waiting progress bar. The
                // speed-up cost text goes to the same coroutine, which refreshes it with the bar.
                var unknownCustomerPanelController = clientCardV3Controller.GetUnknownCustomerPanel();

                if (unknownCustomerPanelController != null)
                {
                    var waitingProgress = unknownCustomerPanelController.GetWaitingProgressBar();
                    var speedupText = unknownCustomerPanelController.GetSpeedupSpawnCostText();

                    if (waitingProgress != null)
                    {
                        StartBedCounterCoroutine(waitingProgress, bed, speedupText);
                    }

                    // Returning here skips the Exit below, which handles every case where the card
                    // could not be built.
                    return;
                }
            }
            Exit();
        }

        /// <summary>
        /// Stops a pending hide check, if there is one, and clears its handle.
        /// </summary>
        private void StopHideTooltipCheck()
        {
            if (hideTooltipCheckCoroutine != null)
            {
                StopCoroutine(hideTooltipCheckCoroutine);
                hideTooltipCheckCoroutine = null;
            }
        }

        /// <summary>
        /// Restarts the check so that at most one check runs at a time, measured from where the
        /// pointer is now.
        /// </summary>
        private void StartHideTooltipCheck()
        {
            StopHideTooltipCheck();
            hideTooltipCheckCoroutine = StartCoroutine(HideTooltipCheck());
        }

        /// <summary>
        /// Waits a frame at a time until the pointer has moved at least tooltipDragTreshold pixels
        /// on x or y from where it started, then hides the tooltip. With a threshold of 5, moving 3
        /// px on x and 4 px on y keeps it shown, and moving 5 px on x hides it.
        /// </summary>
        private IEnumerator HideTooltipCheck()
        {
            // The start and current positions begin equal, so the loop always yields at least one
            // frame before comparing.
            Vector3 currentMousePosition = Input.mousePosition;
            var startMousePos = currentMousePosition;

            while (Mathf.Abs(startMousePos.x - currentMousePosition.x) < tooltipDragTreshold && Mathf.Abs(startMousePos.y - currentMousePosition.y) < tooltipDragTreshold)
            {
                yield return null;
                currentMousePosition = Input.mousePosition;
            }

            ToolTipController.Instance.HideToolTip();
        }

        /// <summary>
        /// Runs action once after time seconds. WaitForSeconds uses scaled game time.
        /// </summary>
        private IEnumerator TimeoutCorutine(float time, System.Action action)
        {
            yield return new WaitForSeconds(time);
            action?.Invoke();
        }

        /// <summary>
        /// Builds the customer panel. A Sex of 0 picks the female avatar, and any other value picks
        /// the male one. The name joins the localised first name and surname with a space. Time
        /// left is rounded up to whole seconds, and the dismiss button appears only once its
        /// tutorial condition is met.
        /// </summary>
        private CCV3CustomerInfoPanelData GetCustomerInfoPanelData()
        {
            var customerInfoPanelData = new CCV3CustomerInfoPanelData()
            {
                viewStrategy = new PresentCustomerCCV3CustomerInfoPanelViewStrategy(),
                customerAvatarData = info.GetCustomerAvatarData(),
                customerAvatarPrefab = (info.Sex == 0) ? ResourcesHolder.Get().FemaleCustomerAvatar : ResourcesHolder.Get().MaleCustomerAvatar,
                customerName = $"{ScriptLocalization.Get("PATIENT_NAME/" + info.Name)} {ScriptLocalization.Get("PATIENT_SURNAME/" + info.Surname)}",
                customerInfo = info.GetOccupationString(),
                timeLeft = Mathf.CeilToInt(info.AutoDiscardTimeLeft),
                dismissButtonActive = TutorialConditions_MBF.IsFulfilled(new DismissButtonEnabledTutorialCondition()),
                onDismissButtonClick =
                    delegate
                    {
                        // Captures the client so both popup callbacks act on this client, even if
                        // the card is rebuilt for someone else meanwhile.
                        var sellCharacterInfo = info;

                        ClientDismissPopupInitializer clientDismissPopupInitializer = UIManager.onGetPanelReference?.Invoke(UiPanel.ClientDismissPopup).GetComponent<ClientDismissPopupInitializer>();
                        // The first callback declines the client and moves the bed on. The second
                        // callback reopens the card for the same client.
                        clientDismissPopupInitializer.Initialize(
                            sellCharacterInfo,
                            () =>
                            {
                                if (sellCharacterInfo != null)
                                {
                                    // A negative bed ID means the client is no longer in a bed, so
                                    // nothing is declined.
                                    int selectedBed = HospitalAreasMapController.Map.hospitalBedSystem.GetBedIdForPatient(sellCharacterInfo);
                                    if (selectedBed >= 0)
                                    {
                                        HospitalBed bed = HospitalAreasMapController.Map.hospitalBedSystem.GetBedSForID(selectedBed);

                                        if (bed != null)
                                        {
                                            // After the decline, a bed with a spawn timer above 0
                                            // switches this card to its waiting view. A bed with
                                            // no timer shows the client-on-the-way message
                                            // instead.
                                            ReferenceHolder.Get().clientController.DeclineClient(sellCharacterInfo);

                                            if (bed.bedTimeTillNextSpawn > 0)
                                            {
                                                InitializeWaitingForClientSpawnUI(selectedBed, bed);
                                                UIManager.onShowPanel?.Invoke(UiPanel.ClientCardNew);
                                            }
                                            else
                                            {
                                                HospitalAreasMapController.Map.hospitalBedSystem.ShowClientOnWayMessage();

                                                // Exit runs only while this component is active and
                                                // enabled.
                                                if (this.isActiveAndEnabled)
                                                {
                                                    Exit();
                                                }
                                            }
                                        }
                                    }
                                }
                            },
                            () =>
                            {
                                if (sellCharacterInfo != null)
                                {
                                    // Reopens the client card for the same client through the
                                    // panel registry, with the default room type.
                                    int bedId = HospitalAreasMapController.Map.hospitalBedSystem.GetBedIdForPatient(sellCharacterInfo);
                                    var clinetCardNew = UIManager.onGetPanelReference.Invoke(UiPanel.ClientCardNew).GetComponent<ClientCardV3Initializer>();
                                    clinetCardNew.InitializeUI(sellCharacterInfo, bedId, DiagRoomType.Default);
                                    UIManager.onShowPanel?.Invoke(UiPanel.ClientCardNew);
                                }
                            });

                        UIManager.onShowPanel?.Invoke(UiPanel.ClientDismissPopup);


                    }
            };

            // A client whose pack has more than one element gets the premium avatar flag. A
            // single-element pack gives false.
            customerInfoPanelData.customerAvatarData.isPremium = info.GetAllBeautyPackElementIDs().Count > 1;

            return customerInfoPanelData;
        }

        /// <summary>
        /// Builds the treatment panel for one beauty-pack element. It fills one row per required
        /// cure, fills the enhancement shelf list, works out whether everything is in stock, then
        /// picks one of seven view strategies. The choice depends on whether the room exists, has
        /// been built but not placed, or is missing, and on the element's stage.
        /// </summary>
        private CCV3TreatmentInfoPanelData GetTreatmentInfoPanelData(BeautyPackElement beautyPackElement, ClientCardV3UI.SelectionType selection)
        {
            // Captured by the shelf button callback, which runs after Exit and after this.info may
            // have changed.
            HospitalCharacterInfo tmpInfo = info;
            DiagnosticRoomInfo diagRoomInfo = HospitalAreasMapController.Map.drawerDatabase.GetDiagRoomWithType(beautyPackElement.DiagRoom);

            List<ServiceRequiredMedicineData> requiredMedicinesData = new List<ServiceRequiredMedicineData>();
            // Both flags start true and only turn false on a shortfall, so an element with no
            // requirements counts as ready.
            bool curesReady = true;
            bool shelfCreamsReady = true;

            for (int i = 0; i < beautyPackElement.requiredCures.Count; i++)
            {
                var tmpData = new ServiceRequiredMedicineData();
                MedicineRef curMedicine = beautyPackElement.requiredCures[i].Med.GetMedicineRef();
                tmpData.viewStrategy = new ServiceRequiredMedicineViewStrategy();
                tmpData.icon = ResourcesHolder.Get().GetSpriteForCure(curMedicine);
                tmpData.currentAmount = GameState.Get().GetCureCount(curMedicine);
                tmpData.requiredAmount = beautyPackElement.requiredCures[i].Amount;

                // A cure counts as short only when stock is strictly below the required amount.
                // Having 2 of a needed 2 is ready.
                if (tmpData.requiredAmount > tmpData.currentAmount)
                {
                    curesReady = false;
                }

                // The tooltip's storage amount is a snapshot taken when the card is built. The
                // source key is the producer's shop title, or null when no producer is set.
                tmpData.toolTipData = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).transform.localScale)
                {
                    toolTipType = ToolTipType.MedicineDescription,
                    MedicineSourceKey = ResourcesHolder.Get().GetMedicineInfos(curMedicine).producedIn != null ? ResourcesHolder.Get().GetMedicineInfos(curMedicine).producedIn.ShopTitle : null,
                    ToolTipTitleKey = ResourcesHolder.Get().GetMedicineInfos(curMedicine).Name,
                    ItemProductionTimeText = SimpleUI.TimeHelper.GetFormattedTime((int)ResourcesHolder.Get().GetMedicineInfos(curMedicine).ProductionTime),
                    ItemAmountInStorage = GameState.Get().GetCureCount(curMedicine)
                };
                // The tooltip shows while the row is pressed and hides on release.
                tmpData.onPointerDown = delegate
                {
                    ToolTipController.Instance.ShowToolTip(tmpData.toolTipData);
                };
                tmpData.onPointerUp = delegate
                {
                    ToolTipController.Instance.HideToolTip();
                };
                requiredMedicinesData.Add(tmpData);
            }

            // Caches the treatment popup, its shelf initializer and shelf UI before the shelf list
            // below is filled.
            treatmentUIPanel = clientCardV3Controller.GetPopup().GetTreatmentInfoPanel().GetPopup();
            shelfInit = clientCardV3Controller.GetPopup().GetTreatmentInfoPanel().GetPopup().GetEnhancedTreatmentShelfInitializer();
            shelfUI = shelfInit.GetComponent<EnhancedTreatmentShelfUI>();

            enhancedShelfSelectedProductManager = clientCardV3Controller.GetTreatmentInfoPanel().GetPopup().GetEnhancedShelfSelectedProductManager();

            // Unlike the other buttons, this one works only once its tutorial condition is met. It
            // reads the bed ID and copies the client before Exit runs. It then lists each required
            // enhancement that is short in stock and opens the enhancement shop in Concierge view.
            UnityAction shelfButtonAction = delegate
            {
                if (!TutorialConditions_MBF.IsFulfilled(new EnhancmentPlateInClientCardOnClickEnabledTutorialCondition()))
                {
                    return;
                }

                int bedID = HospitalAreasMapController.Map.hospitalBedSystem.GetBedIdForPatient(tmpInfo);
                var tmpEnhancedInfo = tmpInfo;

                Exit();

                var eventArgs = new HoverNotificationEventArgs(SimpleUI.HoverType.Enhanced);
                NotificationCenter.Instance.HoverClosed.Invoke(eventArgs);

                var alertNeededCreams = new List<MedicineRef>();
                // This shortfall list does not look at IsEnhancementAddToShelf, so a short
                // enhancement is listed even when it is already on the shelf.
                foreach (var preCondition in beautyPackElement.requiredEnhancements)
                {
                    if (preCondition.Amount > GameState.Get().GetCureCount(preCondition.Med.GetMedicineRef()))
                    {
                        alertNeededCreams.Add(preCondition.Med.GetMedicineRef());
                    }
                }

                UIManager.onGetPanelReference(UiPanel.EnhancedShopPopup).GetComponent<EnhancedShopInitializer>().Open(() =>
                {
                    // The card reopens after the shop only when the client still exists and has
                    // discard time left.
                    if (tmpEnhancedInfo != null && tmpEnhancedInfo.AutoDiscardTimeLeft > 0)
                    {
                        var clientCardNew = UIManager.onGetPanelReference.Invoke(UiPanel.ClientCardNew).GetComponent<ClientCardV3Initializer>();
                        clientCardNew.InitializeUI(tmpEnhancedInfo, bedID);
                        UIManager.onShowPanel?.Invoke(UiPanel.ClientCardNew);
                    }
                }, alertNeededCreams, EnhancedShopInitializer.ShopViewType.Concierge);
            };

            // TreatTime and the rewards are cast to int, which truncates; a TreatTime of 90.9
            // becomes 90. TreatmentIndex is the completed count, so with 1 element done it points
            // at the second slot.
            var data = new CCV3TreatmentInfoPanelData()
            {
                treatmentRoomNameTerm = diagRoomInfo.ShopTitle,

                actionButtonSendData = new ButtonUI2Data()
                {
                    buttonType = ButtonUI2.ButtonType.label,
                    isGrayscale = false
                },
                currentTreatmentIconWhite = HospitalDataHolder.Instance.GetStoryGfxRoomSymbol(beautyPackElement.DiagRoom),
                currentTreatmentIconGrey = HospitalDataHolder.Instance.GetGfxRoomSymbol(beautyPackElement.DiagRoom),
                requiredTime = (int)beautyPackElement.TreatTime,
                treatmentRoomMiniature = diagRoomInfo.ShopImage,

                selectionType = selection,
                requiredMedicinesData = requiredMedicinesData,

                shelfButton = shelfButtonAction,
                enhancementCloseButtonAction = delegate
                {
                    CloseEnhancedShelf(shelfButtonAction);
                },
                enhancementShopButtonAction = delegate
                {
                    return;
                },

                CointsReward = (int)beautyPackElement.CoinReward,
                ExperianceReward = (int)beautyPackElement.ExpReward,
                TreatmentIndex = info.BeautyPack.GetBeautyPackElementCompletedAmount()
            };
            // Clears the shelf list first, so rows from the previous client or element do not
            // remain.
            enhancedShelfSelectedProductManager.ClearScroll();
            for (int i = 0; i < beautyPackElement.requiredEnhancements.Count; i++)
            {
                var tmpData = new EnhancedShelfSelectedProductData();
                tmpData.viewStrategy = new EnhancedShelfSelectedProductViewStrategy();
                tmpData.selectedProductSprite = beautyPackElement.requiredEnhancements[i].Med.image;
                tmpData.currentAmount = GameState.Get().GetCureCount(beautyPackElement.requiredEnhancements[i].Med.GetMedicineRef());
                tmpData.requiredAmount = beautyPackElement.requiredEnhancements[i].Amount;
                tmpData.Medicine = beautyPackElement.requiredEnhancements[i].Med;
                tmpData.isCheckMarkOn = beautyPackElement.requiredEnhancements[i].IsEnhancementAddToShelf;
                enhancedShelfSelectedProductManager.AddView(tmpData);
                // An enhancement blocks readiness only when it is not on the shelf and stock is
                // short. For example, needing 2 with 1 in stock blocks it, unless the enhancement
                // is already on the shelf.
                if (!tmpData.isCheckMarkOn && tmpData.requiredAmount > tmpData.currentAmount)
                {
                    shelfCreamsReady = false;
                }
            }
            // The send button is marked ready only when both cures and off-shelf enhancements are
            // covered.
            data.curesReady = curesReady && shelfCreamsReady;

            // Three cases: the room is placed and registered; the room has been bought, with a
            // built count above 0, but is not registered; or the room is missing altogether.
            if (HospitalDataHolder.Instance.IsDiagRoomExist(beautyPackElement.DiagRoom))
            {
                switch (beautyPackElement.diagnoseStage)
                {
                    // Diagnose means the client is not sent yet. Both branches open the service
                    // screen on click. Only a queue with free space makes the button blink and
                    // bounce, and only when stock is ready.
                    case DiagnoseStage.Diagnose:
                        data.viewStrategy = new SendToCCV3TreatmentInfoPanelViewStrategy();
                        var diagRoom = HospitalDataHolder.Instance.GetDiagRoom(beautyPackElement.DiagRoom);
                        if (HospitalDataHolder.Instance.ReturnDiseaseQueue(beautyPackElement.DiagRoom).Count < diagRoom.QueueSize)
                        {
                            data.actionButtonSendData.onClick = delegate
                            {
                                if (TutorialValues_MBF.IsTutorialEnabled() && TutorialConditions_MBF.IsFulfilled(new BlockClientCardButtonsTutorialCondition()))
                                {
                                    return;
                                }

                                Exit();
                                // The card closes before the service popup opens, so the two
                                // panels do not overlap.
                                OpenServiceScreen(patient, beautyPackElement.DiagRoom);
                                NotificationCenter.Instance.TreatemntInfoButtonClickedInRelaxHutPopup.Invoke(new BaseNotificationEventArgs());
                            };
                            data.actionButtonSendData.blinking = data.curesReady;
                            data.actionButtonSendData.bouncing = data.curesReady;
                        }
                        else
                        {
                            data.actionButtonSendData.onClick = delegate
                            {
                                if (TutorialValues_MBF.IsTutorialEnabled() && TutorialConditions_MBF.IsFulfilled(new BlockClientCardButtonsTutorialCondition()))
                                {
                                    return;
                                }

                                Exit();
                                OpenServiceScreen(patient, beautyPackElement.DiagRoom);
                                NotificationCenter.Instance.TreatemntInfoButtonClickedInRelaxHutPopup.Invoke(new BaseNotificationEventArgs());
                            };
                        }
                        break;
                    default:
                        // For any other stage, the view depends on the room's current patient.
                        // When the room holds a different patient, this client is shown as queued.
                        // When the room holds this client, or no room is found, progress is shown.
                        DiagnosticRoom diagnosticRoom = HospitalDataHolder.Instance.ReturnDiagRoom(beautyPackElement.DiagRoom);
                        if (diagnosticRoom != null && diagnosticRoom.currentPatient != patient)
                        {
                            data.viewStrategy = new InQueueCCV3TreatmentInfoPanelViewStrategy();
                            data.actionButtonBuyData = delegate
                            {
                                if (TutorialValues_MBF.IsTutorialEnabled() && TutorialConditions_MBF.IsFulfilled(new BlockClientCardButtonsTutorialCondition()))
                                {
                                    return;
                                }

                                Exit();
                                OpenServiceScreen(patient, beautyPackElement.DiagRoom);
                            };
                        }
                        else
                        {
                            data.viewStrategy = new ProgressCCV3TreatmentInfoPanelViewStrategy();
                            data.actionButtonBuyData = delegate
                            {
                                if (TutorialValues_MBF.IsTutorialEnabled() && TutorialConditions_MBF.IsFulfilled(new BlockClientCardButtonsTutorialCondition()))
                                {
                                    return;
                                }

                                Exit();
                                OpenServiceScreen(patient, beautyPackElement.DiagRoom);
                            };
                        }
                        break;
                }
            }
            else if (GameState.BuildedObjects.ContainsKey(diagRoomInfo.Tag) && GameState.BuildedObjects[diagRoomInfo.Tag] > 0)
            {
                RotatableObject room = HospitalAreasMapController.Map.FindRotatableObject(diagRoomInfo.Tag, false);
                if (room.state == RotatableObject.State.waitingForUser)
                {
                    data.viewStrategy = new UnwrapFacilityCCV3TreatmentInfoPanelViewStrategy();
                    data.actionButtonBuyData = delegate
                    {
                        if (TutorialValues_MBF.IsTutorialEnabled() && TutorialConditions_MBF.IsFulfilled(new BlockClientCardButtonsTutorialCondition()))
                        {
                            return;
                        }

                        Exit();
                        // Pans the camera to the room's centre so the player can tap it.
                        MoveToRoom(room);
                    };
                }
                else
                {
                    data.viewStrategy = new BuildingFacilityCCV3TreatmentInfoPanelViewStrategy();
                    data.actionButtonBuyData = delegate
                    {
                        if (TutorialValues_MBF.IsTutorialEnabled() && TutorialConditions_MBF.IsFulfilled(new BlockClientCardButtonsTutorialCondition()))
                        {
                            return;
                        }

                        Exit();
                        MoveToRoom(room);

                        // When the room is still under construction, the click is passed on to it
                        // after the camera moves.
                        if (room != null && room.state == RotatableObject.State.building)
                        {
                            room.ClickBuilding();
                        }
                    };
                }
            }
            else
            {
                // The missing-room button looks up the shop item by tag. SingleOrDefault gives
                // null when nothing matches, in which case nothing is placed. It throws when more
                // than one item matches. A found item is placed facing North at an empty position,
                // and BuildingToMapAdded is announced.
                data.viewStrategy = new MissingFacilityCCV3TreatmentInfoPanelViewStrategy();
                data.actionButtonBuyData = delegate
                {
                    if (TutorialValues_MBF.IsTutorialEnabled() && TutorialConditions_MBF.IsFulfilled(new BlockClientCardButtonsTutorialCondition()))
                    {
                        return;
                    }

                    Exit();
                    var room = HospitalAreasMapController.Map.shopItems.Where(x => x.infos.Tag == diagRoomInfo.Tag).SingleOrDefault();
                    if (room != null)
                    {
                        HospitalAreasMapController.Map.GenerateSimpleRotatableItem(room, Rotation.North, IsoEngine.Vector2i.empty);
                        NotificationCenter.Instance.BuildingToMapAdded.Invoke(new RotationNotificationEventArgs(room));
                    }
                };
            }

            return data;
        }

        private void CloseEnhancedShelf(UnityAction shelfButtonAction)
        {
        }

        /// <summary>
        /// Does nothing when the client controller refuses the send. When the room queue is below
        /// MaxQueueSize, the method splits cures and off-shelf enhancements into missing and
        /// possessed lists and opens the send flow. When the queue is full, it runs actionOnClick
        /// directly. The card exits in both of these cases, but not after the early return.
        /// </summary>
        private void TryAddPremiumClientToDiagRoomQueue(HospitalCharacterInfo info, BeautyPackElement beautyPackElement, UnityAction actionOnClick, bool clientAutoSend)
        {
            if (!ReferenceHolder.Get().clientController.CanSendToBeautyRoom(patient, beautyPackElement))
            {
                return;
            }

            {
                if (HospitalDataHolder.Instance.ReturnDiseaseQueue(beautyPackElement.DiagRoom).Count < HospitalDataHolder.Instance.MaxQueueSize)
                {
                    int amountNeeded, amountPossessed;

                    var missingMedicineBag = new List<IMissingResource>();
                    var possesedMedicineList = new List<IMissingResource>();

                    if (info.BeautyPack != null)
                    {
                        if (beautyPackElement.requiredCures != null)
                        {
                            foreach (var prerequisite in beautyPackElement.requiredCures)
                            {
                                amountNeeded = prerequisite.Amount;
                                amountPossessed = GameState.Get().GetCureCount(prerequisite.Med.GetMedicineRef());

                                if (amountNeeded > amountPossessed)
                                {
                                    // Missing entries carry the shortfall. For example, needing 3
                                    // with 1 in stock records 2.
                                    missingMedicineBag.Add(new MissingMedicine(prerequisite.Med, amountNeeded - amountPossessed, MissingResoucesCategory.Treatment.ToString(), beautyPackElement.DiagRoom.ToString()));
                                }
                                else
                                {
                                    // Possessed entries record the full stock held, not the amount
                                    // needed.
                                    possesedMedicineList.Add(new MissingMedicine(prerequisite.Med, amountPossessed, MissingResoucesCategory.Treatment.ToString(), beautyPackElement.DiagRoom.ToString()));
                                }
                            }
                        }

                        if (beautyPackElement.requiredEnhancements != null)
                        {
                            foreach (var prerequisite in beautyPackElement.requiredEnhancements)
                            {
                                // Enhancements already on the shelf are left out of both lists.
                                if (prerequisite.IsEnhancementAddToShelf)
                                {
                                    continue;
                                }

                                amountNeeded = prerequisite.Amount;
                                amountPossessed = GameState.Get().GetCureCount(prerequisite.Med.GetMedicineRef());

                                if (amountNeeded > amountPossessed)
                                {
                                    missingMedicineBag.Add(new MissingMedicine(prerequisite.Med, amountNeeded - amountPossessed, MissingResoucesCategory.Treatment.ToString(), beautyPackElement.DiagRoom.ToString()));
                                }
                                else
                                {
                                    possesedMedicineList.Add(new MissingMedicine(prerequisite.Med, amountPossessed, MissingResoucesCategory.Treatment.ToString(), beautyPackElement.DiagRoom.ToString()));
                                }
                            }
                        }
                    }

                    var serviceHover = UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<ServiceHoverInitializer>();

                    // actionOnClick goes in the fourth argument when something is missing, and in
                    // the fifth when everything is in stock.
                    if (missingMedicineBag.Count > 0)
                    {
                        serviceHover.SendClientToBeautyRoom(beautyPackElement, info, true, actionOnClick,
                                                              null, null, clientAutoSend);
                    }
                    else
                    {
                        serviceHover.SendClientToBeautyRoom(beautyPackElement, info, true, null, actionOnClick,
                                                                 null, clientAutoSend);
                    }
                }
                else
                {
                    actionOnClick?.Invoke();
                }
                Exit();
            }
        }

        /// <summary>
        /// Builds one slot per beauty-pack element, in order. Healed elements show a checkmark and
        /// the completed tooltip. The first element that is not healed is highlighted and gets the
        /// current tooltip. Later elements get the next-treatment tooltip. With 3 elements and only
        /// the first healed, slot 0 is completed, slot 1 is highlighted with value 2, and slot 2 is
        /// upcoming.
        /// </summary>
        private CCV3TreatmentSlotsPanelData GetTreatmentSlotsData(BeautyPack beautyPack)
        {
            List<CCV3TreatmentSlotData> treatmentSlotsData = new List<CCV3TreatmentSlotData>();

            List<BeautyPackElement> beautyPackElements = beautyPack.GetAllBeautyPackElements();

            bool currentSlotFound = false;

            for (int i = 0; i < beautyPackElements.Count; i++)
            {
                var builder = new CCV3TreatmentSlotData();
                builder.onPointerDownAction = null;
                builder.onPointerUpAction = null;

                if (beautyPackElements[i].diagnoseStage == DiagnoseStage.Healed)
                {
                    builder.viewStrategy = new CompletedCCV3TreatmentSlotViewStrategy();
                    builder.selectionType = ClientCardV3UI.SelectionType.none;
                    builder.isCheckmarkActive = true;
                    var toolTipData = GetCompletedTreatmentToolTipData(beautyPackElements[i]);
                    builder.onPointerDownAction = delegate
                    {
                        ToolTipController.Instance.ShowToolTip(toolTipData);
                    };
                    builder.onPointerUpAction = delegate
                    {
                        ToolTipController.Instance.HideToolTip();
                    };
                }
                else
                {
                    builder.viewStrategy = new AvailableCCV3TreatmentSlotViewStrategy();
                    // Uses the same count-minus-one cast as SetClientData, so the highlighted slot
                    // matches the treatment panel.
                    builder.selectionType = !currentSlotFound ? (ClientCardV3UI.SelectionType)(beautyPackElements.Count - 1) : ClientCardV3UI.SelectionType.none;
                    builder.isCheckmarkActive = false;

                    if (currentSlotFound)
                    {
                        var toolTipData = GetNextTreatmentToolTipData(beautyPackElements[i]);

                        builder.onPointerDownAction = delegate
                        {
                            ToolTipController.Instance.ShowToolTip(toolTipData);
                        };
                        builder.onPointerUpAction = delegate
                        {
                            ToolTipController.Instance.HideToolTip();
                        };
                    }
                    else
                    {
                        var toolTipData = GetCurrentTooltipData(beautyPackElements[i]);

                        builder.onPointerDownAction = delegate
                        {
                            ToolTipController.Instance.ShowToolTip(toolTipData);
                        };
                        builder.onPointerUpAction = delegate
                        {
                            ToolTipController.Instance.HideToolTip();
                        };

                    }

                    // Set after the first element that is not healed, so every later one is shown
                    // as upcoming.
                    currentSlotFound = true;
                }
                builder.treatmentIcon = HospitalDataHolder.Instance.GetGfxRoomSymbol(beautyPackElements[i].DiagRoom);

                treatmentSlotsData.Add(builder);
            }

            var data = new CCV3TreatmentSlotsPanelData()
            {
                viewStrategy = new CCV3TreatmentSlotsPanelViewStrategy(),
                slotsData = treatmentSlotsData.ToArray()
            };

            return data;
        }

        /// <summary>
        /// Builds the speech bubble data. A click hides the bubble, and the text is the localised
        /// form of the key the bubble UI supplies.
        /// </summary>
        private AvatarClientMessageBubbleData GetAvatarClientMessageBubbleData()
        {
            var builder = new AvatarClientMessageBubbleData();

            AvatarClientMessageBubbleUI bubbleUI = clientCardV3Controller.GetAvatarClientMessageBubblePanel().GetAvatarClientMessageBubbleUI();

            builder.viewStrategy = new AvatarClientBubbleViewStrategy();
            builder.onBubbleMessageClick = delegate
            {
                bubbleUI.SetBubbleMessageActive(false);
            };
            // The text is resolved now, so a language change after the card opens does not update
            // it.
            builder.messageText = ScriptLocalization.Get(bubbleUI.GetNewMessageText());

            return builder;
        }

        /// <summary>
        /// Tooltip for the active slot: the room title with the current-treatment text.
        /// </summary>
        public ToolTipData GetCurrentTooltipData(BeautyPackElement beautyPackElement)
        {
            var diagRoomInfo = HospitalAreasMapController.Map.drawerDatabase.GetDiagRoomWithType(beautyPackElement.DiagRoom);

            ToolTipData tooltipData = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).transform.localScale)
            {
                toolTipType = ToolTipType.PlainTextDescription,
                ToolTipTitleKey = diagRoomInfo.ShopTitle,
                LongTextDescriptionKey = TOOLTIP_CURRENT,
            };

            return tooltipData;
        }

        /// <summary>
        /// Tooltip for an upcoming slot, with its coin and XP rewards. When the room exists, it
        /// lists cures and then enhancements, each with stock and required amount. When the room is
        /// missing, it shows the room image with no items.
        /// </summary>
        public ToolTipData GetNextTreatmentToolTipData(BeautyPackElement beautyPackElement)
        {
            var diagRoomInfo = HospitalAreasMapController.Map.drawerDatabase.GetDiagRoomWithType(beautyPackElement.DiagRoom);

            ToolTipData tooltipData = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).transform.localScale)
            {
                toolTipType = ToolTipType.TreatmentTypeDescription,
                ToolTipTitleKey = diagRoomInfo.ShopTitle,
                ExpReward = (int)beautyPackElement.ExpReward,
                CoinReward = (int)beautyPackElement.CoinReward,
            };

            if (HospitalDataHolder.Instance.IsDiagRoomExist(beautyPackElement.DiagRoom))
            {
                tooltipData.treatmentToolTipData = new List<TreatmentToolTipItemData>();

                for (int i = 0; i < beautyPackElement.requiredCures.Count; i++)
                {
                    MedicineRef curMedicine = beautyPackElement.requiredCures[i].Med.GetMedicineRef();

                    tooltipData.treatmentToolTipData.Add(new TreatmentToolTipItemData()
                    {
                        possessAmountOfPrerequisite = GameState.Get().GetCureCount(curMedicine),
                        requiredAmountOfPrerequisite = beautyPackElement.requiredCures[i].Amount,
                        iconSprite = beautyPackElement.requiredCures[i].Med.image,
                        isEnhancementMed = false
                    });
                }

                for (int i = 0; i < beautyPackElement.requiredEnhancements.Count; i++)
                {
                    MedicineRef curMedicine = beautyPackElement.requiredEnhancements[i].Med.GetMedicineRef();

                    tooltipData.treatmentToolTipData.Add(new TreatmentToolTipItemData()
                    {
                        possessAmountOfPrerequisite = GameState.Get().GetCureCount(curMedicine),
                        requiredAmountOfPrerequisite = beautyPackElement.requiredEnhancements[i].Amount,
                        iconSprite = beautyPackElement.requiredEnhancements[i].Med.image,
                        isEnhancementMed = true
                    });
                }
                // Size rules: more than 6 items in total, or more than 3 cures, gives Large; any
                // enhancement otherwise gives Big; otherwise Normal. For example, 2 cures with 3
                // enhancements give Big, 4 cures give Large, and 2 cures alone give Normal.
                if (beautyPackElement.requiredCures.Count + beautyPackElement.requiredEnhancements.Count > 6 || beautyPackElement.requiredCures.Count > 3)
                {
                    tooltipData.tooltipSize = ToolTipSize.Large;
                }
                else
                {
                    if (beautyPackElement.requiredEnhancements.Count > 0)
                    {
                        tooltipData.tooltipSize = ToolTipSize.Big;
                    }
                    else
                    {
                        tooltipData.tooltipSize = ToolTipSize.Normal;
                    }
                }
            }
            else
            {
                tooltipData.missingTreatmentIcon = diagRoomInfo.ShopImage;
                tooltipData.tooltipSize = ToolTipSize.Normal;
            }
            return tooltipData;
        }

        /// <summary>
        /// Tooltip for a healed slot: the room title with the treatment-collected text.
        /// </summary>
        public ToolTipData GetCompletedTreatmentToolTipData(BeautyPackElement beautyPackElement)
        {
            var diagRoomInfo = HospitalAreasMapController.Map.drawerDatabase.GetDiagRoomWithType(beautyPackElement.DiagRoom);

            ToolTipData tooltipData = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).transform.localScale)
            {
                toolTipType = ToolTipType.PlainTextDescription,
                ToolTipTitleKey = diagRoomInfo.ShopTitle,
                LongTextDescriptionKey = TREATMENT_COMPLETED,
            };

            return tooltipData;
        }

        /// <summary>
        /// Stores the handle so KillClientCardCoroutines can stop this timer when the card is
        /// reused or disabled.
        /// </summary>
        private void StartCountingCoroutine(ProgressBarUI progressBarUI, bool isTreatmentBuilding = false)
        {
            countTreatmentCoroutine = StartCoroutine(CountRemainingTime(progressBarUI, isTreatmentBuilding));
        }

        private void StartAutoDiscardCoroutineTimeText(TextMeshProUGUI timerText, HospitalCharacterInfo info)
        {
            autoDiscardTimeLeftCoroutine = StartCoroutine(CountAutoDiscardTime(timerText, info));
        }

        private void StartBedCounterCoroutine(ProgressBarUI progressBarUI, HospitalBed bed, TextMeshProUGUI speedupCostText)
        {
            bedCounterCoroutine = StartCoroutine(CountBedSpawnTime(progressBarUI, bed, speedupCostText));
        }

        /// <summary>
        /// Starts a delayed trigger. The handle is stored in clientCardAnimCoroutine and replaces
        /// any earlier one.
        /// </summary>
        public void StartAnimWithDelay(string trigerName, float delay)
        {
            clientCardAnimCoroutine = StartCoroutine(ClientCardAnimator(trigerName, delay));
        }

        /// <summary>
        /// Waits for the delay before checking the Animator, so a trigger still fires when the
        /// Animator is assigned during the wait.
        /// </summary>
        private IEnumerator ClientCardAnimator(string trigerName, float delay)
        {
            yield return new WaitForSeconds(delay);

            if (animator != null)
            {
                animator.SetTrigger(trigerName);
            }
        }

        /// <summary>
        /// Refreshes the discard countdown every 0.1 s, rounded up to whole seconds, while time is
        /// left. The loop ends once the time reaches 0 or below and does not change the text again.
        /// </summary>
        private IEnumerator CountAutoDiscardTime(TextMeshProUGUI timerText, HospitalCharacterInfo info)
        {
            while (info.AutoDiscardTimeLeft > 0)
            {
                if (timerText != null)
                {
                    timerText.text = SimpleUI.TimeHelper.GetFormattedShortTime(Mathf.CeilToInt(info.AutoDiscardTimeLeft));
                }
                yield return new WaitForSeconds(0.1f);
            }
        }

        /// <summary>
        /// Refreshes the spawn bar and speed-up price every 0.1 s while time is left. When the
        /// timer ends at exactly 0, it shows the client-on-the-way message and closes the card if
        /// it is still active.
        /// </summary>
        private IEnumerator CountBedSpawnTime(ProgressBarUI progressBarUI, HospitalBed bed, TextMeshProUGUI speedupCostText)
        {
            while (bed.bedTimeLeftTillNextSpawn > 0)
            {
                if (progressBarUI != null && bed != null)
                {
                    // Elapsed time is worked out the same way as the initial bar in
                    // SetWaitingForClientSpawnData, so the first refresh does not make the bar
                    // jump.
                    var currentTime = Mathf.CeilToInt(Mathf.Clamp(bed.bedTimeTillNextSpawn - bed.bedTimeLeftTillNextSpawn, 0, Int32.MaxValue));
                    var totalTime = Mathf.CeilToInt(bed.bedTimeTillNextSpawn);
                    progressBarUI.SetBar(currentTime, totalTime);

                    speedupCostText.text = GetSpeedupCost(bed.bedTimeLeftTillNextSpawn, bed.bedTimeTillNextSpawn).ToString();
                }
                yield return new WaitForSeconds(0.1f);
            }
            // The equality test means a time left below zero ends the loop without showing the
            // message or closing the card.
            if (bed.bedTimeLeftTillNextSpawn == 0)
            {
                HospitalAreasMapController.Map.hospitalBedSystem.ShowClientOnWayMessage();

                if (this.isActiveAndEnabled)
                {
                    Exit();
                }
            }
        }

        /// <summary>
        /// Fills a progress bar until it reaches its total. In treatment mode, it reads the
        /// patient's diagnose time and the total treat time for the patient's room. In build mode,
        /// it shows BuildTime minus BuildStartTime for the current element's room; for example, 100
        /// and 40 give 60 of 100. A null patient ends the coroutine at once.
        /// </summary>
        private IEnumerator CountRemainingTime(ProgressBarUI progressBarUI, bool isTreatmentBuilding)
        {
            if (patient != null)
            {
                if (!isTreatmentBuilding)
                {
                    DiagnosticRoom room = HospitalDataHolder.Instance.ReturnPatientDiagnosisRoom(patient);

                    float currentTime = patient.GetCurrentDiagnoseTime();
                    float totalTime = patient.GetHospitalCharacterInfo().GetTotalTreatTime(room);

                    while (currentTime < totalTime)
                    {
                        // Both values are read again each tick because the total can change while
                        // the treatment runs.
                        currentTime = patient.GetCurrentDiagnoseTime();
                        totalTime = patient.GetHospitalCharacterInfo().GetTotalTreatTime(room);

                        // SetBar returns the bar ID, which is stored back on the patient and
                        // passed in again next tick.
                        patient.SetProgresBarID(progressBarUI.SetBar((int)currentTime, (int)totalTime, ProgressBarUI.progressBarType.time, patient.GetProgresBarID()));

                        yield return new WaitForSeconds(0.1f);
                    }
                }
                else
                {
                    HospitalCharacterInfo info = patient.GetHospitalCharacterInfo();

                    if (info != null)
                    {
                        BeautyPackElement beautyPackElement = info.BeautyPack.GetFirstNotCompletedBeautyPackElement();

                        if (beautyPackElement != null)
                        {
                            DiagnosticRoomInfo diagRoomInfo = HospitalAreasMapController.Map.drawerDatabase.GetDiagRoomWithType(beautyPackElement.DiagRoom);

                            RotatableObject room = HospitalAreasMapController.Map.FindRotatableObject(diagRoomInfo.Tag, false);

                            float totalBuildTime = room.BuildTime;
                            float currentBuidTime = totalBuildTime - room.BuildStartTime;

                            while (currentBuidTime < totalBuildTime)
                            {
                                currentBuidTime = totalBuildTime - room.BuildStartTime;

                                patient.SetProgresBarID(progressBarUI.SetBar((int)currentBuidTime, (int)totalBuildTime, ProgressBarUI.progressBarType.time, patient.GetProgresBarID()));

                                yield return new WaitForSeconds(0.1f);
                            }
                        }
                    }
                }
            }

            yield return null;
        }

        /// <summary>
        /// Resets the queued Animator triggers first, then stops the animation, treatment, discard
        /// and bed coroutines and clears their handles, so none of them fires into the next card.
        /// </summary>
        private void KillClientCardCoroutines()
        {
            if (animator != null)
            {
                animator.ResetTrigger(FIRST_OPEN_TUTORIAL_TRIGGER);
                animator.ResetTrigger(FIRST_OPEN_TUTORIAL_GIFT_TRIGGER);
                animator.ResetTrigger(FIRST_OPEN_TRIGGER);
                animator.ResetTrigger(SWITCH_TO_2_TRIGGER);
                animator.ResetTrigger(SWITCH_TO_3_TRIGGER);
                animator.ResetTrigger(TASK_1_TRIGGER);
                animator.ResetTrigger(TASK_2_TRIGGER);
                animator.ResetTrigger(TASK_3_TRIGGER);
                animator.ResetTrigger(TRAY_IN_TRIGGER);
            }
            if (clientCardAnimCoroutine != null)
            {
                StopCoroutine(clientCardAnimCoroutine);
                clientCardAnimCoroutine = null;
            }
            if (countTreatmentCoroutine != null)
            {
                StopCoroutine(countTreatmentCoroutine);
                countTreatmentCoroutine = null;
            }
            if (autoDiscardTimeLeftCoroutine != null)
            {
                StopCoroutine(autoDiscardTimeLeftCoroutine);
                autoDiscardTimeLeftCoroutine = null;
            }
            if (bedCounterCoroutine != null)
            {
                StopCoroutine(bedCounterCoroutine);
                bedCounterCoroutine = null;
            }
        }

        /// <summary>
        /// Marks every healed element whose reward is not yet collected as collected, and rebuilds
        /// the card after each one. Two such elements cause two rebuilds, each replaying the intro
        /// animation, since the default updateAnimation is used.
        /// </summary>
        private void CollectAllRewards()
        {
            if (info != null)
            {
                List<BeautyPackElement> beautyPackElements = info.BeautyPack.GetAllBeautyPackElements();

                if (beautyPackElements != null && beautyPackElements.Count > 0)
                {
                    for (int i = 0; i < beautyPackElements.Count; i++)
                    {
                        if (beautyPackElements[i].diagnoseStage == DiagnoseStage.Healed && beautyPackElements[i].IsRewardCollected == false)
                        {
                            beautyPackElements[i].SetRewardAsCollected();
                            SetClientData(info, selectedBedID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes before adding, so calling this repeatedly never leaves the same handler
        /// subscribed twice.
        /// </summary>
        private void AddListeners()
        {
            RemoveListners();

            ReferenceHolder.Get().clientController.OnClientRefresh += ClientController_OnClientRefresh;
            ReferenceHolder.Get().clientController.OnClientDischarge += ClientController_OnClientDischarge;
            NotificationCenter.Instance.ReadyToUnwrap.Notification += ReadyToUnwrap_Notification;
        }

        /// <summary>
        /// The ReferenceHolder check lets teardown proceed when it is already gone. The medicine
        /// subscription is removed here too, so Exit also stops stock updates.
        /// </summary>
        private void RemoveListners()
        {
            GameState.onMedicineAmountChanged -= OnMedicineAmountChange;

            if (ReferenceHolder.Get() != null)
            {
                ReferenceHolder.Get().clientController.OnClientRefresh -= ClientController_OnClientRefresh;
                ReferenceHolder.Get().clientController.OnClientDischarge -= ClientController_OnClientDischarge;
            }

            NotificationCenter.Instance.ReadyToUnwrap.Notification -= ReadyToUnwrap_Notification;
        }

        /// <summary>
        /// Rebuilds only when the shown client still sits in the card's bed, and passes
        /// updateAnimation false so the rebuild does not replay the intro.
        /// </summary>
        private void ClientController_OnClientRefresh(HospitalCharacterInfo client = null)
        {
            if (info != null)
            {
                int bedId = HospitalAreasMapController.Map.hospitalBedSystem.GetBedIdForPatient(info);
                if (bedId == selectedBedID)
                {
                    SetClientData(info, selectedBedID, updateAnimation: false);
                }
            }
        }

        /// <summary>
        /// When the client in the shown bed leaves, the card switches to the waiting view for that
        /// bed. After Exit, selectedBedID is -1 and never matches, because bedID must be 0 or more.
        /// </summary>
        private void ClientController_OnClientDischarge(HospitalCharacterInfo info, int bedID)
        {
            if (bedID >= 0 && bedID == selectedBedID)
            {
                HospitalBed bed = HospitalAreasMapController.Map.hospitalBedSystem.GetBedSForID(bedID);
                if (bed != null)
                {
                    InitializeWaitingForClientSpawnUI(bedID, bed);
                    UIManager.onShowPanel?.Invoke(UiPanel.ClientCardNew);
                }
            }
        }

        /// <summary>
        /// When a diagnostic room of the shown treatment's type finishes building, the card is
        /// rebuilt so the treatment panel can choose its view again.
        /// </summary>
        private void ReadyToUnwrap_Notification(FinishedBuildingEventArgs eventArgs)
        {
            if (eventArgs != null && eventArgs.Obj != null && eventArgs.Obj is DiagnosticRoom)
            {
                DiagnosticRoom room = (DiagnosticRoom)(eventArgs.Obj);

                if (room.RoomType == diagRoomType)
                {
                    ClientController_OnClientRefresh();
                }
            }
        }

        /// <summary>
        /// Pans over 1 s to the room's centre by adding HalfSize x to the x position and HalfSize y
        /// to the z position. For example, position (10, 0, 20) with a half size of (2, 3) gives
        /// (12, 0, 23).
        /// </summary>
        private void MoveToRoom(RotatableObject room)
        {
            Vector3 pos = new Vector3(room.GetActualGameObject().transform.position.x + room.HalfSize.x,
                              room.GetActualGameObject().transform.position.y,
                              room.GetActualGameObject().transform.position.z + room.HalfSize.y);
            ReferenceHolder.Get().engine.MainCamera.SmoothMoveToPoint(pos, 1.0f);
        }

        /// <summary>
        /// Opens the service popup for the patient and the registered room of that type, then asks
        /// badges to refresh.
        /// </summary>
        private void OpenServiceScreen(IDiagnosePatient selectedPatient, DiagRoomType diagRoomType)
        {
            var servicePopupInit = UIManager.onGetPanelReference?.Invoke(UiPanel.ServicePopup).GetComponent<ServiceHoverInitializer>();
            DiagnosticRoom room = HospitalDataHolder.Instance.ReturnDiagRoom(diagRoomType);
            servicePopupInit.Initialize(selectedPatient, room);
            UIManager.onShowPanel?.Invoke(UiPanel.ServicePopup);
            BadgeNotificationCenter.onBadgeRefreshDemand?.Invoke();
        }

        /// <summary>
        /// Works out readiness again for the first unfinished element on any stock change; the
        /// changed medicine itself is not checked. It uses the same rules as
        /// GetTreatmentInfoPanelData and sets the indicator, bounce and blink together.
        /// </summary>
        private void OnMedicineAmountChange(MedicineRef medicine)
        {
            if (info == null)
            {
                return;
            }

            bool curesReady = true;
            bool shelfCreamsReady = true;

            if (info == null)
            {
                return;
            }

            if (info.BeautyPack == null)
            {
                return;
            }

            BeautyPackElement beautyPackElement = info.BeautyPack.GetFirstNotCompletedBeautyPackElement();
            if (beautyPackElement == null)
            {
                return;
            }

            // A missing cure list ends the update before enhancements are checked, leaving the
            // indicator as it was.
            if (beautyPackElement.requiredCures == null)
            {
                return;
            }

            for (int i = 0; i < beautyPackElement.requiredCures.Count; i++)
            {
                MedicineRef curMedicine = beautyPackElement.requiredCures[i].Med.GetMedicineRef();

                if (beautyPackElement.requiredCures[i].Amount > GameState.Get().GetCureCount(curMedicine))
                {
                    curesReady = false;
                }
            }

            for (int i = 0; i < beautyPackElement.requiredEnhancements.Count; i++)
            {
                if (!beautyPackElement.requiredEnhancements[i].IsEnhancementAddToShelf && beautyPackElement.requiredEnhancements[i].Amount > GameState.Get().GetCureCount(beautyPackElement.requiredEnhancements[i].Med.GetMedicineRef()))
                {
                    shelfCreamsReady = false;
                }
            }

            // Indicator, bounce and blink all use the same combined flag, so they switch on and
            // off together.
            clientCardV3Controller.GetPopup().GetTreatmentInfoPanel().SetCuresReadyIndicatorActive(curesReady && shelfCreamsReady);
            clientCardV3Controller.GetPopup().GetTreatmentInfoPanel().GetActionButton().SetBouncing(curesReady && shelfCreamsReady);
            clientCardV3Controller.GetPopup().GetTreatmentInfoPanel().GetActionButton().SetBlinking(curesReady && shelfCreamsReady);
        }
    }
}
