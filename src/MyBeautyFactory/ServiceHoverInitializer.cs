/*
 * Drives the service popup for one diagnostic room. Initialize reads the room's current patient,
 * its queue and the clients available for it, builds one data object per panel, passes them to
 * serviceHoverController and moves the camera to the room. Later changes arrive through client,
 * wave, ad-state and queue-refresh events, and each rebuilds only the panels it affects. Dragging
 * an available client spawns a miniature whose callbacks preview the client in the queue and then
 * commit it through SendClientToBeautyRoom, which checks and takes the required cures. The shared
 * fields room, patient, selectedPatient and singleBouncePatient decide selection, bounce and glow
 * in every builder.
 */
using Hospital;
using I2.Loc;
using IsoEngine;
using MovementEffects;
using SimpleUI;
using SmartUI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Hospital.Story;
using MireTra;

namespace MyBeautyFactory
{
    /// <summary>
    /// Popup initializer for a single diagnostic room at a time. Initialize must run before any
    /// other public method, because hoverUI, progressBar, room and availableClients are set there
    /// and are read without null checks by most builders and handlers.
    /// </summary>
    public class ServiceHoverInitializer : UIInitializer
    {
        [Header("Reference")]
        [SerializeField]
        private ServiceHoverController serviceHoverController;

        [SerializeField]
        private GameObject serviceHoverDragableMiniature;

        [SerializeField]
        private HorizontalLayoutGroup availableClientContent;

        [SerializeField]
        private Animator availableClientAnimator;

        /// <summary>
        /// Default width handed to the available-customers scroll data on every build, so each
        /// rebuild resets the panel to this width.
        /// </summary>
        [Header("Parameters")]
        [SerializeField]
        private int defaultAvailableWidth = 460;
        /// <summary>
        /// Vertical drag distance, in canvas units before scaling, that a portrait must be pulled
        /// before it turns into a miniature. The value is negative, so only a downward pull counts.
        /// </summary>
        [SerializeField]
        private float showDraggableTreshold = -50.0f;

        /// <summary>
        /// Seconds used both for the camera move to the room in Initialize and for the smooth zooms
        /// in ZoomIn and ZoomOut.
        /// </summary>
        [SerializeField]
        private float camMoveTime = 1.5f;

        /// <summary>
        /// -1 means no zoom has been saved yet. ZoomIn records the camera zoom only while the field
        /// holds -1, and ZoomOut puts -1 back so the next ZoomIn records a fresh value.
        /// </summary>
        private float startingZoom = -1f;
        private float zoomTime = 0.5f;
        /// <summary>
        /// 0 means the camera's minimum zoom has not been saved yet, so ZoomIn stores it only on
        /// its first run.
        /// </summary>
        private float prevMinZoom = 0f;
        private float popUpZoom = 4f;
        private bool prevZoomEnabled;
        private bool isZoomOut = true;
        private float minZoom;
        /// <summary>
        /// When true, Exit also kills timers, clears the map touch action and drops all event
        /// subscriptions. AddClientToQueue sets it to false while a send is pending, so the popup
        /// can close for another panel and still receive the callbacks that reopen it.
        /// </summary>
        private bool unsubscribeAllAtExit = true;
        /// <summary>
        /// 0 means the layout spacing has not been captured yet. Initialize stores the spacing the
        /// first time it runs and writes it back on every later run.
        /// </summary>
        private float defaultClientSpacing = 0f;

        /// <summary>
        /// Client currently being treated in the room, read from room.currentPatient. Null when the
        /// room is idle; in that case the current-customer panel uses its empty view and the
        /// progress bar is hidden.
        /// </summary>
        private IDiagnosePatient patient = null;
        /// <summary>
        /// Client whose portrait is highlighted and whose info panel is open. It is cleared
        /// whenever a client is sent, healed, refreshed away or the queue is enlarged.
        /// </summary>
        private IDiagnosePatient selectedPatient = null;
        /// <summary>
        /// Client whose portrait should play a single bounce. Any pointer press on a portrait
        /// clears it, so the bounce plays only until the player touches a portrait.
        /// </summary>
        private IDiagnosePatient singleBouncePatient = null;
        /// <summary>
        /// Clients that can still be sent to this room, in the order their portraits were added to
        /// the scroll. When a client is sent it is removed here and its slot is marked disabled,
        /// which keeps this list lined up with the enabled slots.
        /// </summary>
        private List<IDiagnosePatient> availableClients = null;
        private DiagnosticRoom room;
        private StoryCharacter.StoryCharacterTag characterTag = StoryCharacter.StoryCharacterTag.Default;

        private ProgressBarUI progressBar;
        private ServiceHoverUI hoverUI;
        private const string ALL_QUEUED = "ALL_QUEUED";
        private const string ALL_DONE = "ALL_DONE";
        private const string QUEUE_FULL = "QUEUE_FULL_TITLE";
        private const string GIFT_WAVE_FINISHED_TITLE = "GIFT_SYSTEM/GIFT_WAVE_FINISHED_TITLE";
        private TextMeshProUGUI nextWaveTimer;

        /// <summary>
        /// Wave number last seen by NextWaveAdController_onRefreshState. Initialize resets it to
        /// -1, so the first refresh event after opening always rebuilds the available-customers
        /// panel.
        /// </summary>
        private int waveNumber = -1;

        public const string IDLE_TRIGGER = "Idle";
        public const string SHOW_TRIGGER = "Show";

        /// <summary>
        /// Handle of the one-second loop that advances the treatment progress bar. It is null when
        /// no loop is running, and the start and kill helpers rely on that.
        /// </summary>
        private IEnumerator<float> countCoroutine;
        /// <summary>
        /// Handle of the one-second loop that updates the next-wave timer text, kept so a rebuild
        /// can stop the old loop before starting a new one.
        /// </summary>
        private IEnumerator<float> nextWaveCountCoroutine;
        private List<IEnumerator<float>> effectCoroutines = new List<IEnumerator<float>>();
        /// <summary>
        /// Finishing step for a client that has just been previewed into a queue slot.
        /// AddTemoraryClientToQueue sets it, the resources-used callback in AddClientToQueue runs
        /// it once, and any queue rebuild clears it because the slot it points at is replaced.
        /// </summary>
        private UnityAction onClientAdded = null;

        /// <summary>
        /// Flower particle effects waiting for the service popup to be shown. Handlers are added
        /// while the popup is hidden and are run and cleared in OnPanelShowed, or dropped in
        /// OnPanelClose.
        /// </summary>
        private UnityAction playFlowerParticleOnPanelShowed;

        /// <summary>
        /// Flying gift object from the last flower particle, kept so Exit can hide it if the popup
        /// closes while it is still moving.
        /// </summary>
        private GameObject flyObj;

        /// <summary>
        /// Pointer height at the start of a portrait drag, compared against the scaled threshold on
        /// each drag update.
        /// </summary>
        private float dragStartYPosition = 0;

        private void OnEnable()
        {
            // Each handler is removed before it is added, so enabling the component again never
            // leaves two subscriptions that would call Exit twice for one gesture.
            ReferenceHolder.Get().engine.MainCamera.OnZoomGesture -= ExitOnGesture;
            ReferenceHolder.Get().engine.MainCamera.OnDoubleFingerSwipe -= ExitOnGesture;
            ReferenceHolder.Get().engine.MainCamera.OnZoomGesture += ExitOnGesture;
            ReferenceHolder.Get().engine.MainCamera.OnDoubleFingerSwipe += ExitOnGesture;

            // Static UIComponent events are shared by all panels, so the handlers filter on
            // UiPanel.ServicePopup themselves.
            UIComponent.OnShowed -= OnPanelShowed;
            UIComponent.OnShowed += OnPanelShowed;

            UIComponent.OnClose -= OnPanelClose;
            UIComponent.OnClose += OnPanelClose;
        }

        private void OnDisable()
        {
            ReferenceHolder.Get().engine.MainCamera.OnZoomGesture -= ExitOnGesture;
            ReferenceHolder.Get().engine.MainCamera.OnDoubleFingerSwipe -= ExitOnGesture;
            UIComponent.OnShowed -= OnPanelShowed;
            UIComponent.OnClose -= OnPanelClose;
        }

        /// <summary>
        /// Builds the whole popup for a room and optionally selects a client. selectedPatient may
        /// be null. If it is set, the info panel opens with the required cures listed only when the
        /// client is still among the available clients. Event subscriptions are made here, and the
        /// queue-refresh callback is bound to this room.
        /// </summary>
        public void Initialize(IDiagnosePatient selectedPatient, DiagnosticRoom room)
        {
            // Forces the next ad-state refresh to rebuild the available-customers panel, because
            // no real wave number equals -1.
            waveNumber = -1;

            //Fix for mini connected queue - third medicine view was expanded, set default spacing by set default width of services queue
            if(defaultClientSpacing == 0f)
            {
                defaultClientSpacing = availableClientContent.spacing;
            }
            else
            {
                availableClientContent.spacing = defaultClientSpacing;
            }

            // Clears any trigger left set by an earlier opening, so the animator does not fire a
            // stale Show or Idle when the popup is built again.
            availableClientAnimator.ResetTrigger(IDLE_TRIGGER);
            availableClientAnimator.ResetTrigger(SHOW_TRIGGER);

            unsubscribeAllAtExit = true;
            // Any map touch closes the popup, but only when the tutorial allows closing. The
            // camera is stopped and player input unblocked first, so an unfinished camera move
            // cannot keep the map locked after Exit.
            HospitalAreasMapController.Map.ResetOntouchAction();
            HospitalAreasMapController.Map.ChangeOnTouchType((x) =>
            {
                if(TutorialConditions_MBF.IsFulfilled(new HoverCloseEnabledTutorialCondition(UiPanel.ServicePopup)))
                {
                    ReferenceHolder.Get().engine.MainCamera.StopCameraMoveAnywayAndUnblockPlayerInteraction();
                    Exit();
                }
            });

            //Invoke when swiping
            ReferenceHolder.Get().engine.MainCamera.OnZoomGesture -= ExitOnGesture;
            ReferenceHolder.Get().engine.MainCamera.OnZoomGesture += ExitOnGesture;
            ReferenceHolder.Get().engine.MainCamera.OnDoubleFingerSwipe -= ExitOnGesture;
            ReferenceHolder.Get().engine.MainCamera.OnDoubleFingerSwipe += ExitOnGesture;

            // Subscriptions come before the data builders. Timers from an earlier room are killed,
            // so none keeps writing into a panel that now belongs to another room.
            SubscribeMethods();
            KillCountCoroutines();

            // patient, selectedPatient, singleBouncePatient and room must be set before any
            // Get...Data call, because every builder reads these fields. The client passed in
            // becomes both the selected client and the one-time bounce target.
            patient = room.currentPatient;
            this.selectedPatient = selectedPatient;
            this.singleBouncePatient = selectedPatient;
            this.room = room;

            // The list comes from the client controller for this room type. SetAvailableCustomers
            // and the selection lookup below both depend on it being filled first.
            availableClients = ReferenceHolder.Get().clientController.GetAvailableClients(room.RoomType);

            ShopRoomInfo shopRoomInfo = room.GetRoomInfo();

            if (this.room != null)
            {
                // Opening the popup counts as having seen the room's new wave, so the new-wave
                // mark for this room type is removed from the game state.
                GameState.Get().RemoveNewWaveForRoom(room.RoomType);
            }

            if (shopRoomInfo is DiagnosticRoomInfo)
            {
                characterTag = ((DiagnosticRoomInfo)shopRoomInfo).StoryCharacter;
            }

            // Every panel builder casts the room info to DiagnosticRoomInfo. The popup is anchored
            // in the world at the room's position shifted by its half size on x and z.
            ServiceHoverData data = new ServiceHoverData()
            {
                viewStrategy = new ServiceHoverViewStrategy(),
                headerPanelData = GetHeaderData((DiagnosticRoomInfo)shopRoomInfo),
                availableCustomersPanelData = GetAvailableCustomersData((DiagnosticRoomInfo)shopRoomInfo),
                currentCustomerPanelData = GetCurrentCustomerPanelData((DiagnosticRoomInfo)shopRoomInfo),
                queuePanelData = GetQueuePanelData((DiagnosticRoomInfo)shopRoomInfo),
                bookingPanelData = GetBookingPanelData((DiagnosticRoomInfo)shopRoomInfo),
                worldHoverPosition = new Vector3(room.GetActualGameObject().transform.position.x + room.HalfSize.x,
                                                 room.GetActualGameObject().transform.position.y,
                                                 room.GetActualGameObject().transform.position.z + room.HalfSize.y),
                onCloseButtonClicked = () =>
                {
                    Exit();
                }
            };

            serviceHoverController.Initialize(data);

            // The popup, progress bar and timer text are looked up once and cached. Later openings
            // reuse these same objects, and that is why Initialize can be called again for a
            // different room.
            if (hoverUI == null)
            {
                hoverUI = serviceHoverController.GetPopup();
            }

            if(progressBar == null)
            {
                progressBar = hoverUI.GetCustomerPanelController().GetProgressBar();
            }

            if(nextWaveTimer == null)
            {
                nextWaveTimer = hoverUI.GetAvailableCustomerPanelController().GetTimerText();
            }

            // true marks this as the first fill of the bar for the opening. With no patient the
            // bar is hidden instead.
            SetProgressBar(true);

            if(patient != null)
            {
                StartCountCoroutine();
            }

            // The scroll is refilled after the data-driven Initialize, because per-slot callbacks
            // such as drag and pointer press are attached to the views here and not through the
            // panel data.
            SetAvailableCustomers(hoverUI);
            

            if(selectedPatient != null)
            {
                // A client still in availableClients has not been sent yet, so its required cures
                // are listed. A queued or treated client gets the info panel without them.
                if(availableClients.Contains(selectedPatient))
                {
                    ShowCustomerInfoPanel(selectedPatient, true);
                }
                else
                {
                    ShowCustomerInfoPanel(selectedPatient, false);
                }
            }

            if (this.room != null)
            {
                DiagnosticRoom diagRoomTmp = room;
                DiagnosticRoomInfo diagRoomInfoTmp = (DiagnosticRoomInfo)room.GetRoomInfo();
                // The room calls this when its queue changes. The lambda keeps its own copies of
                // the room and its info, so a refresh reaches this popup only while the type it
                // reports matches the room the popup was opened for. UnsubscribeMethods sets the
                // callback to null.
                room.onQueueRefresh = (DiagRoomType diagRoomType) =>
                {
                    if(diagRoomTmp != null && diagRoomTmp.RoomType == (DiagRoomType)diagRoomType)
                    {
                        RefreshQueueAndCustomerView(diagRoomTmp, diagRoomInfoTmp);
                    }
                };
            }

            // Camera target is the room's tile origin plus half its tile size, plus the room
            // info's camera offset and the room's own camera position. The room's y coordinate
            // maps to the world z axis.
            ReferenceHolder.Get().engine.MainCamera.SmoothMoveToPoint
            (
                new Vector3(room.position.x + room.actualData.tilesX / 2 + room.GetRoomInfo().CameraOffset.x + room.GetRoomCameraPosition().x, 0,
                room.position.y + room.actualData.tilesY / 2 + room.GetRoomInfo().CameraOffset.y + room.GetRoomCameraPosition().y), camMoveTime
            );
        }

        /// <summary>
        /// Clears the map touch action before Initialize sets a new one. The header's previous and
        /// next buttons call this to switch rooms without closing the panel.
        /// </summary>
        public void OpenRoom(DiagnosticRoom diagRoom)
        {
            HospitalAreasMapController.Map.ResetOntouchAction();
            Initialize(null, diagRoom);
        }

        /// <summary>
        /// Handler for zoom and two-finger swipe gestures. It closes the popup only when the
        /// tutorial allows closing.
        /// </summary>
        private void ExitOnGesture()
        {
            if (TutorialConditions_MBF.IsFulfilled(new HoverCloseEnabledTutorialCondition(UiPanel.ServicePopup)))
            {
                Exit();
            }
        }

        /// <summary>
        /// Runs on every close path. The popup is reported as closed first. Subscriptions, timers
        /// and the map touch action are released only when unsubscribeAllAtExit is true, so a close
        /// caused by a pending resource purchase keeps this instance listening for the callbacks
        /// that reopen it.
        /// </summary>
        public override void Exit()
        {
            UIManager.onClosePanel?.Invoke(UiPanel.ServicePopup);
            if (unsubscribeAllAtExit)
            {
                singleBouncePatient = null;
                KillCountCoroutines();
                // Badges are refreshed, because selection and bounce states shown in this popup
                // may have covered changes to badge state.
                BadgeNotificationCenter.onBadgeRefreshDemand();
                HospitalAreasMapController.Map.ResetOntouchAction();
                UnsubscribeMethods();
            }

            // A miniature still being dragged is closed, so it does not outlive the popup it
            // belongs to.
            if (UIController.get.ActiveTool != null && UIController.get.ActiveTool.GetComponent<DraggableMiniature>() != null)
            {
                DraggableMiniature tool = UIController.get.ActiveTool.GetComponent<DraggableMiniature>();
                UIController.get.ActiveTool.GetComponent<DraggableMiniature>().Close();
            }

            // Listeners receive the room type that was open, or DiagRoomType.Blank when no room
            // was set.
            NotificationCenter.Instance.ServiceHoverClosed.Invoke(
                new ServiceHoverClosedEventArgs(room == null ? DiagRoomType.Blank : room.RoomType)
                );

            if (flyObj)
            {
                flyObj.GetComponent<GiftMoving>().HideMovingImage();
                flyObj = null;
            }
        }

        /// <summary>
        /// Rebuilds the current-customer and queue panels, the progress timer and the
        /// available-client slots after the room's queue changes. The info panel is hidden, because
        /// the selected client may have moved between panels.
        /// </summary>
        private void RefreshQueueAndCustomerView(DiagnosticRoom diagRoom, DiagnosticRoomInfo diagRoomInfo)
        {
            // Timers are killed before patient changes, so the old progress loop stops reading a
            // client that has left the room.
            KillCountCoroutines();
            room = diagRoom;
            patient = diagRoom.currentPatient;

            ServiceHoverCurrentCustomerPanelController customerPanelController = hoverUI.GetCustomerPanelController();
            customerPanelController.Initialize(GetCurrentCustomerPanelData(diagRoomInfo));
            if (patient != null) {
              // The tag is written into the panel controller's data after the panel is built, so
              // it takes effect on that panel's next Initialize.
              customerPanelController.data.animationTag = ServiceHoverCurrentCustomerPanelUI.SlotAnimationTag.idleTaken;
            }

            ServiceHoverQueuePanelController queuePanelController = hoverUI.GetServiceHoverQueuePanelController();
            queuePanelController.Initialize(GetQueuePanelData(diagRoomInfo));

            SetProgressBar(true);
            // Starts a new progress loop. That loop exits at once when the room has no patient.
            StartCountCoroutine();

            ServiceHoverAvailableCustomersScrollController availableCustomerPanelController = hoverUI.GetAvailableCustomerPanelController();

            if(availableCustomerPanelController != null)
            {
                RefreshAvailableCustomersView(availableCustomerPanelController.GetCustomersScroll(), diagRoomInfo);
            }

            hoverUI.GetCustomerInfoPanel().gameObject.SetActive(false);
        }

        /// <summary>
        /// Re-initializes the available-customers scroll from fresh data, then refreshes each
        /// enabled slot's pointer handler and glow. A slot's client is found by counting only
        /// enabled slots, and this matches availableClients because a sent client is removed from
        /// the list at the same time its slot is disabled.
        /// </summary>
        private void RefreshAvailableCustomersView(AvailableCustomersScrollManager availableCustomerScrollManager, DiagnosticRoomInfo diagRoomInfo)
        {
            if (availableCustomerScrollManager != null)
            {
                var scrollController = hoverUI.GetAvailableCustomerPanelController();
                scrollController.Initialize(GetAvailableCustomersData(diagRoomInfo));

                AvailableCustomersScrollManager scrollManager = scrollController.GetCustomersScroll();

                // Nothing is done for an empty scroll. This also covers the wave-timer state, in
                // which SetAvailableCustomers adds no views.
                if (scrollManager.GetViewSize() > 0)
                {
                    int counter = 0;

                    foreach (var item in availableCustomerScrollManager.GetViews())
                    {
                        if (!item.data.disabled)
                        {
                            // Slots whose client is already healed for this room keep their done
                            // indicator and are not refreshed, but they still advance the counter
                            // so later slots stay matched to the right clients.
                            if (availableClients.Count > counter && availableClients[counter] != null && !item.data.customerPortraitData.isClientDoneTreatingIndicatorActive)
                            {
                                RefreshAvailableCustomerToolTip(item, availableClients[counter], room.RoomType);
                                RefreshAvailableCustomerAvatarData(item, availableClients[counter], room.RoomType);
                                // A slot stays selected only if its client is still
                                // selectedPatient. Either way its bounce and looping animation are
                                // switched off, so re-initializing the slot does not replay the
                                // selection pulse.
                                if (item.data.customerPortraitData.customerAvatarData.selectionState == CustomerAvatarData.SelectionState.selected)
                                {
                                    item.data.customerPortraitData.customerAvatarData.selectionState = availableClients[counter] == selectedPatient ?
                                        CustomerAvatarData.SelectionState.selected : CustomerAvatarData.SelectionState.deselected;
                                    item.data.shouldBounce = false;
                                    item.data.loop = false;
                                }
                                item.Initialize(item.data);
                            }

                            counter++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same per-slot refresh as RefreshAvailableCustomersView, but it leaves the scroll
        /// controller as it is. ResetAvatarsSelectionState uses it to clear stale highlights
        /// without rebuilding the panel.
        /// </summary>
        private void RefreshAvailableCustomersScrollItems(AvailableCustomersScrollManager availableCustomerScrollManager)
        {
            var scrollController = hoverUI.GetAvailableCustomerPanelController();
            if (availableCustomerScrollManager.GetViewSize() > 0)
            {
                int counter = 0;

                foreach (var item in availableCustomerScrollManager.GetViews())
                {
                    if (!item.data.disabled)
                    {
                        if (availableClients.Count > counter && availableClients[counter] != null && !item.data.customerPortraitData.isClientDoneTreatingIndicatorActive)
                        {
                            RefreshAvailableCustomerToolTip(item, availableClients[counter], room.RoomType);
                            RefreshAvailableCustomerAvatarData(item, availableClients[counter], room.RoomType);
                            if (item.data.customerPortraitData.customerAvatarData.selectionState == CustomerAvatarData.SelectionState.selected)
                            {
                                item.data.customerPortraitData.customerAvatarData.selectionState =
                                    availableClients[counter] == selectedPatient ?
                                    CustomerAvatarData.SelectionState.selected :
                                    CustomerAvatarData.SelectionState.deselected;
                                item.data.shouldBounce = false;
                                item.data.loop = false;
                            }
                            item.Initialize(item.data);
                        }

                        counter++;
                    }
                }
            }
        }
        
        /// <summary>
        /// Rebuilds only the press handler of an available-client slot. It is rebuilt with the
        /// client passed in, so it follows a slot whose client has changed.
        /// </summary>
        public void RefreshAvailableCustomerToolTip(IItemViewHolder<AvailableCustomerSlotData, AvailableCustomerSlotUI> slot, IDiagnosePatient client, DiagRoomType diagRoomType)
        {
            ToolTipData toolTipData = GetAvailableCustomersToolTip(client, diagRoomType);

            slot.data.onPointerDown = GetOnPointerDownOnAvailableCustomer(client, toolTipData, slot);
        }

        /// <summary>
        /// Sets the slot's cosmetic-ready glow. The glow appears only when the client's next
        /// treatment-ready room is this room type, and it is Premium for clients from a premium
        /// wave and Normal otherwise. Slots whose avatar prefab was cleared, which
        /// SetAvailableCustomers does for healed clients, keep their current glow.
        /// </summary>
        private void RefreshAvailableCustomerAvatarData(IItemViewHolder<AvailableCustomerSlotData, AvailableCustomerSlotUI> item, IDiagnosePatient availableClient, DiagRoomType roomRoomType)
        {
            HospitalCharacterInfo selectedCharacterInfo = availableClient.GetHospitalCharacterInfo();

            if (selectedCharacterInfo != null && selectedCharacterInfo.BeautyPack != null)
            {
                BeautyPackElement bpElement = selectedCharacterInfo.BeautyPack.GetBeautyPackElement(roomRoomType);

                if (bpElement != null)
                {
                    if (item.data.customerPortraitData.customerAvatarPrefab != null)
                    {
                        bool isReadyToStart = HospitalDataHolder.GetTreatmentReadyToStart(availableClient) == roomRoomType;
                        CosmeticReadyIndicatorType glowingType = CosmeticReadyIndicatorType.None;

                        if (isReadyToStart)
                        {
                            if (selectedCharacterInfo.GetClientWaveType() == ClientWaveType.Premium)
                            {
                                glowingType = CosmeticReadyIndicatorType.Premium;
                            }
                            else
                            {
                                glowingType = CosmeticReadyIndicatorType.Normal;
                            }
                        }

                        item.data.customerPortraitData.cosmeticReadyIndicatorType = glowingType;
                    }
                }
            }
        }

        /// <summary>
        /// Stops both timers and nulls their handles. Both Exit and a queue refresh call it, so a
        /// closed or reset popup never keeps ticking text into its views.
        /// </summary>
        private void KillCountCoroutines()
        {
            if (countCoroutine != null)
            {
                Timing.KillCoroutine(countCoroutine);
                countCoroutine = null;
            }

            if (nextWaveCountCoroutine != null)
            {
                Timing.KillCoroutine(nextWaveCountCoroutine);
                nextWaveCountCoroutine = null;
            }
        }

        /// <summary>
        /// Keeps at most one progress loop running. Any earlier loop is killed before the new
        /// handle is stored.
        /// </summary>
        private void StartCountCoroutine()
        {
            if (countCoroutine != null)
            {
                Timing.KillCoroutine(countCoroutine);
                countCoroutine = null;
            }
            countCoroutine = Timing.RunCoroutine(CountRemainingTime());
        }

        /// <summary>
        /// Same single-instance rule for the next-wave timer. GetAvailableCustomersData calls it
        /// every time it builds the timer view.
        /// </summary>
        private void StartNextWaveCountCoroutine(DiagRoomType diagRoomType)
        {
            if (nextWaveCountCoroutine != null)
            {
                Timing.KillCoroutine(nextWaveCountCoroutine);
                nextWaveCountCoroutine = null;
            }
            nextWaveCountCoroutine = Timing.RunCoroutine(CountNextWaveRemainingTime(diagRoomType));
        }

        /// <summary>
        /// Updates the progress bar once a second while the room's patient has not yet reached its
        /// total treatment time for this room. patient is read again on each pass, so the loop ends
        /// as soon as the field becomes null.
        /// </summary>
        public IEnumerator<float> CountRemainingTime()
        {
            if (patient != null)
            {
                while (patient != null && patient.GetCurrentDiagnoseTime() < patient.GetHospitalCharacterInfo().GetTotalTreatTime(room))
                {                    
                    SetProgressBar();
                    yield return Timing.WaitForSeconds(1f);
                }
            }
        }

        /// <summary>
        /// Counts down to the next wave for one room type, asking the wave controller again each
        /// second instead of subtracting locally, so speed-ups show at once. Negative values
        /// display as 0. Example: with 2 seconds left it shows 2, then 1, then 0, and the loop ends
        /// after that last wait.
        /// </summary>
        public IEnumerator<float> CountNextWaveRemainingTime(DiagRoomType diagRoomType)
        {
            int timeTillNextWaveWillBeAvailable = ReferenceHolder.Get().clientWaveController.GetTimeTillNextWaveWillBeAvailable(diagRoomType);

            while (timeTillNextWaveWillBeAvailable > 0)
            {
                timeTillNextWaveWillBeAvailable = ReferenceHolder.Get().clientWaveController.GetTimeTillNextWaveWillBeAvailable(diagRoomType);

                if (nextWaveTimer != null)
                {
                    nextWaveTimer.text = TimeHelper.GetFormattedShortTime(timeTillNextWaveWillBeAvailable > 0 ? timeTillNextWaveWillBeAvailable : 0);
                }

                yield return Timing.WaitForSeconds(1f);
            }
        }

        /// <summary>
        /// Runs onEnd after the given delay and keeps the coroutine handle in effectCoroutines.
        /// </summary>
        private void DelayEffect(float time, UnityAction oneEnd)
        {
            IEnumerator<float> handle = Timing.RunCoroutine(DelayCoroutine(time, oneEnd));
            effectCoroutines.Add(handle);
        }

        private IEnumerator<float> DelayCoroutine(float time, UnityAction onEnd)
        {
            yield return Timing.WaitForSeconds(time);

            if (onEnd != null)
            {
                onEnd();
            }
        }

        /// <summary>
        /// Counts every view in the available-clients scroll, including slots disabled after their
        /// client was sent.
        /// </summary>
        public int CountPortraits()
        {
            return hoverUI.GetAvailableCustomerPanelController().GetCustomersScroll().GetViews().Count();
        }

        /// <summary>
        /// Returns the first visible portrait whose client is neither done for this room nor in
        /// treatment, or null when none fits.
        /// </summary>
        public GameObject GetFirstPortraitGameObject()
        {
            foreach (var item in hoverUI.GetAvailableCustomerPanelController().GetCustomersScroll().GetViews())
            {
                if (item.gameObject.activeSelf && item.data.customerPortraitData != null &&
                    !item.data.customerPortraitData.isClientDoneTreatingIndicatorActive &&
                    !item.data.customerPortraitData.isClientInTreatment)
                {
                    return item.gameObject;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null when the popup has no booking panel controller. Otherwise it returns that
        /// panel's game object.
        /// </summary>
        public GameObject GetBookingPanel()
        {
            ServiceHoverBookingPanelController controller = hoverUI.GetBookingPanel();

            if (controller == null)
            {
                return null;
            }

            return controller.gameObject;
        }


        #region GET DATA

        /// <summary>
        /// Returns null until wave rewards are unlocked. Otherwise it builds the booking counter
        /// from the wave controller's current and maximum reward steps. A click opens the reward
        /// summary when a reward is ready and the service counter popup when it is not.
        /// </summary>
        private ServiceHoverBookingPanelData GetBookingPanelData(DiagnosticRoomInfo info)
        {
            if(AlgorithmHolder.IsWaveRewardUnlocked())
            {
                DiagnosticRoomInfo tmpInfo = info;
                ServiceHoverBookingPanelData data = new ServiceHoverBookingPanelData
                {
                    currentCount = ReferenceHolder.Get().clientWaveController.GetCurrentRewardStep(tmpInfo.TypeOfDiagRoom),
                    requiredCount = ReferenceHolder.Get().clientWaveController.GetMaxRewardStep(tmpInfo.TypeOfDiagRoom),
                    treatmentIconSprite = tmpInfo.roomGfxSymbol,
                    onClick = () =>
                    {
                        if(ReferenceHolder.Get().clientWaveController.IsWaveRewardAvailable(tmpInfo.TypeOfDiagRoom))
                        {
                            UIManager.onShowPanel?.Invoke(UiPanel.LootboxSummaryScreen);
                            UIManager.onClosePanel?.Invoke(UiPanel.ServicePopup);

                            // The summary's collect step marks this room's wave reward as
                            // collected and refreshes the room badge. Its close step rebuilds this
                            // popup for the same room and shows it again, because the service
                            // popup was closed to open the summary.
                            UIManager.onGetPanelReference(UiPanel.LootboxSummaryScreen).GetComponent<LootboxSummaryScreenController>().Initialize(
                                GetWaveSummaryData
                                (
                                    string.Empty,
                                    ReferenceHolder.Get().clientWaveController.GetRewardsData(tmpInfo.TypeOfDiagRoom)
                                    ,
                                    () =>
                                    {
                                        ReferenceHolder.Get().clientWaveController.SetCurrentWaveRewardAsCollected(tmpInfo.TypeOfDiagRoom);
                                        room.GetBadgeController().onBadgeStateUpdate();
                                    },
                                    () =>
                                    {
                                        Initialize(null, room);
                                        UIManager.onShowPanel?.Invoke(UiPanel.ServicePopup);
                                    }
                                )
                            );
                        }
                        else
                        {
                            UIManager.onShowPanel?.Invoke(UiPanel.ServiceCounterPopup);
                            UIManager.onGetPanelReference(UiPanel.ServiceCounterPopup).GetComponent<ServiceCounterPopupInitializer>().Initialize(tmpInfo);
                        }
                    }
                };

                // A ready reward switches the panel to the gift view with the reward idle
                // animation. Otherwise it shows the counter with the landing animation.
                if (ReferenceHolder.Get().clientWaveController.IsWaveRewardAvailable(tmpInfo.TypeOfDiagRoom))
                {
                    data.viewStrategy = new GiftServiceHoverBookingPanelViewStrategy();
                    data.animationTag = ServiceHoverBookingPanelUI.PanelAnimationTag.bookingRewardIdle;
                }
                else
                {
                    data.viewStrategy = new CounterServiceHoverBookingPanelViewStrategy();
                    data.animationTag = ServiceHoverBookingPanelUI.PanelAnimationTag.bookingLanding;
                }
                return data;
            }
            return null;
        }

        /// <summary>
        /// Builds the header: title, production-machine icon and button, previous and next room
        /// buttons, tips button, staff portrait and the page index of this room among all
        /// diagnostic rooms. The tips button action is null unless its tutorial condition is
        /// fulfilled.
        /// </summary>
        private ServiceHoverHeaderData GetHeaderData(DiagnosticRoomInfo info)
        {
            DiagnosticRoomInfo tmpInfo = info;

            ShopRoomInfo medicineProductionInfo = ResourcesHolder.Get().GetDedicatedMedicineProductionBuildingForDiagRoomType(tmpInfo.TypeOfDiagRoom);

            BeautyPackDataInfo beautyPackInfo = GetBeautyPackInfo();

            ServiceHoverHeaderData data = new ServiceHoverHeaderData
            {
                viewStrategy = new ServiceHoverHeaderViewStrategy(),
                titleTerm = info.ShopTitle,
                productionMachineIcon = medicineProductionInfo != null ? medicineProductionInfo.ShopImage : null,
                previousServiceButtonAction = GetOpenPrevServiceRoomAction(),
                nextServiceButtonAction = GetOpenNextServiceRoomAction(),
                tipsButtonAction = TutorialConditions_MBF.IsFulfilled(new ShowTipsButtonInServiceHoverTutorialCondition()) ? () =>
                {
                    TipsButtonClick();
                } : (UnityAction)null,
                staffData = GetStaffPortraitData(),
                currentPageId = HospitalDataHolder.Instance.GetDiagRoomIndex(info.TypeOfDiagRoom),
                totalPagesCount = HospitalDataHolder.Instance.GetDiagRoomsAmount(),
                isMachineButtonActive = TutorialValues_MBF.IsTreatmentTooltipsInServiceHoverAndServiceButtonsEnabled(),
                productionMachineButtonAction = !TutorialValues_MBF.IsTreatmentTooltipsInServiceHoverAndServiceButtonsEnabled() ?
                null
                :
                (() =>
                {
                    // The button acts only if the production building for this room type has been
                    // built at least once. A built building is then handled only while it reports
                    // the working state.
                    if (medicineProductionInfo != null && GameState.BuildedObjects.ContainsKey(medicineProductionInfo.Tag) && GameState.BuildedObjects[medicineProductionInfo.Tag] > 0)
                    {
                        RotatableObject rotObj = HospitalAreasMapController.Map.FindRotatableObject(medicineProductionInfo.Tag, false);
                        if (rotObj != null && rotObj.GetState() == RotatableObject.State.working)
                        {
                            // A probe-table building opens the hover of the first table that is
                            // ready to seed. If none is ready, it opens the first table on the
                            // map.
                            if (medicineProductionInfo.roomController is ProbeTable)
                            {
                                if (HospitalAreasMapController.Map.allProbeTableOnMap != null && HospitalAreasMapController.Map.allProbeTableOnMap.Count > 0)
                                {
                                    foreach (ProbeTable probeTable in HospitalAreasMapController.Map.allProbeTableOnMap)
                                    {
                                        if (probeTable.ReadyToSeed())
                                        {
                                            probeTable.ShowHover();
                                            return;
                                        }
                                    }

                                    HospitalAreasMapController.Map.allProbeTableOnMap[0].ShowHover();
                                    return;
                                }
                            }
                            else
                            {
                                // Any other working building is treated as a medicine production
                                // machine. The popup closes before the machine's queue popup
                                // opens, so the two popups are never shown together.
                                MedicineProductionMachine machine = (MedicineProductionMachine)rotObj;
                                if (machine != null)
                                {
                                    Exit();
                                    machine.ShowQueuePopup();
                                }
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Building not built yet: the popup closes and the matching shop item is
                        // placed on the map facing north at an empty position. Listeners are told
                        // a building was added to the map.
                        Exit();
                        if (medicineProductionInfo != null)
                        {
                            Rotations rot = HospitalAreasMapController.Map.shopItems.Where(x => ((ShopRoomInfo)x.infos).Tag == medicineProductionInfo.Tag).SingleOrDefault();
                            if(rot != null)
                            {
                                HospitalAreasMapController.Map.GenerateSimpleRotatableItem
                                (
                                    rot, Rotation.North, Vector2i.empty
                                );
                                NotificationCenter.Instance.BuildingToMapAdded.Invoke(new RotationNotificationEventArgs(rot));
                            }
                        }
                    }
                }),
                isBouncing = TutorialConditions_MBF.IsFulfilled(new BouncingMachineButtonInServiceHoverEnabledTutorialCondition())
                    && !(medicineProductionInfo != null && GameState.BuildedObjects.ContainsKey(medicineProductionInfo.Tag) && GameState.BuildedObjects[medicineProductionInfo.Tag] > 0)
            };
            return data;
        }

        /// <summary>
        /// Chooses one of three views for the available-clients area. A wave on cooldown gives a
        /// countdown with a speed-up button. Clients waiting give one slot per client. No clients,
        /// or all of them already healed here, gives an info text.
        /// </summary>
        private ServiceHoverAvailableCustomersScrollData GetAvailableCustomersData(DiagnosticRoomInfo diagRoomInfo)
        {
            ServiceHoverAvailableCustomersScrollData data = new ServiceHoverAvailableCustomersScrollData();
            DiagRoomType tmpDiagRoomType = diagRoomInfo.TypeOfDiagRoom;

            int timeTillNextWaveWillBeAvailable = ReferenceHolder.Get().clientWaveController.GetTimeTillNextWaveWillBeAvailable(tmpDiagRoomType);
            int maxNextWaveTime = ReferenceHolder.Get().clientWaveController.GetTotalTimeTillNextWaveWillBeAvailable(tmpDiagRoomType);

            if (timeTillNextWaveWillBeAvailable > 0)
            {
                // The diamond price is computed from the remaining and total wait when the panel
                // is built and is captured by the button. A click later charges that captured
                // price even if more time has passed.
                int diamondSpeedUpCost = DiamondCostCalculator.GetCostForAction(timeTillNextWaveWillBeAvailable, maxNextWaveTime, string.Empty);

                data.viewStrategy = new TimerServiceHoverAvailableCustomersScrollViewStrategy();
                data.timeLeft = timeTillNextWaveWillBeAvailable > 0 ? timeTillNextWaveWillBeAvailable : 0;
                // When the ad controller has no ad for this room, the button costs diamonds.
                // Without enough diamonds, the missing-diamonds funnel is recorded and the diamond
                // section of the shop is opened.
                if (!ReferenceHolder.Get().nextWaveAdController.IsAdEnabledForService(tmpDiagRoomType))
                {
                    data.speedupButtonData = new ButtonUI2Data
                    {
                        leftIconSprite = ResourcesHolder.Get().diamondSprite,
                        buttonText = diamondSpeedUpCost.ToString(),
                        buttonType = ButtonUI2.ButtonType.iconLabelIcon,
                        onClick = () =>
                        {
                            if (GameState.Get().DiamondAmount >= diamondSpeedUpCost)
                            {
                                GameState.Get().RemoveDiamonds(diamondSpeedUpCost, EconomySource.SpeedUpNextWave, true);
                                ReferenceHolder.Get().clientWaveController.SpeedUpNextWaveTime(tmpDiagRoomType);
                                return;
                            }
                            else
                            {
                                AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds;
                                IAPShopUI iapShopUi = UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>();
                                iapShopUi.Open(IAPShopSection.sectionDiamonds, () =>
                                {

                                });
                                UIManager.onShowPanel(UiPanel.IAPShopPopup);
                            }
                        },
                        singleUse = true
                    };
                }
                else
                {
                    data.speedupButtonData = new ButtonUI2Data
                    {
                        leftIconSprite = ResourcesHolder.Get().adSprite,
                        buttonType = ButtonUI2.ButtonType.icon,
                        onClick = () =>
                        {
                            DiagRoomType diagRoomTypeForRewardAd = tmpDiagRoomType;
                            // The room type is copied before the ad is shown, and the result
                            // callback speeds up the wave only if the type it reports matches. A
                            // late callback from an ad for another room therefore has no effect
                            // here.
                            ReferenceHolder.Get().nextWaveAdController.ShowAdForService(tmpDiagRoomType, (diagRoomTypeCallback) => 
                            {
                                if (diagRoomTypeCallback == diagRoomTypeForRewardAd)
                                {
                                    ReferenceHolder.Get().clientWaveController.SpeedUpNextWaveTime(diagRoomTypeForRewardAd);
                                }
                            });
                        },
                        singleUse = true
                    };
                } 
                data.speedupButtonData.isGrayscale = false;
                data.infoTextActive = true;
                data.serviceSprite = null;

                // The countdown text is updated by a coroutine, not by the panel data, so the
                // timer starts each time this view is built.
                StartNextWaveCountCoroutine(tmpDiagRoomType);
            }
            else
            {
                if (availableClients != null && availableClients.Count > 0)
                {
                    // Counts clients whose beauty-pack step for this room is Healed. Example: 3
                    // available clients with 2 healed gives 2 of 3, so the slot view is used. With
                    // all 3 healed the info view is used. Null clients or clients without a step
                    // for this room never count as healed, so they keep the slot view.
                    bool allServicesWithCosmeticsAreDone = false;

                    int beautyPackCounter = 0;
                    for (int i = 0; i < availableClients.Count; i++)
                    {

                        if (availableClients[i] != null)
                        {
                            HospitalCharacterInfo singleClientInfo = availableClients[i].GetHospitalCharacterInfo();

                            if (singleClientInfo != null && singleClientInfo.BeautyPack != null && room != null)
                            {
                                BeautyPackElement bpElement = singleClientInfo.BeautyPack.GetBeautyPackElement(room.RoomType);

                                if (bpElement != null)
                                {
                                    if (bpElement.diagnoseStage == DiagnoseStage.Healed)
                                    {
                                        beautyPackCounter++;
                                    }
                                }
                            }
                        }
                    }

                    if (beautyPackCounter == availableClients.Count)
                    {
                        allServicesWithCosmeticsAreDone = true;
                    }

                    if (!allServicesWithCosmeticsAreDone)
                    {
                        data.viewStrategy = new CustomersServiceHoverAvailableCustomersScrollViewStrategy();
                        data.slotsCount = availableClients.Count;
                        data.infoTextActive = false;
                    }
                    else
                    {
                        bool infoTextActive = TutorialConditions_MBF.IsFulfilled(new ServiceHoverInfoTextActiveTutorialCondition());

                        data.viewStrategy = new InfoServiceHoverAvailableCustomersScrollViewStrategy();
                        // ALL_QUEUED is shown while the room has a current patient, and ALL_DONE
                        // when it is idle. The service icon is shown only when the info text is
                        // hidden.
                        data.infoText = room != null && room.currentPatient != null ? ScriptLocalization.Get(ALL_QUEUED) : ScriptLocalization.Get(ALL_DONE);
                        data.infoTextActive = infoTextActive;
                        data.serviceSprite = infoTextActive ? null : diagRoomInfo.roomGfxSymbolForQuests;
                    }
                }
                else
                {
                    bool infoTextActive = TutorialConditions_MBF.IsFulfilled(new ServiceHoverInfoTextActiveTutorialCondition());
                    infoTextActive = GameState.Get().actualLevel < 4 ? true : false;

                    data.viewStrategy = new InfoServiceHoverAvailableCustomersScrollViewStrategy();
                    data.infoText = room != null && room.currentPatient != null ? ScriptLocalization.Get(ALL_QUEUED) : ScriptLocalization.Get(ALL_DONE);
                    data.infoTextActive = infoTextActive;
                    data.serviceSprite = infoTextActive ? null : diagRoomInfo.roomGfxSymbolForQuests;
                }
            }

            data.onDragStart = () =>
            {
                Debug.Log("Customer Scroll Drag!");
            };

            // Width is reset on every build because the layout may have been widened by an earlier
            // view.
            data.width = defaultAvailableWidth;

            return data;
        }

        /// <summary>
        /// Builds the current-customer panel. With no patient it shows the empty view with the room
        /// icon. Otherwise it shows the patient's portrait, a speed-up button and the selection or
        /// bounce state.
        /// </summary>
        private ServiceHoverCurrentCustomerPanelData GetCurrentCustomerPanelData(DiagnosticRoomInfo info)
        {
            ServiceHoverCurrentCustomerPanelData data;

            if (patient == null)
            {
                data = new ServiceHoverCurrentCustomerPanelData()
                {
                    viewStrategy = new EmptyServiceHoverCurrentCustomerPanelViewStrategy(),
                    facilityIconSprite = info.roomGfxSymbolForQuests,
                };
            }
            else
            {
                BeautyPackDataInfo beautyPackInfo = GetBeautyPackInfo();
               
                // Speed-up is free when the client's beauty pack says so or while the diamond
                // speed-up tutorial step is not yet fulfilled. A free button shows the FREE label
                // and no diamond icon, and the room heals with the free flag set.
                bool isSpeedUpForFree = (beautyPackInfo != null && beautyPackInfo.IsSpeedUpServiceForFree) ||
                    !TutorialConditions_MBF.IsFulfilled(new SpeedUpTreatmentForDiamondsTutorialCondition(info.TypeOfDiagRoom));

                data = new ServiceHoverCurrentCustomerPanelData()
                {
                    viewStrategy = new WorkingServiceHoverCurrentCustomerPanelViewStrategy(),
                    customerPortraitData = GetCustomerData(patient, false),
                    isFree = isSpeedUpForFree,
                    speedupButtonData = new ButtonUI2Data
                    {
                        onClick = () =>
                        {
                            // Healing clears both selection fields first, so the rebuilt panels do
                            // not keep highlighting the client who just left.
                            if (room != null)
                            {
                                selectedPatient = null;
                                singleBouncePatient = null;
                                room.HealNow(false, isSpeedUpForFree);
                            }
                        },
                        buttonType = isSpeedUpForFree ? ButtonUI2.ButtonType.label : ButtonUI2.ButtonType.labelIcon,
                        buttonText = isSpeedUpForFree ? ScriptLocalization.Get("FREE") : room.GetSpeedUpDiagnoseCost().ToString(),
                        leftIconSprite = isSpeedUpForFree ? null : ResourcesHolder.Get().diamondSprite
                    },
                    facilityIconSprite = info.roomGfxSymbolForQuests,
                    isSpeedUpButtonVisible = TutorialConditions_MBF.IsFulfilled(new ShowSpeedUpTreatmentButtonTutorialCondition()),
                    animationTag = singleBouncePatient == patient || patient == selectedPatient ?
                    ServiceHoverCurrentCustomerPanelUI.SlotAnimationTag.selectedIdleTaken :
                    ServiceHoverCurrentCustomerPanelUI.SlotAnimationTag.idleTaken,
                    onPointerDown = GetOnPointerDownOnCurrentCustomer(patient)
                };
            }

            // The portrait in this panel never shows its timer, the done or in-treatment markers
            // or a ready glow, whatever GetCustomerData set for the queue case.
            if (data.customerPortraitData != null)
            {
                data.customerPortraitData.isTmerObjectActive = false;
                data.customerPortraitData.isClientDoneTreatingIndicatorActive = false;
                data.customerPortraitData.isClientInTreatment = false;
                data.customerPortraitData.cosmeticReadyIndicatorType = CosmeticReadyIndicatorType.None;
                data.customerPortraitData.customerAvatarData.viewStrategy = new CustomerAvatarViewStrategy();

                // Inside this branch the patient is the selected client, so hasToPulse is always
                // true. The portrait bounces and does not loop.
                if (patient == selectedPatient)
                {
                    bool hasToPulse = singleBouncePatient == patient || patient == selectedPatient;
                    data.customerPortraitData.customerAvatarData.selectionState = CustomerAvatarData.SelectionState.selected;
                    data.isBouncing = hasToPulse;
                    data.loop = !hasToPulse;
                }
            }

            return data;
        }

        /// <summary>
        /// Beauty-pack info is taken from the current patient, or from the first available client
        /// when the room is idle. It is null when both are missing, and callers then fall back to
        /// their defaults.
        /// </summary>
        private BeautyPackDataInfo GetBeautyPackInfo()
        {
            IDiagnosePatient patTmp = patient;

            if(patTmp == null)
            {
                foreach (var client in availableClients)
                {
                    patTmp = client;
                    break;
                }
            }

            if (patTmp != null)
            {
                return patTmp.GetHospitalCharacterInfo().GetBeautyPackDataInfo();
            }
            return null;
        }

        /// <summary>
        /// The enlarge button appears only while the room's queue size is below the global maximum
        /// and the beauty-pack info allows it. After a purchase the queue panel is rebuilt from
        /// fresh data, so the new slot and the next price show at once.
        /// </summary>
        private ServiceHoverQueuePanelData GetQueuePanelData(DiagnosticRoomInfo info)
        {
            bool buttonActive = room.QueueSize < HospitalDataHolder.Instance.MaxQueueSize;
            if (buttonActive)
            {
                BeautyPackDataInfo beautyPackDataInfo = GetBeautyPackInfo();          
                
                if(beautyPackDataInfo != null)
                {
                    buttonActive = beautyPackDataInfo.EnlargeButtonActive;
                }
            }
            DiagnosticRoomInfo diagInfo = info;
            ServiceHoverQueuePanelData data = new ServiceHoverQueuePanelData()
            {
                viewStrategy = new ServiceHoverQueuePanelViewStrategy(),
                slotsData = GetQueueAllSlotsData(room, info.roomGfxSymbolForQuests),
                nextInQueueLabelActive = HospitalDataHolder.Instance.ReturnDiseaseQueue(room.RoomType).Count > 1,
                enlargeButtonData = !buttonActive ? null : new ButtonUI2Data
                {
                    onClick = () => {
                        EnlargeButton(room, () =>
                        {
                            ServiceHoverQueuePanelController queuePanelController = hoverUI.GetServiceHoverQueuePanelController();
                            queuePanelController.Initialize(GetQueuePanelData(diagInfo));
                        }); 
                    },
                    buttonText = DiamondCostCalculator.GetQueueSlotCost(room.QueueSize).ToString()
                }
            };

            return data;
        }
        

        /// <summary>
        /// Turns the room's disease queue into queue-panel slots, skipping the client now being
        /// treated. Each shown client gets its position among the shown slots, which is the index
        /// GetOnPointerDownOnQueueSlot uses to find its view. Empty slots fill the rest.
        /// </summary>
        private ServiceHoverQueueSlotData[] GetQueueAllSlotsData(DiagnosticRoom room, Sprite facilityIcon)
        {
            List<ServiceHoverQueueSlotData> data = new List<ServiceHoverQueueSlotData>();

            LinkedListNode<IDiagnosePatient> temporaryNode = HospitalDataHolder.Instance.ReturnDiseaseQueue(room.RoomType).First;
            int queueController = 0;

            while (temporaryNode != null)
            {
                var patTemp = temporaryNode.Value;

                if (patTemp != patient)
                {
                    // Queued clients' portraits are built with the available-clients flag, so
                    // GetCustomerData neither marks them in treatment nor clears their ready
                    // state. The timer and the glow are then turned off here.
                    ServiceHoverQueueSlotData slotData = new ServiceHoverQueueSlotData
                    {
                        viewStrategy = new TakenServiceHoverQueueSlotViewStrategy(),
                        facilityIconSprite = facilityIcon,
                        customerPortraitData = GetCustomerData(patTemp, true),
                        animationTag = singleBouncePatient == patTemp ? ServiceHoverQueueSlotUI.SlotAnimationTag.selectedIdleTaken : ServiceHoverQueueSlotUI.SlotAnimationTag.idleTaken
                    };

                    if (slotData.customerPortraitData != null)
                    {
                        slotData.customerPortraitData.isTmerObjectActive = false;
                        slotData.customerPortraitData.cosmeticReadyIndicatorType = CosmeticReadyIndicatorType.None;
                    }

                    if (patTemp == selectedPatient)
                    {
                        bool hasToPulse = singleBouncePatient == patient || patient == selectedPatient;
                        slotData.customerPortraitData.customerAvatarData.selectionState = CustomerAvatarData.SelectionState.selected;                        
                        slotData.isBouncing = hasToPulse;
                        slotData.loop = !hasToPulse;
                    }

                    // The index is copied before the counter moves on, so each click handler keeps
                    // its own slot position and not the final counter value.
                    int queueIndex = queueController;
                    slotData.onPointerDown = GetOnPointerDownOnQueueSlot(temporaryNode.Value, queueIndex);

                    queueController++;
                    data.Add(slotData);
                }

                temporaryNode = temporaryNode.Next;
            }

            // The loop starts at 1, so it adds newSlotsCount - 1 empty slots. Example: QueueSize 5
            // with 2 queued clients shown gives newSlotsCount 3 and two empty slots, four slots in
            // all. With QueueSize 2 and one shown client none are added.
            int newSlotsCount = room.QueueSize - data.Count;

            for (int i = 1; i < newSlotsCount; i++)
            {
                ServiceHoverQueueSlotData slotData = new ServiceHoverQueueSlotData
                {
                    viewStrategy = new EmptyServiceHoverQueueSlotViewStrategy(),
                    facilityIconSprite = facilityIcon,
                    animationTag = ServiceHoverQueueSlotUI.SlotAnimationTag.none
                };

                data.Add(slotData);
            }

            // A rebuild replaces the slot a pending onClientAdded would fill, so that step is
            // dropped.
            onClientAdded = null;
            return data.ToArray();
        }

        /// <summary>
        /// Builds the staff portrait for the story character tied to this room. The badge reflects
        /// the state of the character's active chapter, and a click opens the story popup on that
        /// character.
        /// </summary>
        private StaffPortraitData GetStaffPortraitData()
        {
            StoryCharacterInfo storyCharInfo = ResourcesHolder.Get().storyCharactersDatabase.GetStoryCharacterInfo(characterTag);

            int lastChapterID = 0;
            int characterID = 0;

            StoryChapter selectedDialogueChapter = GetActiveChapterFromLinkedList(characterTag, out lastChapterID, out characterID);

            List<TaskBadgeData> taskBadgesData = new List<TaskBadgeData>();
            // Defaults for a room whose character has no active chapter: a locked badge, no task
            // badges and the common background.
            ChapterIndicatorController.BadgeType chapterBadgeType = ChapterIndicatorController.BadgeType.locked;
            StaffAvatarUI.BgType avatarBackgroundType = StaffAvatarUI.BgType.common;

            if (selectedDialogueChapter != null)
            {
                var stList = selectedDialogueChapter.GetStoryQuests();

                if (stList != null && stList.Count > 0)
                {
                    bool allCompleted = false;

                    // A chapter still in its intro state shows canStart, and no task badges are
                    // built for it.
                    if(selectedDialogueChapter.GetCurrentChapterState() == Hospital.Story.States.StoryChapterState.StoryChapterStateType.Intro)
                    {
                        chapterBadgeType = ChapterIndicatorController.BadgeType.canStart;
                    }
                    else
                    {
                        for (int i = 0; i < stList.Count; i++)
                        {
                            TaskBadgeData taskBadgeData = new TaskBadgeData();
                            taskBadgeData.currentProgress = stList[i].GetTaskProgress(0);
                            taskBadgeData.requiredProgress = stList[i].GetTaskGoal(0);
                            taskBadgeData.storyAction = stList[i].GetStoryAction(0);
                            taskBadgesData.Add(taskBadgeData);

                            if (!stList[i].Completed)
                            {
                                allCompleted = true;
                            }
                        }
                        chapterBadgeType = allCompleted ? ChapterIndicatorController.BadgeType.inProgress : ChapterIndicatorController.BadgeType.canStart;
                    }
                }
                else
                {
                    // A chapter without quests shows inProgress while in intro and locked
                    // otherwise.
                    if(selectedDialogueChapter.GetCurrentChapterState() == Hospital.Story.States.StoryChapterState.StoryChapterStateType.Intro)
                    {
                        chapterBadgeType = ChapterIndicatorController.BadgeType.inProgress;
                    }
                    else
                    {
                        chapterBadgeType = ChapterIndicatorController.BadgeType.locked;
                    }
                }
                avatarBackgroundType = StaffAvatarUI.BgType.common;
            }

            BeautyPackDataInfo beautyPackInfo = GetBeautyPackInfo();

            StaffPortraitData data = new StaffPortraitData()
            {
                avatarPrefab = storyCharInfo.AvatarPrab,
                avatarData = new StaffAvatarData
                {
                    bgType = avatarBackgroundType
                },
                chapterNo = lastChapterID,
                taskBadgesData = taskBadgesData,
                chapterBadgeType = chapterBadgeType,
                ChapterCharacterTag = characterTag,
                onClickAction = () =>
                {
                    StoryPopupInitializer storyPopup = UIManager.onGetPanelReference(UiPanel.StoryPopup).GetComponent<StoryPopupInitializer>();

                    List<StoryChapter> openChapters = ReferenceHolder.Get().storyController.GetAllOpenedChapters();

                    // With fewer than three chapters open, clicking a character whose chapter is
                    // in intro switches that chapter to dialogue mode, refreshes its state and
                    // marks it seen before the story popup opens.
                    if(openChapters != null && openChapters.Count < 3)
                    {
                        if (selectedDialogueChapter != null && selectedDialogueChapter.GetCurrentChapterState() == Hospital.Story.States.StoryChapterState.StoryChapterStateType.Intro)
                        {
                            selectedDialogueChapter.SetDialogueMode(true);
                            selectedDialogueChapter.RefreshCurrentState(true);
                            selectedDialogueChapter.SetChapterToBeSeen();
                        }
                    }

                    UIManager.onShowPanel?.Invoke(UiPanel.StoryPopup);
                    storyPopup.InitializeUI(characterID);
                },
                isBouncing = TutorialConditions_MBF.IsFulfilled(new BouncingStoryButtonInServiceHoverEnabledTutorialCondition())
                    && chapterBadgeType == ChapterIndicatorController.BadgeType.canStart,
                visible = TutorialValues_MBF.IsTreatmentTooltipsInServiceHoverAndServiceButtonsEnabled()
            };

            return data;
        }

        /// <summary>
        /// Clears and refills the available-clients scroll with one slot per client, attaching
        /// selection, drag and drop behaviour to each slot. Nothing is added while the next wave is
        /// on cooldown, and then the scroll panel stays hidden.
        /// </summary>
        private void SetAvailableCustomers(ServiceHoverUI hoverUI)
        {
            ServiceHoverAvailableCustomersScrollController availableCustomerController = hoverUI.GetAvailableCustomerPanelController();
            int tmpClientPanelIndex = -1;
            // The drag threshold is scaled by the main canvas's y scale so it matches screen
            // pixels. Example: -50 at scale 2 becomes -100.
            float treshold = showDraggableTreshold * UIManager.onGetPanelReference(UiPanel.MainCanvas).transform.localScale.y;

            if (availableCustomerController != null)
            {
                AvailableCustomersScrollManager availableCustomerScrollManager = availableCustomerController.GetCustomersScroll();

                // The scroll is hidden while it is cleared and refilled, and shown again only
                // after at least one slot was added.
                availableCustomerScrollManager.SetScrollPanelActive(false);
                availableCustomerScrollManager.ClearScroll();

                int timeTillNextWaveWillBeAvailable = 0;

                if (room != null)
                {
                    timeTillNextWaveWillBeAvailable = ReferenceHolder.Get().clientWaveController.GetTimeTillNextWaveWillBeAvailable(room.RoomType);
                }

                if (availableClients.Count > 0 && timeTillNextWaveWillBeAvailable <= 0)
                {
                    for (int i = 0; i < availableClients.Count; i++)
                    {
                        // Per-client values are copied inside the loop, so each slot's lambdas
                        // refer to their own client and index.
                        int index = i;
                        HospitalCharacterInfo singleClientInfo = availableClients[index].GetHospitalCharacterInfo();
                        IDiagnosePatient singleClientDiagnose = availableClients[index];
                        DiagnosticRoom diagRoom = room;
                        var queuePanel = serviceHoverController.GetQueueTarget();

                        AvailableCustomerSlotData slotData = new AvailableCustomerSlotData
                        {
                            viewStrategy = new VisibleAvailableCustomerSlotViewStrategy(),
                            customerPortraitData = GetCustomerData(availableClients[index])
                        };
                        slotData.customerPortraitData.customerAvatarData.selectionState = CustomerAvatarData.SelectionState.deselected;

                        bool hasToPulse = singleBouncePatient == availableClients[i] || availableClients[i] == selectedPatient;

                        if (availableClients[i] == selectedPatient)
                        {
                            slotData.customerPortraitData.customerAvatarData.selectionState = CustomerAvatarData.SelectionState.selected;
                            tmpClientPanelIndex = i;
                            slotData.shouldBounce = hasToPulse;
                            slotData.loop = !hasToPulse;
                        }

                        // A client already healed for this room keeps its slot but shows only the
                        // done indicator. The avatar prefab is removed, and the drag and refresh
                        // code look for the done flag to skip such slots.
                        if (singleClientInfo.BeautyPack != null)
                        {
                            BeautyPackElement bpElement = singleClientInfo.BeautyPack.GetBeautyPackElement(diagRoom.RoomType);

                            if (bpElement != null)
                            {
                                if (bpElement.diagnoseStage == DiagnoseStage.Healed)
                                {
                                    slotData.customerPortraitData.isClientDoneTreatingIndicatorActive = true;
                                    slotData.customerPortraitData.isClientInTreatment = false;
                                    slotData.customerPortraitData.isRewardInfoActive = false;
                                    slotData.customerPortraitData.isTmerObjectActive = false;
                                    slotData.customerPortraitData.customerAvatarPrefab = null;
                                }
                            }
                        }

                        availableCustomerScrollManager.AddView(slotData);

                        // AddView appends to the end of a scroll cleared above, so the new view
                        // sits at index i.
                        var slot = availableCustomerScrollManager.GetView(index);

                        ToolTipData toolTipData = GetAvailableCustomersToolTip(availableClients[i], diagRoom.RoomType);

                        // The slot reacts to presses only when the tutorial allows dragging this
                        // client to this room. Otherwise the handler stays null.
                        slot.data.onPointerDown = TutorialConditions_MBF.IsFulfilled(new CanDragClientTutorialCondition(singleClientInfo, diagRoom.RoomType)) ? GetOnPointerDownOnAvailableCustomer(availableClients[index], toolTipData, slot) : null;

                        slot.data.onBeginDrag = () =>
                        {
                            dragStartYPosition = Input.mousePosition.y;
                        };

                        // Turns the drag into a miniature only once. It stops if a tool is already
                        // active, if dragging is not allowed yet, if the client is already queued
                        // or done, or if the pointer has not moved down far enough. Example:
                        // threshold -100, start y 500, now y 450 gives 50 - not past; at y 380 it
                        // gives -120, so a miniature is spawned.
                        slot.data.onDrag = () =>
                        {
                            if (UIController.get.ActiveTool != null)
                            {
                                return;
                            }

                            if (!TutorialConditions_MBF.IsFulfilled(new CanDragClientTutorialCondition(singleClientInfo, diagRoom.RoomType)))
                            {
                                return;
                            }

                            if (HospitalDataHolder.Instance.QueueContainsPatient(singleClientDiagnose) || slot.data.customerPortraitData.isClientDoneTreatingIndicatorActive)
                            {
                                return;
                            }

                            if (Input.mousePosition.y - dragStartYPosition > treshold)
                            {
                                return;
                            }

                            // The slot is hidden while its miniature is dragged, and it is marked
                            // invisible so the other refreshes do not highlight it.
                            slot.data.viewStrategy = new InvisibleAvailableCustomerSlotViewStrategy();

                            slot.Initialize(slot.data);

                            GameObject serviceHoverMiniature = Instantiate(serviceHoverDragableMiniature);

                            Transform miniatureTransform = serviceHoverMiniature.transform;
                            miniatureTransform.position = Input.mousePosition;

                            // Parented next to this popup and moved to the last sibling so the
                            // miniature draws above the popup. Its scale is reset because
                            // re-parenting can keep the prefab's scale.
                            miniatureTransform.SetParent(transform.parent);
                            miniatureTransform.SetAsLastSibling();
                            miniatureTransform.localScale = Vector3.one;
                            SoundsController.Instance.PlayPopHIghPitch();
                            HospitalCharacterInfo clientInfo = singleClientInfo;
                            DiagnosticRoom tmpRoom = diagRoom;
                            slot.data.customerPortraitData.customerAvatarData.selectionState = CustomerAvatarData.SelectionState.invisible;

                            int id = index;

                            // The first callback tries to queue the client and falls back to
                            // restoring the slot with a queue-full message. The third restores the
                            // slot's glow and selection unless the client is going home. The last
                            // two preview the drop target, once with no portrait to clear it and
                            // once with the portrait and the total treatment time.
                            serviceHoverMiniature.GetComponent<ServiceHoverDragableMiniature>().Initialize(tmpRoom, slot.data.customerPortraitData, queuePanel, () =>
                            {
                                if (slot != null)
                                {
                                    // The space check uses the disease queue count against the
                                    // room's queue size at the moment of the callback, not when
                                    // the drag started.
                                    if (HospitalDataHolder.Instance.ReturnDiseaseQueue(tmpRoom.RoomType).Count < tmpRoom.QueueSize)
                                    {
                                        AddClientToQueue(slot, availableCustomerScrollManager, clientInfo, tmpRoom);
                                    }
                                    else
                                    {
                                        slot.data.viewStrategy = new VisibleAvailableCustomerSlotViewStrategy();

                                        if (slot.data.customerPortraitData != null)
                                        {
                                            slot.data.customerPortraitData.isTmerObjectActive = true;
                                            slot.data.customerPortraitData.isRewardInfoActive = true;
                                            slot.data.customerPortraitData.customerAvatarData.viewStrategy = new CustomerAvatarViewStrategy();
                                        }
                                        slot.Initialize(slot.data);

                                        MessageController.instance.ShowMessage(ScriptLocalization.Get(QUEUE_FULL), 0.5f);
                                    }
                                }

                                ServiceHoverAvailableCustomersScrollUI availableCustomerPopupUi = availableCustomerController.GetPopup();

                                // Whichever way the callback ends, any pending queue-slot
                                // finishing step is dropped.
                                onClientAdded = null;
                                
                            }, null, () =>
                            {
                                if (slot != null)
                                {
                                    IHospitalPatient hospitalPatient = clientInfo.gameObject.GetComponent<IHospitalPatient>();

                                    if (hospitalPatient != null && !(hospitalPatient.GetState() is HospitalPatientGoHomeState))
                                    {
                                        bool isReadyToStart = HospitalDataHolder.GetTreatmentReadyToStart(hospitalPatient.GetAI().GetComponent<IDiagnosePatient>()) == tmpRoom.RoomType;
                                        CosmeticReadyIndicatorType glowingobj = CosmeticReadyIndicatorType.None;

                                        if (isReadyToStart)
                                        {
                                            if (clientInfo.GetClientWaveType() == ClientWaveType.Premium)
                                            {
                                                glowingobj = CosmeticReadyIndicatorType.Premium;
                                            }
                                            else
                                            {
                                                glowingobj = CosmeticReadyIndicatorType.Normal;
                                            }
                                        }

                                        slot.data.customerPortraitData.cosmeticReadyIndicatorType = glowingobj;
                                        slot.data.customerPortraitData.customerAvatarData.selectionState = CustomerAvatarData.SelectionState.selected;
                                        slot.data.viewStrategy = new VisibleAvailableCustomerSlotViewStrategy();

                                        if(slot.data.customerPortraitData != null)
                                        {
                                            slot.data.customerPortraitData.isTmerObjectActive = true;
                                        }

                                        slot.Initialize(slot.data);
                                    }
                                }
                            }, () =>
                            {
                                AddTemoraryClientToQueue(room, null, singleClientDiagnose, id, 0);
                            }, () =>
                            {
                                AddTemoraryClientToQueue(room, slot.data.customerPortraitData, singleClientDiagnose, id, (int)clientInfo.GetTotalTreatTime(room));
                            });

                        };

                        slot.data.beginDragHandlers.Add(serviceHoverController.GetBegindragHandler());

                        slot.Initialize(slot.data);
                    }

                    // Listeners are told the scroll was refilled only when slots were actually
                    // added.
                    availableCustomerScrollManager.SetScrollPanelActive(true);

                    NotificationCenter.Instance.ClientScrollInServicePopupRefreshed.Invoke(new BaseNotificationEventArgs(null));
                }
            }
        }

        private void TipsButtonClick()
        {
            InfographicsScreenInitializer screen = UIManager.onGetPanelReference(UiPanel.InfoGraphics).GetComponent<InfographicsScreenInitializer>();

            screen.Open(InfographicType.Treating, () =>
            {
                screen.Exit();
            });
        }

        #endregion

        /// <summary>
        /// Press handler for an available-client portrait. Any press stops the one-time bounce.
        /// Presses do nothing further until treatment tooltips are enabled, and they are ignored
        /// for done or in-treatment portraits. Otherwise the client is selected, all highlights are
        /// reset and only this slot is highlighted.
        /// </summary>
        private UnityAction GetOnPointerDownOnAvailableCustomer(IDiagnosePatient client, ToolTipData toolTipData, IItemViewHolder<AvailableCustomerSlotData, AvailableCustomerSlotUI> slot)
        {
            return () =>
            {
                singleBouncePatient = null;
                if (!TutorialValues_MBF.IsTreatmentTooltipsInServiceHoverAndServiceButtonsEnabled())
                {
                    return;
                }

                bool isClientDoneTreatingIndicatorActive = slot.data.customerPortraitData.isClientDoneTreatingIndicatorActive;

                if (!isClientDoneTreatingIndicatorActive && !slot.data.customerPortraitData.isClientInTreatment)
                {
                    selectedPatient = client;
                    // Resetting first clears the old highlight in every panel. This slot is then
                    // marked selected and re-initialized so it ends up the only highlighted
                    // portrait.
                    ResetAvatarsSelectionState();
                    AvailableCustomerSlotData slotData = slot.data;
                    slotData.customerPortraitData.customerAvatarData.selectionState = CustomerAvatarData.SelectionState.selected;
                    slot.Initialize(slotData);

                    ShowCustomerInfoPanel(client, true);
                }
            };
        }

        /// <summary>
        /// Press handler for a queued client. The slot view is looked up by index when clicked, so
        /// it follows the view that the queue panel holds at that moment. The info panel opens
        /// without the required cures.
        /// </summary>
        private UnityAction GetOnPointerDownOnQueueSlot(IDiagnosePatient client, int index)
        {
            return () =>
            {
                singleBouncePatient = null;
                if (!TutorialValues_MBF.IsTreatmentTooltipsInServiceHoverAndServiceButtonsEnabled())
                {
                    return;
                }
                var slot = hoverUI.GetServiceHoverQueuePanelController().GetSlotsManager().GetView(index);

                selectedPatient = client;
                ResetAvatarsSelectionState();
                ServiceHoverQueueSlotData slotData = slot.data;
                slotData.customerPortraitData.customerAvatarData.selectionState = CustomerAvatarData.SelectionState.selected;
                slot.Initialize(slotData);
                
                ShowCustomerInfoPanel(client, false);
            };
        }        

        /// <summary>
        /// Press handler for the client in treatment, with the same select-and-highlight steps as
        /// the queue handler.
        /// </summary>
        private UnityAction GetOnPointerDownOnCurrentCustomer(IDiagnosePatient client)
        {
            return () =>
            {
                singleBouncePatient = null;
                if (!TutorialValues_MBF.IsTreatmentTooltipsInServiceHoverAndServiceButtonsEnabled())
                {
                    return;
                }
                var slot = hoverUI.GetCustomerPanelController();

                selectedPatient = client;
                ResetAvatarsSelectionState();
                ServiceHoverCurrentCustomerPanelData slotData = slot.data;
                slotData.customerPortraitData.customerAvatarData.selectionState = CustomerAvatarData.SelectionState.selected;
                slot.Initialize(slotData);

                ShowCustomerInfoPanel(client, false);
            };
        }

        /// <summary>
        /// Clears highlights in all three portrait areas. Available slots keep a highlight only for
        /// selectedPatient, while queue and current portraits are made invisible and put back to
        /// idleTaken.
        /// </summary>
        private void ResetAvatarsSelectionState()
        {

            AvailableCustomersScrollManager availableCustomersScrollManger = hoverUI.GetAvailableCustomerPanelController().GetCustomersScroll();
            
            RefreshAvailableCustomersScrollItems(availableCustomersScrollManger);

            ServiceHoverQueuePanelSlotsManager queueSlotsManager = hoverUI.GetServiceHoverQueuePanelController().GetSlotsManager();
            ResetQueueAvatarsSelectedState(queueSlotsManager);

            ResetCurrentCustomerSelectionState();
        }

        private void ResetQueueAvatarsSelectedState(ServiceHoverQueuePanelSlotsManager queueSlotsManager)
        {
            LinkedList<IItemViewHolder<ServiceHoverQueueSlotData, ServiceHoverQueueSlotUI>> queueSlots = queueSlotsManager.GetViews();
            LinkedListNode<IItemViewHolder<ServiceHoverQueueSlotData, ServiceHoverQueueSlotUI>> temporaryNode = queueSlots.First;

            while (temporaryNode != null)
            {
                var slot = temporaryNode.Value;

                // Empty queue slots have no portrait data and are skipped.
                if (slot.data.customerPortraitData == null)
                {
                    temporaryNode = temporaryNode.Next;
                    continue;
                }

                if (slot.data.customerPortraitData.customerAvatarData == null)
                {
                    temporaryNode = temporaryNode.Next;
                    continue;
                }
                
                slot.data.customerPortraitData.customerAvatarData.selectionState = CustomerAvatarData.SelectionState.invisible;
                slot.data.animationTag = ServiceHoverQueueSlotUI.SlotAnimationTag.idleTaken;

                slot.Initialize(slot.data);

                temporaryNode = temporaryNode.Next;
            }
        }

        private void ResetCurrentCustomerSelectionState()
        {
            var currentPatientSlot = hoverUI.GetCustomerPanelController();
            if (currentPatientSlot.data.customerPortraitData == null)
            {
                return;
            }

            if (currentPatientSlot.data.customerPortraitData.customerAvatarData == null)
            {
                return;
            }

            currentPatientSlot.data.customerPortraitData.customerAvatarData.selectionState = CustomerAvatarData.SelectionState.invisible;
            currentPatientSlot.data.animationTag = ServiceHoverCurrentCustomerPanelUI.SlotAnimationTag.idleTaken;
            currentPatientSlot.Initialize(currentPatientSlot.data);
        }

        /// <summary>
        /// Fills and shows the info panel for a client. The cure and enhancement rows are built
        /// only when medicinesVisible is true. Otherwise the cure array keeps its length but holds
        /// null entries, and the enhancements array stays null.
        /// </summary>
        private void ShowCustomerInfoPanel(IDiagnosePatient client, bool medicinesVisible)
        {
            var panelController = hoverUI.GetCustomerInfoPanel();

            HospitalCharacterInfo characterInfo = client.GetHospitalCharacterInfo();

            List<BeautyPackElementRequiredCure> requiredCuresList = characterInfo.BeautyPack.GetBeautyPackElementRequiredCureForDiagRoom(room.RoomType);
            List<BeautyPackElementRequiredCure> requiredEnchancementsList = characterInfo.BeautyPack.GetBeautyPackElementRequiredEnchancementsForDiagRoom(room.RoomType);

            ServiceHoverRequiredMedicineData[] requiredMedsData = new ServiceHoverRequiredMedicineData[requiredCuresList.Count];
            ServiceHoverRequiredMedicineData[] requiredEnchancementsData = null;

            if (medicinesVisible)
            {
                for (int i = 0; i < requiredCuresList.Count; i++)
                {
                    // index is copied so each tooltip handler reads its own cure row.
                    int index = i;

                    requiredMedsData[i] = new ServiceHoverRequiredMedicineData
                    {
                        viewStrategy = new ServiceHoverRequiredMedicineViewStrategy(),
                        cosmeticSprite = requiredCuresList[i].Med.image,
                        requiredCosmeticAmount = requiredCuresList[i].Amount,
                        currentCosmeticAmount = GameState.Get().GetCureCount(requiredCuresList[i].Med.GetMedicineRef()),
                        onPointerDown = () =>
                        {
                            // Tooltips are scaled by the main canvas and show the owned count when
                            // pressed, not the count from when the panel was built.
                            ToolTipData toolTipData = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<RectTransform>().localScale)
                            {
                                toolTipType = ToolTipType.MedicineDescription,
                                ToolTipTitleKey = requiredCuresList[index].Med.Name,
                                MedicineSourceKey = requiredCuresList[index].Med.producedIn != null ?
                                requiredCuresList[index].Med.producedIn.ShopTitle : null,
                                ItemProductionTimeText = TimeHelper.GetFormattedTime((int)requiredCuresList[index].Med.ProductionTime),
                                ItemAmountInStorage = GameState.Get().GetCureCount(requiredCuresList[index].Med.GetMedicineRef())
                            };
                            ToolTipController.Instance.ShowToolTip(toolTipData);
                        }
                    };
                }

                if (requiredEnchancementsList.Count > 0)
                {
                    requiredEnchancementsData = new ServiceHoverRequiredMedicineData[requiredEnchancementsList.Count];

                    for (int i = 0; i < requiredEnchancementsList.Count; i++)
                    {
                        int index = i;

                        requiredEnchancementsData[i] = new ServiceHoverRequiredMedicineData
                        {
                            viewStrategy = new ServiceHoverRequiredMedicineViewStrategy(),
                            cosmeticSprite = requiredEnchancementsList[i].Med.image,
                            requiredCosmeticAmount = requiredEnchancementsList[i].Amount,
                            currentCosmeticAmount = GameState.Get().GetCureCount(requiredEnchancementsList[i].Med.GetMedicineRef()),
                            onPointerDown = () =>
                            {
                                ToolTipData toolTipData = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<RectTransform>().localScale)
                                {
                                    toolTipType = ToolTipType.EnhancementDescription,
                                    ToolTipTitleKey = requiredEnchancementsList[index].Med.Name,
                                    MedicineSourceKey = requiredEnchancementsList[index].Med.producedIn != null ?
                                    requiredEnchancementsList[index].Med.producedIn.ShopTitle : null,
                                    ItemAmountInStorage = GameState.Get().GetCureCount(requiredEnchancementsList[index].Med.GetMedicineRef())
                                };
                                ToolTipController.Instance.ShowToolTip(toolTipData);
                            }
                        };
                    }
                }
            }

            ServiceHoverCustomerInfoPanelData data = new ServiceHoverCustomerInfoPanelData
            {
                customerNameText = $"{ScriptLocalization.Get(string.Format("{0}{1}", "PATIENT_NAME/", characterInfo.Name))}" +
                $" {ScriptLocalization.Get(string.Format("{0}{1}", "PATIENT_SURNAME/", characterInfo.Surname))}",
                starsFullfilled = characterInfo.BeautyPack.GetBeautyPackElementCompletedAmount(),
                totalStarsCount = characterInfo.BeautyPack.ElementsCounter,
                coinsReward = characterInfo.BeautyPack.GetCoinsAmount(room),
                expReward = characterInfo.BeautyPack.GetExpAmount(room),

                requiredProductsVisible = medicinesVisible,
                requiredProductsData = requiredMedsData,
                requiredEnchancementsData = requiredEnchancementsData
            };

            // A client with more than one beauty-pack step gets the premium view, with a gift info
            // button and a client card button.
            if (data.totalStarsCount > 1)
            {
                data.viewStrategy = new PremiumServiceHoverCustomerInfoPanelViewStrategy();

                data.onGiftClicked = () =>
                {
                    GiftInfoPopupInitializer giftInfoPopup = UIManager.onGetPanelReference(UiPanel.GiftInfoPopUp).GetComponent<GiftInfoPopupInitializer>();
                    giftInfoPopup.InitializeUI(characterInfo);
                    UIManager.onShowPanel(UiPanel.GiftInfoPopUp);
                };

                data.onInfoButtonClicked = () =>
                {
                    OpenClientCard(characterInfo);
                };

                data.patient = characterInfo;
            }
            else
            {
                data.viewStrategy = new BasicServiceHoverCustomerInfoPanelViewStrategy();
            }

            panelController.Initialize(data);

            // The panel is toggled off and on now and again one frame later. Each toggle runs the
            // object's disable and enable handling again after its data changed.
            StartCoroutine(RefreshObject(panelController.gameObject));
        }

        private void OpenClientCard(HospitalCharacterInfo patient)
        {
            // A bed id is looked up for the client. When the bed system reports status 3 for it, a
            // message is shown instead of the client card.
            int bedID = HospitalAreasMapController.Map.hospitalBedSystem.GetBedIdForPatient(patient);

            if (HospitalAreasMapController.Map.hospitalBedSystem.GetBedStatusForID(bedID) != 3)
            {
                ClientCardV3Initializer clientCard = UIManager.onGetPanelReference(UiPanel.ClientCardNew).GetComponent<ClientCardV3Initializer>();
                clientCard.InitializeUI(patient, bedID, room.RoomType);
                UIManager.onShowPanel(UiPanel.ClientCardNew);
            }
            else
            {
                MessageController.instance.ShowMessage(18, false, 0.5f);
            }
        }

        private IEnumerator RefreshObject(GameObject objectToRefresh)
        {
            objectToRefresh.SetActive(false);
            objectToRefresh.SetActive(true);

            yield return null;

            objectToRefresh.SetActive(false);
            objectToRefresh.SetActive(true);
        }

        /// <summary>
        /// Returns null when fewer than two rooms are built, which leaves the next button without
        /// an action. The target index wraps. Example: 3 rooms and the current one at index 2 gives
        /// index 0. A room not in the list has index -1, so next opens the first room.
        /// </summary>
        private UnityAction GetOpenNextServiceRoomAction()
        {
            List<DiagnosticRoom> builtDiagRoom = new List<DiagnosticRoom>();
            GetBuiltDiagRooms(builtDiagRoom);

            if (builtDiagRoom.Count < 2)
            {
                return null;
            }

            int index = builtDiagRoom.IndexOf(room);

            index++;

            if (index >= builtDiagRoom.Count)
            {
                index -= builtDiagRoom.Count;
            }

            // The list and index are captured when the header is built. A click closes this popup,
            // opens the chosen room, marks it for highlight and shows the popup again.
            return () =>
            {
                Exit();
                OpenRoom(builtDiagRoom[index]);
                HighLightComponent.objToHighLighOnPanelShow = builtDiagRoom[index].Tag;
                UIManager.onShowPanel(UiPanel.ServicePopup);
            };
        }

        /// <summary>
        /// Same as the next action, wrapping the other way. Example: 3 rooms, current at index 0
        /// gives index 2.
        /// </summary>
        private UnityAction GetOpenPrevServiceRoomAction()
        {
            List<DiagnosticRoom> builtDiagRoom = new List<DiagnosticRoom>();
            GetBuiltDiagRooms(builtDiagRoom);

            if (builtDiagRoom.Count < 2)
            {
                return null;
            }

            int index = builtDiagRoom.IndexOf(room);

            index--;

            if (index < 0)
            {
                index += builtDiagRoom.Count;
            }

            return () =>
            {
                Exit();
                OpenRoom(builtDiagRoom[index]);
                HighLightComponent.objToHighLighOnPanelShow = builtDiagRoom[index].Tag;
                UIManager.onShowPanel(UiPanel.ServicePopup);
            };
        }

        /// <summary>
        /// Sends a dropped client to the room when it is still a hospital patient that is not going
        /// home. The popup stays subscribed until one of the three callbacks runs: bought, after
        /// buying missing cures; used, when cures were on hand; or cancelled.
        /// </summary>
        private void AddClientToQueue(IItemViewHolder<AvailableCustomerSlotData, AvailableCustomerSlotUI> slot, AvailableCustomersScrollManager availableCustomerScrollManager, 
                            HospitalCharacterInfo singleClientInfo, DiagnosticRoom diagRoom)
        {
            IDiagnosePatient patTmp = singleClientInfo.GetComponent<IDiagnosePatient>();

            if (patTmp != null)
            {
                IHospitalPatient hospPat = patTmp.GetAI().GetComponent<IHospitalPatient>();

                if (hospPat != null && !(hospPat.GetState() is HospitalPatientGoHomeState))
                {
                    var slotTmp = slot;
                    var d = diagRoom;
                    var tmpScrollCustomerManager = availableCustomerScrollManager;
                    // Exit keeps subscriptions while this is false. The not-enough-resources popup
                    // triggers CloseOnShowOtherPopup, and the callbacks below must still reach
                    // this instance.
                    unsubscribeAllAtExit = false;
                    singleBouncePatient = patTmp;

                    SendClientToBeautyRoom(singleClientInfo.BeautyPack.GetBeautyPackElement(d.RoomType),
                        singleClientInfo,
                        true,
                        () =>
                        {
                            // After buying, the client leaves the available list and the booking
                            // panel is re-initialized with its current data. The service popup is
                            // shown again because opening the resources popup closed it, and the
                            // queue refresh then rebuilds the panels.
                            RemoveClientFromAvailable(patTmp, slotTmp, tmpScrollCustomerManager, diagRoom);
                            ServiceHoverBookingPanelData bookingPanelData = hoverUI.GetBookingPanel().data;

                            if(bookingPanelData != null)
                            {
                                hoverUI.GetBookingPanel().Initialize(bookingPanelData);
                            }

                            UIManager.onShowPanel(UiPanel.ServicePopup);
                            room.InvokeOnQueueRefresh();
                            unsubscribeAllAtExit = true;

                            NotificationCenter.Instance.ClientToQueueAdded.Invoke(
                                new SendClientToBeautyRoomEventArgs(singleClientInfo)
                                );
                            hoverUI.GetCustomerInfoPanel().gameObject.SetActive(false);
                        },
                        () =>
                        {
                            RemoveClientFromAvailable(patTmp, slotTmp, tmpScrollCustomerManager, diagRoom);
                            unsubscribeAllAtExit = true;

                            NotificationCenter.Instance.ClientToQueueAdded.Invoke(
                                    new SendClientToBeautyRoomEventArgs(singleClientInfo)
                                );
                            // With cures on hand, the queue refresh is delayed a little so it runs
                            // after the client has been sent. onClientAdded then finishes the
                            // previewed queue slot and is cleared so it runs only once.
                            Timing.CallDelayed(0.01f, () =>
                            {
                                room.InvokeOnQueueRefresh();
                            });
                            hoverUI.GetCustomerInfoPanel().gameObject.SetActive(false);

                            if (onClientAdded != null)
                            {
                                onClientAdded();
                                onClientAdded = null;
                            }
                        },
                        () =>
                        {
                            // On cancel, a client who started going home in the meantime is
                            // removed from the available list. Otherwise the slot is restored, the
                            // popup is reopened and the client's info panel is shown again.
                            if (hospPat != null && hospPat.GetState() is HospitalPatientGoHomeState)
                            {
                                RemoveClientFromAvailable(patTmp, slotTmp, tmpScrollCustomerManager, diagRoom);
                                unsubscribeAllAtExit = true;
                                hoverUI.GetCustomerInfoPanel().gameObject.SetActive(false);
                            }
                            else
                            {
                                singleBouncePatient = null;

                                slot.data.viewStrategy = new VisibleAvailableCustomerSlotViewStrategy();

                                if (slot.data.customerPortraitData.customerAvatarData != null)
                                {
                                    slot.data.customerPortraitData.isRewardInfoActive = true;
                                    slot.data.customerPortraitData.customerAvatarData.viewStrategy = new CustomerAvatarViewStrategy();
                                }
                                slot.Initialize(slot.data);
                                ServiceHoverBookingPanelData bookingPanelData = hoverUI.GetBookingPanel().data;

                                if (bookingPanelData != null)
                                {
                                    hoverUI.GetBookingPanel().Initialize(bookingPanelData);
                                }

                                UIManager.onShowPanel(UiPanel.ServicePopup);
                                room.InvokeOnQueueRefresh();
                                ShowCustomerInfoPanel(patTmp, true);
                                unsubscribeAllAtExit = true;
                            }
                        },
                    true);
                }
            }
        }

        /// <summary>
        /// The slot stays active but is marked disabled, so index counting that skips disabled
        /// slots still lines up with availableClients after the client is removed from it. A select
        /// sound is played by sex: value 0 gives the female sound, any other value the male one.
        /// </summary>
        private void RemoveClientFromAvailable(IDiagnosePatient pat, IItemViewHolder<AvailableCustomerSlotData, AvailableCustomerSlotUI> slot, AvailableCustomersScrollManager availableCustomerScrollManager, DiagnosticRoom diagRoom)
        {
            if (slot != null)
            {
                slot.gameObject.SetActive(true);

                slot.data.disabled = true;

                slot.OnViewDestroy();
            }

            if (availableClients.Contains(pat))
            {
                availableClients.Remove(pat);
            }

            if(pat.GetHospitalCharacterInfo().Sex == 0)
            {
                SoundsController.Instance.Playfemale_select();
            }
            else
            {
                SoundsController.Instance.Playmale_select();
            }
        }

        /// <summary>
        /// Shows a drag preview in the next free spot. With no current patient it goes in the
        /// current-customer panel. Otherwise it goes in the first empty queue slot, if the queue is
        /// not full. A null portrait means the preview is cleared with the remove animation.
        /// </summary>
        private void AddTemoraryClientToQueue(DiagnosticRoom diagRoom, ServiceCustomerPortraitData slotData, IDiagnosePatient patient, int index, int timeRequired = 0)
        {
            if (diagRoom != null)
            {
                DiagnosticRoomInfo diagRoomInfo = (DiagnosticRoomInfo)room.GetRoomInfo();

                if (diagRoom.currentPatient == null)
                {
                    ServiceHoverCurrentCustomerPanelViewStrategy viewStrategy = null;
                    ServiceHoverCurrentCustomerPanelUI.SlotAnimationTag tooltipTag = ServiceHoverCurrentCustomerPanelUI.SlotAnimationTag.none;

                    if (slotData != null)
                    {
                        viewStrategy = new TemporaryServiceHoverCurrentCustomerPanelViewStrategy();
                        tooltipTag = ServiceHoverCurrentCustomerPanelUI.SlotAnimationTag.addToQueue;
                    }
                    else
                    {
                        viewStrategy = new EmptyServiceHoverCurrentCustomerPanelViewStrategy();
                        tooltipTag = ServiceHoverCurrentCustomerPanelUI.SlotAnimationTag.removeFromQueue;
                    }

                    ServiceHoverCurrentCustomerPanelData data = new ServiceHoverCurrentCustomerPanelData
                    {
                        viewStrategy = viewStrategy,
                        customerPortraitData = slotData,
                        speedupButtonData = null,
                        facilityIconSprite = diagRoomInfo.roomGfxSymbolForQuests,
                        timeRequired = timeRequired,
                        animationTag = tooltipTag
                    };

                    if (data.customerPortraitData != null)
                    {
                        data.customerPortraitData.customerAvatarData.selectionState = CustomerAvatarData.SelectionState.invisible;
                        data.customerPortraitData.customerAvatarData.viewStrategy = new CustomerAvatarViewStrategy();
                        data.customerPortraitData.isTmerObjectActive = false;
                        CosmeticReadyIndicatorType glowingType = CosmeticReadyIndicatorType.None;
                        HospitalCharacterInfo characterInfo = patient.GetHospitalCharacterInfo();

                        if (characterInfo != null)
                        {
                            // The preview glows only when this room is the client's next ready
                            // treatment, wave rewards are unlocked and no wave reward is waiting
                            // to be collected.
                            bool isReadyToStart = HospitalDataHolder.GetTreatmentReadyToStart(patient.GetAI().GetComponent<IDiagnosePatient>()) == diagRoom.RoomType &&
                                AlgorithmHolder.IsWaveRewardUnlocked() && !ReferenceHolder.Get().clientWaveController.IsWaveRewardAvailable(diagRoomInfo.TypeOfDiagRoom);

                            if (isReadyToStart)
                            {
                                if (characterInfo.GetClientWaveType() == ClientWaveType.Premium)
                                {
                                    glowingType = CosmeticReadyIndicatorType.Premium;
                                }
                                else
                                {
                                    glowingType = CosmeticReadyIndicatorType.Normal;
                                }
                            }
                        }

                        data.customerPortraitData.cosmeticReadyIndicatorType = glowingType;
                    }

                    ServiceHoverCurrentCustomerPanelController currentCustomerPanelController = hoverUI.GetCustomerPanelController();
                    currentCustomerPanelController.Initialize(data);
                }
                else
                {
                    if (HospitalDataHolder.Instance.ReturnDiseaseQueue(diagRoom.RoomType).Count < diagRoom.QueueSize)
                    {
                        ServiceHoverQueuePanelController serviceHoverQueuePanelController = hoverUI.GetServiceHoverQueuePanelController();
                        ServiceHoverQueuePanelSlotsManager queueSlotsManager = serviceHoverQueuePanelController.GetSlotsManager();
                        // Index of the first empty queue view, assuming the disease queue also
                        // holds the client in treatment. Example: queue count 3 gives view index
                        // 2.
                        int id = HospitalDataHolder.Instance.ReturnDiseaseQueue(diagRoom.RoomType).Count - 1;

                        var queueSlot = queueSlotsManager.GetView(id);

                        if (slotData != null)
                        {
                            queueSlot.data.viewStrategy = new TakenServiceHoverQueueSlotViewStrategy();
                            queueSlot.data.animationTag = ServiceHoverQueueSlotUI.SlotAnimationTag.addToQueue;

                            // The finishing step swaps in fresh portrait data and plays the
                            // landing animation. It sets the tag back to idleTaken after
                            // Initialize so later rebuilds of the slot do not replay the landing.
                            onClientAdded = () =>
                            {
                                if (queueSlot == null)
                                {
                                    return;
                                }

                                queueSlot.data.customerPortraitData = GetCustomerData(patient);
                                queueSlot.data.customerPortraitData.customerAvatarData.selectionState = CustomerAvatarData.SelectionState.invisible;
                                queueSlot.data.customerPortraitData.customerAvatarData.viewStrategy = new CustomerAvatarViewStrategy();
                                queueSlot.data.customerPortraitData.isTmerObjectActive = false;
                                queueSlot.data.customerPortraitData.cosmeticReadyIndicatorType = CosmeticReadyIndicatorType.None;

                                queueSlot.data.viewStrategy = new TakenServiceHoverQueueSlotViewStrategy();
                                queueSlot.data.animationTag = ServiceHoverQueueSlotUI.SlotAnimationTag.landIntoQueue;
                                queueSlot.data.onPointerDown = GetOnPointerDownOnQueueSlot(patient, id);

                                queueSlot.Initialize(queueSlot.data);
                                queueSlot.data.animationTag = ServiceHoverQueueSlotUI.SlotAnimationTag.idleTaken;
                            };
                        }
                        else
                        {
                            queueSlot.data.viewStrategy = new EmptyServiceHoverQueueSlotViewStrategy();
                            queueSlot.data.animationTag = ServiceHoverQueueSlotUI.SlotAnimationTag.removeFromQueue;
                        }

                        queueSlot.data.customerPortraitData = slotData;

                        if (queueSlot.data.customerPortraitData != null)
                        {
                            queueSlot.data.customerPortraitData.customerAvatarData.selectionState = CustomerAvatarData.SelectionState.invisible;
                            queueSlot.data.customerPortraitData.customerAvatarData.viewStrategy = new CustomerAvatarViewStrategy();
                            queueSlot.data.customerPortraitData.isTmerObjectActive = false;
                           
                            queueSlot.data.customerPortraitData.cosmeticReadyIndicatorType = CosmeticReadyIndicatorType.None;

                            HospitalCharacterInfo characterInfo = patient.GetHospitalCharacterInfo();

                            if (characterInfo != null)
                            {
                                bool isReadyToStart = HospitalDataHolder.GetTreatmentReadyToStart(patient.GetAI().GetComponent<IDiagnosePatient>()) == diagRoom.RoomType &&
                                AlgorithmHolder.IsWaveRewardUnlocked() && !ReferenceHolder.Get().clientWaveController.IsWaveRewardAvailable(diagRoomInfo.TypeOfDiagRoom);

                                if (isReadyToStart)
                                {
                                    if (characterInfo.GetClientWaveType() == ClientWaveType.Premium)
                                    {
                                        queueSlot.data.customerPortraitData.cosmeticReadyIndicatorType = CosmeticReadyIndicatorType.Premium;
                                    }
                                    else
                                    {
                                        queueSlot.data.customerPortraitData.cosmeticReadyIndicatorType = CosmeticReadyIndicatorType.Normal;
                                    }
                                }
                            }
                        }

                        queueSlot.Initialize(queueSlot.data);
                    }
                }
            }
        }

        /// <summary>
        /// Sends a client to the room of a beauty-pack step. With checkResources true it only
        /// checks cures and calls itself again with checkResources false once they are on hand or
        /// bought. Only that second call with autoSend true takes the cures and asks the client
        /// controller to send the client. Null input does nothing.
        /// </summary>
        public void SendClientToBeautyRoom(
            BeautyPackElement beautyPackElement, 
            HospitalCharacterInfo info, 
            bool checkResources = true, 
            UnityAction onBought = null, 
            UnityAction onUsed = null, 
            UnityAction onCancel = null,
            bool autoSend = true)
        {
            if (info == null || beautyPackElement == null)
            {
                return;
            }

            if (checkResources)
            {
                UseResourcesForSendingToBeautyRoom(info, beautyPackElement,
                    (List<IMissingResource> available) =>
                    {
                        // The callbacks run after the real send, so callers see the client already
                        // sent when they update the view.
                        selectedPatient = null;

                        SendClientToBeautyRoom(beautyPackElement, info, false, null, null, null, autoSend);

                        if (onUsed != null)
                        {
                            onUsed();
                        }
                    },
                    (List<IMissingResource> missing) =>
                    {
                        NotEnoughResourcesInitializer missingResoucesPopup = UIManager.onGetPanelReference(UiPanel.NotEnoughResourcesPopup).GetComponent<NotEnoughResourcesInitializer>();
                        missingResoucesPopup.Open(info, missing, true, () =>
                        {
                            selectedPatient = null;
                            SendClientToBeautyRoom(beautyPackElement, info, false, null, null, null, autoSend);

                            if (onBought != null)
                            {
                                onBought();
                            }
                        }, () =>
                        {
                            if (onCancel != null)
                            {
                                onCancel();
                            }
                        }, null);
                        UIManager.onShowPanel(UiPanel.NotEnoughResourcesPopup);
                    }
                    );
            }
            else
            {
                if (autoSend)
                {
                    float animTime = 0f;
                    int j = 0;

                    // This changes the popup's room field to the step's room. Later builders and
                    // refreshes then use that room.
                    room = HospitalDataHolder.Instance.ReturnDiagRoom(beautyPackElement.DiagRoom);

                    Vector3 objPosition = new Vector3(room.position.x + room.actualData.tilesX / 2 + room.GetRoomInfo().CameraOffset.x, 0,
                        room.position.y + room.actualData.tilesY / 2 + room.GetRoomInfo().CameraOffset.y);

                    foreach (BeautyPackElementRequiredCure cure in beautyPackElement.requiredCures)
                    {
                        int usedAmount = cure.Amount;
                        int amountToTake = usedAmount;
                       
                        if (amountToTake > 0)
                        {
                            EconomySource movementType = EconomySource.Treatment;
                            // The economy source depends on the beauty pack's step count: 2 gives
                            // MediumBox, 3 gives BigBox, and any other count gives Treatment.
                            switch (info.BeautyPack.ElementsCounter)
                            {
                                case 2:
                                    movementType = EconomySource.MediumBox;
                                    break;

                                case 3:
                                    movementType = EconomySource.BigBox;
                                    break;
                            }
                            GameState.Get().GetCure(cure.Med.GetMedicineRef(), amountToTake, movementType);
                        }
                        j++;
                        // Each used item, cures first and then enhancements, starts its fly-in 0.4
                        // s after the previous one. Example: two cures and one enhancement start
                        // at 0.4, 0.8 and 1.2 s.
                        animTime = j * 0.4f;
                        ReferenceHolder.Get().giftSystem.
                            CreateItemUsed(objPosition, usedAmount, animTime, Vector3.zero, Vector3.zero, ResourcesHolder.Get().GetSpriteForCure(cure.Med.GetMedicineRef()));


                    }

                    // Enhancements flagged IsEnhancementAddToShelf were taken when placed on the
                    // tray, so only the others are consumed here.
                    foreach (BeautyPackElementRequiredCure cure in beautyPackElement.requiredEnhancements)
                    {
                        int usedAmount = cure.Amount;
                        int amountToTake = usedAmount;
                        
                        if (amountToTake > 0 && !cure.IsEnhancementAddToShelf)
                        {
                            EconomySource movementType = EconomySource.Treatment;
                            switch (info.BeautyPack.ElementsCounter)
                            {
                                case 2:
                                    movementType = EconomySource.MediumBox;
                                    break;

                                case 3:
                                    movementType = EconomySource.BigBox;
                                    break;
                            }
                            GameState.Get().GetCure(cure.Med.GetMedicineRef(), amountToTake, movementType);
                        }
                        j++;
                        animTime = j * 0.4f;
                        ReferenceHolder.Get().giftSystem.
                            CreateItemUsed(objPosition, usedAmount, animTime, Vector3.zero, Vector3.zero, ResourcesHolder.Get().GetSpriteForCure(cure.Med.GetMedicineRef()));
                    }

                    // Selection is cleared before sending so the rebuilt panels do not highlight
                    // the client who left the list.
                    selectedPatient = null;
                    ReferenceHolder.Get().clientController.SendClientToBeautyRoom(info, beautyPackElement);
                }
            }
        }

        private delegate void ActionResourceUse(List<IMissingResource> resources);

        /// <summary>
        /// Sorts the step's cures and counted enhancements into missing and available lists, then
        /// calls exactly one of the two callbacks. Example: needing 3 of a cure while owning 1
        /// records 2 as missing. A client without a beauty pack produces two empty lists and counts
        /// as available.
        /// </summary>
        private void UseResourcesForSendingToBeautyRoom(HospitalCharacterInfo info, BeautyPackElement beautyPack, ActionResourceUse onResourceAvailable, ActionResourceUse onResourceMissing)
        {
            int toTake;
            int has;
            List<IMissingResource> missing = new List<IMissingResource>();
            List<IMissingResource> available = new List<IMissingResource>();

            if (info.BeautyPack != null)
            {
                if (beautyPack.requiredCures != null)
                {
                    foreach (var cure in beautyPack.requiredCures)
                    {
                        toTake = cure.Amount;
                        has = GameState.Get().GetCureCount(cure.Med.GetMedicineRef());

                        if (toTake > has)
                        {
                            missing.Add(new MissingMedicine(cure.Med, toTake - has, MissingResoucesCategory.Treatment.ToString(), beautyPack.DiagRoom.ToString()));
                        }
                        else
                        {
                            // Available entries record the owned amount, not the amount that will
                            // be taken.
                            available.Add(new MissingMedicine(cure.Med, has, MissingResoucesCategory.Treatment.ToString(), beautyPack.DiagRoom.ToString()));
                        }
                    }
                }

                if (beautyPack.requiredEnhancements != null)
                {
                    foreach (var cure in beautyPack.requiredEnhancements)
                    {
                        // Enhancements flagged this way were already taken when placed on the
                        // tray, so they are not checked again here.
                        if (cure.IsEnhancementAddToShelf)
                        {
                            continue;
                        }

                        toTake = cure.Amount;
                        has = GameState.Get().GetCureCount(cure.Med.GetMedicineRef());

                        if (toTake > has)
                        {
                            missing.Add(new MissingMedicine(cure.Med, toTake - has, MissingResoucesCategory.Treatment.ToString(), beautyPack.DiagRoom.ToString()));
                        }
                        else
                        {
                            available.Add(new MissingMedicine(cure.Med, has, MissingResoucesCategory.Treatment.ToString(), beautyPack.DiagRoom.ToString()));
                        }
                    }
                }
            }

            if (missing.Count > 0)
            {
                onResourceMissing(missing);
            }
            else
            {
                onResourceAvailable(available);
            }
        }

        /// <summary>
        /// Buys one more queue slot. The price comes from the current queue size, so each slot is
        /// priced from the size it grows. Without enough diamonds the missing-diamonds funnel is
        /// recorded and the diamond section of the shop opens, and the callback is not run.
        /// </summary>
        public void EnlargeButton(DiagnosticRoom room, UnityAction onBought = null) {
            if (room != null) {
                selectedPatient = null;
                singleBouncePatient = null;
                int requiredDiamonds = DiamondCostCalculator.GetQueueSlotCost(room.QueueSize);

                if (GameState.Get().DiamondAmount >= requiredDiamonds) {
                    GameState.Get().RemoveDiamonds(requiredDiamonds, EconomySource.EnlargeQueue, true);

                    NotificationCenter.Instance.BoughtWithDiamonds.Invoke(new BoughtWithDiamondsEventArgs());

                    room.EnlargeQueue();

                    if (onBought != null) {
                        onBought();
                    }


                } else {
                    AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds;
                    IAPShopUI iapShopUi = UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>();
                    UIManager.onShowPanel(UiPanel.IAPShopPopup);
                    iapShopUi.Open(IAPShopSection.sectionDiamonds, () => {
                    });
                }
            }
        }

        /// <summary>
        /// Reacts to a client changing state. If the client is in this room's available list, its
        /// slot is shown as in treatment and the handler returns. Otherwise, when the popup's
        /// patient belongs to this room's type, the queue panel is rebuilt.
        /// </summary>
        private void ClientController_OnClientRefresh(HospitalCharacterInfo client = null)
        {
            if (client != null && room != null)
            {
                if (availableClients != null && availableClients.Count > 0)
                {
                    for (int i = 0; i < availableClients.Count; i++)
                    {
                        if (availableClients[i] != null)
                        {
                            HospitalCharacterInfo singleClientInfo = availableClients[i].GetHospitalCharacterInfo();

                            if (singleClientInfo != null && client.ID == singleClientInfo.ID)
                            {
                                ServiceHoverAvailableCustomersScrollController availableCustomerPanelController = hoverUI.GetAvailableCustomerPanelController();

                                if (availableCustomerPanelController != null)
                                {
                                    AvailableCustomersScrollManager availableCustomerScrollManager = availableCustomerPanelController.GetCustomersScroll();

                                    // The client's position in availableClients counts only
                                    // slots that are not disabled.
                                    var slot = availableCustomerScrollManager.GetView(GetAvailableSlotViewIndex(availableCustomerScrollManager, i));

                                    if (slot)
                                    {
                                        if(selectedPatient != null)
                                        {
                                            HospitalCharacterInfo hospitalCharacterInfo = selectedPatient.GetHospitalCharacterInfo();

                                            // When the changed client was the selected one, its
                                            // info panel and tooltip are hidden and selection is
                                            // cleared, so they do not keep describing a client who
                                            // has moved on.
                                            if(hospitalCharacterInfo.ID == client.ID)
                                            {
                                                ServiceHoverCustomerInfoPanelController panelController = hoverUI.GetCustomerInfoPanel();
                                                
                                                hoverUI.GetCustomerInfoPanel().gameObject.SetActive(false);
                                                ToolTipController.Instance.HideToolTip();
                                                selectedPatient = null;
                                                singleBouncePatient = null;
                                            }
                                        }

                                        RefreshCustomersOnAction(
                                            availableClients[i],
                                            slot,
                                            availableCustomerScrollManager,
                                            room
                                        );
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }

                DiagnosticRoom patientdiagnosticRoom = HospitalDataHolder.Instance.ReturnPatientDiagnosisRoom(patient); 

                if (patientdiagnosticRoom.RoomType == room.RoomType)
                {
                    ServiceHoverQueuePanelController queuePanelController = hoverUI.GetServiceHoverQueuePanelController();

                    ShopRoomInfo shopRoomInfo = room.GetRoomInfo();
                    queuePanelController.Initialize(GetQueuePanelData((DiagnosticRoomInfo)shopRoomInfo));
                    
                }
            }
        }

        /// <summary>
        /// When a wave spawns for this room's type, the available list is fetched again and the
        /// scroll is rebuilt. The show-new-guests animation is then played by re-initializing the
        /// panel with its own data and the new tag.
        /// </summary>
        private void ClientController_OnClientWaveSucessfullySpawned(DiagRoomType diagRoomType, int amount, int waveNumber)
        {
            if (room != null) {
                if (room.RoomType == diagRoomType)
                {
                    availableClients = ReferenceHolder.Get().clientController.GetAvailableClients(diagRoomType);

                    if (hoverUI != null)
                    {
                        DiagnosticRoomInfo roomInfo = (DiagnosticRoomInfo)room.GetRoomInfo();
                        ServiceHoverAvailableCustomersScrollController availableCustomerPanelController = hoverUI.GetAvailableCustomerPanelController();

                        if (availableCustomerPanelController != null && roomInfo != null)
                        {
                            SetAvailableCustomers(hoverUI);
                            RefreshAvailableCustomersView(availableCustomerPanelController.GetCustomersScroll(), roomInfo);
                            hoverUI.GetAvailableCustomerPanelController().data.animationTag = ServiceHoverAvailableCustomersScrollUI.AnimationTag.showNewGuests;
                            hoverUI.GetAvailableCustomerPanelController().Initialize(hoverUI.GetAvailableCustomerPanelController().data);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the booking counter when a reward step is earned. With a particle the counter
        /// changes only when the flower lands. If the service popup is not shown yet, the flower
        /// waits in playFlowerParticleOnPanelShowed until it is. Counts and reward state are read
        /// when the event arrives.
        /// </summary>
        private void ClientWaveController_OnRewardStepIncementEvent(bool playParticele, bool isPremium)
        {
            if (room != null)
            {
                int currentCount = ReferenceHolder.Get().clientWaveController.GetCurrentRewardStep(room.RoomType);
                int requiredCount = ReferenceHolder.Get().clientWaveController.GetMaxRewardStep(room.RoomType);
                bool isRewardAvailable = ReferenceHolder.Get().clientWaveController.IsWaveRewardAvailable(room.RoomType);

                if (playParticele)
                {
                    GiftType giftType = GiftType.Default;
                    Sprite flowerSprite = null;

                    if (isPremium)
                    {
                        flowerSprite = ResourcesHolder.Get().hntPremiumClientFlowerIcon;
                    }
                    else
                    {
                        flowerSprite = ResourcesHolder.Get().hntNormalClientFlowerIcon;
                    }

                    if (!UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<UIComponent>().IsShoved)
                    {
                        UnityAction onPanelShow = () =>
                        {
                            ReferenceHolder.Get().giftSystem.CreateGiftParticleUI(GiftType.QueueFlower, GetFlowerStartPositionObject(), 1, 0f, 1f,
                            new Vector3(0.125f, 0.125f, 1f), new Vector3(0.25f, 0.25f, 1f), flowerSprite, null,
                            () =>
                            {
                                UpdateBookingPanel(currentCount, requiredCount, isRewardAvailable);
                            }, true, (GameObject instance) =>
                            {
                                // The flying instance is kept so Exit can hide it if the popup
                                // closes mid-flight.
                                flyObj = instance;
                            });
                        };

                        playFlowerParticleOnPanelShowed += onPanelShow;
                    }
                    else
                    {
                        ReferenceHolder.Get().giftSystem.CreateGiftParticleUI(GiftType.QueueFlower, GetFlowerStartPositionObject(), 1, 0f, 1f,
                            new Vector3(0.125f, 0.125f, 1f), new Vector3(0.25f, 0.25f, 1f), flowerSprite, null,
                            () =>
                            {
                                UpdateBookingPanel(currentCount, requiredCount, isRewardAvailable);
                            }, true, (GameObject instance) =>
                            {
                                flyObj = instance;
                            });
                    }
                }
                else
                {
                    UpdateBookingPanel(currentCount, requiredCount, isRewardAvailable);
                }
            }
        }

        /// <summary>
        /// Runs the waiting flower effects once, only for the service popup, and then clears them
        /// so they do not play again on a later opening.
        /// </summary>
        private void OnPanelShowed(UiPanel panel)
        {
            if (panel != UiPanel.ServicePopup)
            {
                return;
            }

            if(playFlowerParticleOnPanelShowed != null)
            {
                playFlowerParticleOnPanelShowed();
                playFlowerParticleOnPanelShowed = null;
            }
        }

        /// <summary>
        /// Closing the service popup drops waiting flower effects, so they do not play when it is
        /// opened next time.
        /// </summary>
        private void OnPanelClose(UiPanel panel)
        {
            if (panel != UiPanel.ServicePopup)
            {
                return;
            }

            playFlowerParticleOnPanelShowed = null;
        }

        /// <summary>
        /// The flower starts from the newest client's portrait. A disease queue count below 2 means
        /// the client in treatment, shown in the current-customer panel. Otherwise it is queue view
        /// count - 2. Example: count 4 gives queue view 2.
        /// </summary>
        private GameObject GetFlowerStartPositionObject()
        {
            if(room == null)
            {
                return null;
            }

            int clientIndex = HospitalDataHolder.Instance.ReturnDiseaseQueue(room.RoomType).Count;

            if (clientIndex < 2)
            {
                return hoverUI.GetCustomerPanelController().GetCustomerPortrait().GetCosmeticsReadyIndicator();
            }

            return hoverUI.GetServiceHoverQueuePanelController().GetSlotsManager().GetView(clientIndex - 2).GetComponent<ServiceHoverQueueSlotController>().GetCustomerPortrait().GetCosmeticsReadyIndicator();
        }

        /// <summary>
        /// Writes new counts into the booking panel's existing data and re-initializes it. The view
        /// stays the counter, and the animation is bookingReady when a reward is available and
        /// bookingLanding when it is not. isOnInit is false because this is an update, not a first
        /// build.
        /// </summary>
        private void UpdateBookingPanel(int currentCount, int requiredCount, bool isRewardAvailable)
        {
            if(room == null)
            {
                return;
            }

            ServiceHoverBookingPanelController bookingPanel = hoverUI.GetBookingPanel();

            if (!bookingPanel.gameObject.activeSelf)
            {
                return;
            }

            if (bookingPanel != null)
            {
                bookingPanel.data.currentCount = currentCount;
                bookingPanel.data.requiredCount = requiredCount;
                bookingPanel.data.isOnInit = false;

                if (isRewardAvailable)
                {
                    bookingPanel.data.viewStrategy = new CounterServiceHoverBookingPanelViewStrategy();

                    bookingPanel.data.animationTag = ServiceHoverBookingPanelUI.PanelAnimationTag.bookingReady;
                }
                else
                {
                    bookingPanel.data.viewStrategy = new CounterServiceHoverBookingPanelViewStrategy();
                    bookingPanel.data.animationTag = ServiceHoverBookingPanelUI.PanelAnimationTag.bookingLanding;
                }

                bookingPanel.Initialize(bookingPanel.data);
            }
        }

        /// <summary>
        /// Ad-state changes for this room rebuild the available-customers panel only when the wave
        /// number has changed since the last rebuild, so repeated events for the same wave cause no
        /// repeated rebuilds.
        /// </summary>
        private void NextWaveAdController_onRefreshState(DiagRoomType diagRoomType)
        {
            if (room != null && room.RoomType == diagRoomType)
            {
                int newWaveNumber = ReferenceHolder.Get().clientWaveController.GetWaveNumber(diagRoomType);

                if(newWaveNumber != waveNumber)
                {
                    DiagnosticRoomInfo diagInfo = (DiagnosticRoomInfo)room.GetRoomInfo();

                    if(diagInfo != null)
                    {
                        var availableCustomerPanelController = hoverUI.GetAvailableCustomerPanelController();
                        availableCustomerPanelController.Initialize(GetAvailableCustomersData(diagInfo));
                    }

                    waveNumber = newWaveNumber;
                }
            }
        }

        #region story controller methods

        /// <summary>
        /// Walks the story controller's sorted chapter lists and returns the first chapter of the
        /// first list whose first chapter belongs to the given character. CharacterID is that
        /// list's index. When no list matches, both out values are 0 and the result is null.
        /// </summary>
        StoryChapter GetActiveChapterFromLinkedList(StoryCharacter.StoryCharacterTag character, out int LastChapterID, out int CharacterID)
        {
            List<LinkedList<StoryChapter>> storyChapters = ReferenceHolder.Get().storyController.GetSortedChapters();

            int chapterID = 1;

            if (storyChapters != null && storyChapters.Count > 0)
            {
                for (int i = 0; i < storyChapters.Count; i++)
                {
                    var temporaryNode = storyChapters[i].First;

                    int characterIDForData = i;

                    if (temporaryNode.Value.ChapterCharacterTag == character)
                    {
                        LastChapterID = chapterID;
                        CharacterID = characterIDForData;

                        return temporaryNode.Value;
                    }
                }
            }

            LastChapterID = 0;
            CharacterID = 0;

            return null;
        }

        #endregion

        /// <summary>
        /// Closes this popup when any other panel is shown, except the panels listed here, which
        /// may appear over it: the popup itself, tutorial overlays, the reward summary, the service
        /// counter, the loader and infographics.
        /// </summary>
        private void CloseOnShowOtherPopup(UiPanel panel)
        {
            if(panel != UiPanel.ServicePopup && 
                panel != UiPanel.TutorialHudAvatarPanel &&
                panel != UiPanel.TutorialHudAvatarSidePanel &&
                panel != UiPanel.TutorialFocusVignette &&
                panel != UiPanel.LootboxSummaryScreen && 
                panel != UiPanel.ServiceCounterPopup &&
                panel != UiPanel.Loader &&
                panel != UiPanel.InfoGraphics)
            {
                Exit();
            }
        }

        /// <summary>
        /// Each event handler is removed before it is added, so calling Initialize again never
        /// doubles a handler.
        /// </summary>
        private void SubscribeMethods()
        {
            UIManager.onShowPanel -= CloseOnShowOtherPopup;
            UIManager.onShowPanel += CloseOnShowOtherPopup;

            ReferenceHolder.Get().clientController.OnClientRefresh -= ClientController_OnClientRefresh;
            ReferenceHolder.Get().clientController.OnClientRefresh += ClientController_OnClientRefresh;

            ReferenceHolder.Get().clientController.OnClientWaveSucessfullySpawned -= ClientController_OnClientWaveSucessfullySpawned;
            ReferenceHolder.Get().clientController.OnClientWaveSucessfullySpawned += ClientController_OnClientWaveSucessfullySpawned;

            ReferenceHolder.Get().clientWaveController.OnRewardStepIncementEvent -= ClientWaveController_OnRewardStepIncementEvent;
            ReferenceHolder.Get().clientWaveController.OnRewardStepIncementEvent += ClientWaveController_OnRewardStepIncementEvent;

            ReferenceHolder.Get().nextWaveAdController.onRefreshState -= NextWaveAdController_onRefreshState;
            ReferenceHolder.Get().nextWaveAdController.onRefreshState += NextWaveAdController_onRefreshState;
        }

        /// <summary>
        /// Removes every handler SubscribeMethods and Initialize added, and clears the room's
        /// queue-refresh callback so a closed popup is not rebuilt by later queue changes.
        /// </summary>
        private void UnsubscribeMethods()
        {
            UIManager.onShowPanel -= CloseOnShowOtherPopup;
            ReferenceHolder.Get().engine.MainCamera.OnZoomGesture -= ExitOnGesture;
            ReferenceHolder.Get().engine.MainCamera.OnDoubleFingerSwipe -= ExitOnGesture;
            ReferenceHolder.Get().clientController.OnClientRefresh -= ClientController_OnClientRefresh;
            ReferenceHolder.Get().clientController.OnClientWaveSucessfullySpawned -= ClientController_OnClientWaveSucessfullySpawned;
            ReferenceHolder.Get().clientWaveController.OnRewardStepIncementEvent -= ClientWaveController_OnRewardStepIncementEvent;
            ReferenceHolder.Get().nextWaveAdController.onRefreshState -= NextWaveAdController_onRefreshState;

            if (room != null)
            {
                room.onQueueRefresh = null;
            }
        }

        /// <summary>
        /// Turns a client's position in availableClients into a scroll view index by skipping
        /// disabled views. Example: views disabled, enabled, enabled with listIndex 1 returns view
        /// index 2. If there are too few enabled views, listIndex is returned as is.
        /// </summary>
        private int GetAvailableSlotViewIndex(AvailableCustomersScrollManager scrollManager, int listIndex)
        {
            int viewIndex = 0;
            int counter = 0;

            foreach (var item in scrollManager.GetViews())
            {
                if (!item.data.disabled)
                {
                    if (counter == listIndex)
                    {
                        return viewIndex;
                    }
                    counter++;
                }
                viewIndex++;
            }

            return listIndex;
        }

        /// <summary>
        /// Shows an available slot as in treatment: the in-service avatar, no glow, timer or reward
        /// info, and a select sound chosen by sex.
        /// </summary>
        private void RefreshCustomersOnAction(IDiagnosePatient pat, IItemViewHolder<AvailableCustomerSlotData, AvailableCustomerSlotUI> slot, AvailableCustomersScrollManager availableCustomerScrollManager, DiagnosticRoom diagRoom)
        {
            slot.data.customerPortraitData.cosmeticReadyIndicatorType = CosmeticReadyIndicatorType.None;
            slot.data.customerPortraitData.customerAvatarData.viewStrategy = new CustomerAvatarInServiceViewStrategy();
            slot.data.customerPortraitData.isClientInTreatment = true;
            slot.data.customerPortraitData.isTmerObjectActive = false;
            slot.data.customerPortraitData.isRewardInfoActive = false;
            if (pat.GetHospitalCharacterInfo().Sex == 0)
            {
                SoundsController.Instance.Playfemale_select();
            }
            else
            {
                SoundsController.Instance.Playmale_select();
            }

            slot.Initialize(slot.data);

        }

        /// <summary>
        /// Builds the client tooltip from the client's portrait data and lists only the required
        /// cures for the given room type with owned and required counts. More than three rows makes
        /// the tooltip Big. Example: 4 cures gives Big, 3 gives Normal.
        /// </summary>
        public ToolTipData GetAvailableCustomersToolTip(IDiagnosePatient client, DiagRoomType diagRoomType)
        {
            ToolTipData toolTipData = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<RectTransform>().localScale)
            {
                toolTipType = ToolTipType.ClientsInfoDescription,
                ToolTipTitleTranslated = ScriptLocalization.Get("PATIENT_NAME/" + client.GetHospitalCharacterInfo().Name) + " " + ScriptLocalization.Get("PATIENT_SURNAME/" + client.GetHospitalCharacterInfo().Surname),
                ExpReward = GetCustomerData(client).expAmount,
                CoinReward = GetCustomerData(client).coinsAmount
            };

            toolTipData.ClientTreatmentMaxAmount = GetCustomerData(client).totalServicesCount;
            toolTipData.ClientCurrentTreatmentDoneAmount = GetCustomerData(client).servicesDone;


            toolTipData.clientToolTipData = new List<ClientToolTipItemData>();

            List<BeautyPackElementRequiredCure> beautyPackElementRequiredCure = client.GetHospitalCharacterInfo().BeautyPack.GetBeautyPackElementRequiredCureForDiagRoom(diagRoomType);

            for (int i = 0; i < beautyPackElementRequiredCure.Count; i++)
            {
                toolTipData.clientToolTipData.Add(new ClientToolTipItemData { iconSprite = beautyPackElementRequiredCure[i].Med.image, possessAmountOfPrerequisite = GameState.Get().GetCureCount(beautyPackElementRequiredCure[i].Med.GetMedicineRef()), requiredAmountOfPrerequisite = beautyPackElementRequiredCure[i].Amount });
            }

            if (toolTipData.clientToolTipData.Count > 3)
            {
                toolTipData.tooltipSize = ToolTipSize.Big;
            }
            else
            {
                toolTipData.tooltipSize = ToolTipSize.Normal;
            }

            return toolTipData;
        }

        /// <summary>
        /// Zooms the camera in for the popup when the tutorial allows it. The original minimum zoom
        /// and zoom level are saved only once, guarded by their sentinels, and user zoom is turned
        /// off after the smooth zoom starts.
        /// </summary>
        private void ZoomIn()
        {
            if (!TutorialConditions_MBF.IsFulfilled(new ZoomingEnabledInServiceTutorialCondition()))
            {
                return;
            }

            if (prevMinZoom == 0)
            {
                prevMinZoom = ReferenceHolder.Get().engine.MainCamera.MinZoom;
            }

            // The chained assignment turns zoom on and stores the value true in prevZoomEnabled.
            prevZoomEnabled = ReferenceHolder.Get().engine.MainCamera.Settings.ZoomEnabled = true;

            if (startingZoom == -1)
            {
                startingZoom = ReferenceHolder.Get().engine.MainCamera.GetZoom();
            }

            ReferenceHolder.Get().engine.MainCamera.MinZoom = minZoom;
            ReferenceHolder.Get().engine.MainCamera.SmoothZoom(popUpZoom, camMoveTime);
            ReferenceHolder.Get().engine.MainCamera.Settings.ZoomEnabled = false;
        }

        /// <summary>
        /// Restores user zoom and zooms back to the saved level. The saved minimum is restored one
        /// second later, so the smooth zoom is not cut short by the minimum. The starting-zoom
        /// sentinel is reset.
        /// </summary>
        private void ZoomOut()
        {
            if (!TutorialConditions_MBF.IsFulfilled(new ZoomingEnabledInServiceTutorialCondition()))
            {
                return;
            }

            ReferenceHolder.Get().engine.MainCamera.Settings.ZoomEnabled = prevZoomEnabled;
            ReferenceHolder.Get().engine.MainCamera.SmoothZoom(startingZoom, camMoveTime);
            Timing.RunCoroutine(DelayZoomOut(1, prevMinZoom));
            startingZoom = -1;
        }

        public IEnumerator<float> DelayZoomOut(float delay, float prevMinZoom)
        {
            yield return Timing.WaitForSeconds(delay);

            ReferenceHolder.Get().engine.MainCamera.MinZoom = prevMinZoom;
            prevMinZoom = 0;
            ReferenceHolder.Get().engine.MainCamera.Settings.ZoomEnabled = true;
        }

        public DiagnosticRoom GetCurrentRoom()
        {
            return room;
        }

        /// <summary>
        /// Flattens all diagnostic rooms from the data holder into one list, skipping Blank rooms.
        /// The order follows the dictionary's enumeration and sets the next and previous button
        /// order.
        /// </summary>
        private void GetBuiltDiagRooms(List<DiagnosticRoom> builtDiagRoom)
        {
            foreach (KeyValuePair<DiagRoomType, List<DiagnosticRoom>> entry in HospitalDataHolder.Instance.diagRooms)
            {
                List<DiagnosticRoom> temp = entry.Value;

                if (temp.Count == 0)
                {
                    continue;
                }

                foreach (DiagnosticRoom room in temp)
                {
                    if (room.RoomType == DiagRoomType.Blank)
                    {
                        continue;
                    }

                    builtDiagRoom.Add(room);
                }
            }
        }

        /// <summary>
        /// Fills the bar from the patient's diagnose time rounded up, with negatives shown as 0.
        /// Example: 12.2 s of 30 shows 13 of 30. Without a patient or room the bar is hidden.
        /// </summary>
        private void SetProgressBar(bool onInit = false)
        {
            if (patient != null && room != null)
            {
                int currentDiagnoseTime = Mathf.CeilToInt(patient.GetCurrentDiagnoseTime());

                progressBar.SetBar(currentDiagnoseTime > 0 ? currentDiagnoseTime : 0, (int)patient.GetHospitalCharacterInfo().GetTotalTreatTime(room), ProgressBarUI.progressBarType.shortTime, 0, onInit);
            }
            else
            {
                progressBar.SetBarActive(false);
            }
        }

        /// <summary>
        /// Builds a portrait for a client against the current room. A client in the disease queue
        /// is marked in treatment and loses the ready glow, unless the available-clients flag is
        /// set. Clients with more than one beauty-pack step use the premium view with a timer.
        /// Single-step clients show coins and experience for this room.
        /// </summary>
        private ServiceCustomerPortraitData GetCustomerData(IDiagnosePatient client, bool isCustomerDataForAvailableClients = false, bool isCustomerDataForBackButton = false)
        {
            HospitalCharacterInfo characterInfo = client.GetHospitalCharacterInfo();
            GameObject avatarPrefab = null;

            bool isReadyToStart = HospitalDataHolder.GetTreatmentReadyToStart(client) == room.RoomType;

            bool isClientInTreatment = false;

            if (HospitalDataHolder.Instance.QueueContainsPatient(client) && !isCustomerDataForAvailableClients)
            {
                isClientInTreatment = true;

                isReadyToStart = false;

            }

            CustomerAvatarData customerAvatarData = characterInfo.GetCustomerAvatarData(isClientInTreatment);

            // Sex 0 selects the female avatar prefab and any other value the male one.
            if (client.GetHospitalCharacterInfo().Sex == 0)
            {
                avatarPrefab = ResourcesHolder.Get().FemaleCustomerAvatar;
            }
            else
            {
                avatarPrefab = ResourcesHolder.Get().MaleCustomerAvatar;
            }

            customerAvatarData.isPremium = characterInfo.GetAllBeautyPackElementIDs().Count > 1;
            customerAvatarData.selectionState = CustomerAvatarData.SelectionState.invisible;

            DiagnosticRoom tmpRoom = room;
            CosmeticReadyIndicatorType glowingType = CosmeticReadyIndicatorType.None;

            if (isReadyToStart)
            {
                HospitalCharacterInfo clientInfo = client.GetHospitalCharacterInfo();

                if(clientInfo != null)
                {
                    if(clientInfo.GetClientWaveType() == ClientWaveType.Premium)
                    {
                        glowingType = CosmeticReadyIndicatorType.Premium;
                    }
                    else
                    {
                        glowingType = CosmeticReadyIndicatorType.Normal;
                    }
                }
            }

            ServiceCustomerPortraitData data = new ServiceCustomerPortraitData
            {
                customerAvatarPrefab = avatarPrefab,
                customerAvatarData = customerAvatarData,
                servicesDone = characterInfo.BeautyPack.GetBeautyPackElementCompletedAmount(),
                totalServicesCount = characterInfo.BeautyPack.ElementsCounter,
                cosmeticReadyIndicatorType = glowingType,
                isClientInTreatment = isClientInTreatment,
                isRewardInfoActive = !isClientInTreatment
            };

            if (data.totalServicesCount > 1)
            {
                data.viewStrategy = new PremiumServiceCustomerPortraitViewStrategy();
                data.customerInfo = characterInfo;

                // The back-button flag only stops the premium timer from being turned on.
                if (!isCustomerDataForBackButton)
                {
                    data.isTmerObjectActive = true;
                }
            }
            else
            {
                data.viewStrategy = new BasicServiceCustomerPortraitViewStrategy();
                data.coinsAmount = characterInfo.BeautyPack.GetCoinsAmount(room);
                data.expAmount = characterInfo.BeautyPack.GetExpAmount(room);
                data.customerInfo = characterInfo;
            }

            data.customerAvatarData.isPremium = (characterInfo.GetAllBeautyPackElementIDs().Count > 1);

            return data;
        }
    #region GIFT_WAVE_SUMMARY
    /// <summary>
    /// Builds the wave-reward summary. The collect button first closes the summary through its
    /// controller, passing onClose, then reports the collection for this room, then runs onCollect.
    /// The subtitle is passed in but kept hidden.
    /// </summary>
    private LootboxSummaryScreenData GetWaveSummaryData(string subtitleKey, LootboxRewardSlotData[] rewards, UnityAction onCollect = null, UnityAction onClose = null)
        {
            LootboxSummaryScreenData data = new LootboxSummaryScreenData();
            data.viewStrategy = new LootboxSummaryScreenViewStrategy();
            data.rewardsTitle = GIFT_WAVE_FINISHED_TITLE;
            data.rewardsSubtitle = subtitleKey;
            data.isRewardSubtitleActive = false;
            data.collectButtonData = new ButtonUI2Data();
            data.rewardsData = rewards;

            data.collectButtonData.onClick = () =>
            {
                UIManager.onGetPanelReference(UiPanel.LootboxSummaryScreen).GetComponent<LootboxSummaryScreenController>().CollectAndClose(false, onClose);
                AnalyticsController.instance.ReportClientWaveRewardCollected(room.RoomType);

                if (onCollect != null)
                {
                    onCollect();
                }
            };

            return data;
        }
        #endregion GIFT_WAVE_SUMMARY
    }
}
