/*
 * Picks the badge shown over a relax room bed from the state of the client in that bed, and sets
 * the click action that badge runs. GetCurrentBadgeToShow reads the bed through the controller
 * cached by Initialize. It then looks up the client and their beauty pack and passes the first
 * qualifying state to SetState. SetState hands off to a builder that stores a new lambda in the
 * shared _OnClick field and copies it into the returned BadgeImageData. Clicking a
 * finished-treatment badge pays that element's coins and experience, marks it collected and opens
 * a summary screen. That screen's collect button then either refreshes the badges or reopens the
 * client card.
 */
using System.Collections.Generic;
using Hospital;
using MyBeautyFactory;
using MyBeautyFactory.BoxOpening.UI;

namespace BadgeSystem
{
    public class RelaxHutBadge : BaseObjectBadge, IBadges
    {
        /// <summary>
        /// GetCurrentBadgeToShow refreshes _patient and _patientBeautyPack on each call. Several
        /// click lambdas read them again when clicked, so they act on the client found at the last
        /// refresh, not when the lambda was built.
        /// </summary>
        private IDiagnosePatient _patient = null;
        private HospitalBedController _bedController;
        private BeautyPack _patientBeautyPack = null;
        /// <summary>
        /// Holds the room type stored by the last ready-to-start or in-progress check, which may be
        /// Default. The ready, in-progress and auto-discard builders take their icon from it, and
        /// the in-progress click reads it when clicked.
        /// </summary>
        private Hospital.DiagRoomType _currentDiagRoom;

        private bool patientCardShown = false;
        private int lastStarsCount = 0;
        /// <summary>
        /// Set once by Initialize, only when the rotatable object is a HospitalRoom. While it is
        /// null, isCollectableSpawned reports false and the gift click would fail on room.Tag.
        /// </summary>
        HospitalRoom room;
        /// <summary>
        /// Passed as the rewards title of the summary screen that opens after a treatment reward is
        /// collected.
        /// </summary>
        private const string PREMIUM_REWARD = "PREMIUM_REWARD";

        public RelaxHutBadge()
        {
        }

        public override bool Initialize(RotatableObject rotatableObject)
        {
            bool isSuccess = base.Initialize(rotatableObject);

            // The room is cached before the success check, so it is kept even when base
            // initialisation fails.
            if (room == null && rotatableObject is HospitalRoom)
            {
                room = (HospitalRoom)rotatableObject;
            }

            if (!isSuccess)
            {
                SetState(BadgeType.Empty);
                return isSuccess;
            }

            // The badge needs a bed. Without a HospitalBedController on the object, Initialize
            // returns false, and GetCurrentBadgeToShow must not be called, because it dereferences
            // _bedController.
            _bedController = _rotatableObject.isoObj.GetGameObject().GetComponent<HospitalBedController>();
            if (_bedController != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Order decides which state wins when several hold at once. Waiting beats everything, then
        /// a done treatment's reward, then the finished pack's gift, then ready-to-start, then
        /// auto-discard soon, then in-progress, then new client. A state whose
        /// tutorial condition is unmet falls through to the next one.
        /// </summary>
        public override BadgeImageData GetCurrentBadgeToShow()
        {
            // Any collectable in the room, of any type, switches to the second branch. There the
            // only possible non-empty state is star progress, so every other state waits until the
            // room has no collectables.
            if (isCollectableSpawned() == false)
            {
                // Checked before the client lookup, so this state needs no client. A bed with a
                // positive wait timer shows it ahead of everything else.
                if (isWaitingForNewPatient()
                    && TutorialConditions_MBF.IsFulfilled(new ShowRelaxBadgeTutorialCondition(BadgeType.WaitingForNewClient)))
                {
                    return SetState(BadgeType.WaitingForNewClient);
                }

                // The client is looked up fresh from the bed's room on each call. No client means
                // an empty badge.
                _patient =  HospitalAreasMapController._map.hospitalBedSystem.GetPatientFromRoom(_bedController.bed.room);
                if (_patient == null)
                {
                    return SetState(BadgeType.Empty);
                }
                _patientBeautyPack = _patient.GetHospitalCharacterInfo().BeautyPack;
                // A client whose assigned bed still has the WaitForPatient status has not arrived
                // yet, so the badge stays empty. In visiting mode this check is always false, so
                // visiting players never get past it.
                if (!HasPatientArrivedToRelaxRoom())
                {
                    return SetState(BadgeType.Empty);
                }

                // Qualifies when any healed element still has an uncollected reward. The same
                // lookup runs again at click time to choose which element pays out.
                if (GetBeautyPackElementWithNoClaimedReward() != null
                    && TutorialConditions_MBF.IsFulfilled(new ShowRelaxBadgeTutorialCondition(BadgeType.TreatmentFinished)))
                {
                    return SetState(BadgeType.TreatmentFinished);
                }

                if (IsBeautyPackFullfilled()
                    && TutorialConditions_MBF.IsFulfilled(new ShowRelaxBadgeTutorialCondition(BadgeType.BeautyPackFinished)))
                {
                    return SetState(BadgeType.BeautyPackFinished);
                }

                // Default means no treatment is ready. Any other value is kept in _currentDiagRoom
                // so ClientIsReadyForTreatment can draw that room's icon.
                _currentDiagRoom = this.GetTreatmentReadyToStart();
                if (_currentDiagRoom != Hospital.DiagRoomType.Default
                    && TutorialConditions_MBF.IsFulfilled(new ShowRelaxBadgeTutorialCondition(BadgeType.TreatmentToStart)))
                {
                    return SetState(BadgeType.TreatmentToStart);
                }

                if (isPremiumClientAutoDiscardWillBeSoon()
                    && TutorialConditions_MBF.IsFulfilled(new ShowRelaxBadgeTutorialCondition(BadgeType.ClientAutoDiscardWillBeSoon)))
                {
                    return SetState(BadgeType.ClientAutoDiscardWillBeSoon);
                }

                // Overwrites _currentDiagRoom with the room of the first InQueue element,
                // replacing the value from the ready-to-start check.
                _currentDiagRoom = this.IsTreatmentInProgress();
                if (_currentDiagRoom != Hospital.DiagRoomType.Default
                    && TutorialConditions_MBF.IsFulfilled(new ShowRelaxBadgeTutorialCondition(BadgeType.TreatmentInProgress)))
                {
                    return SetState(BadgeType.TreatmentInProgress);
                }

                // Lowest-priority state. It shows only while the character info says the card has
                // not been seen since the client arrived.
                if (_patient.GetHospitalCharacterInfo().WasPatientCardSeenAfterArriving == false
                    && TutorialConditions_MBF.IsFulfilled(new ShowRelaxBadgeTutorialCondition(BadgeType.NewClient)))
                {
                    return SetState(BadgeType.NewClient);
                }

            }
            else
            {
                _patient = HospitalAreasMapController._map.hospitalBedSystem.GetPatientFromRoom(_bedController.bed.room);
                if (_patient == null)
                {
                    return SetState(BadgeType.Empty);
                }

                _patientBeautyPack = _patient.GetHospitalCharacterInfo().BeautyPack;

                // All three must hold: at least one healed element, the card not yet seen since
                // the pack changed, and a coin collectable in the room. For example, a pack of
                // three with two healed elements gives TreatmentShowStars with the values 2 and 3.
                if (IsAnyTreatmentCompleted()
                    && _patient.GetHospitalCharacterInfo().WasPatientCardSeenAfterBeautyPackChange == false
                    && room.HasCollectableOfType(CollectableData.CollectableType.Coin))
                {
                    return SetState(BadgeType.TreatmentShowStars, GetTreatmentCompleted(), _patientBeautyPack.ElementsCounter);
                }
            }
            // Reached when no state qualified, or when tutorial conditions blocked every state
            // that did.
            return SetState(BadgeType.Empty);
        }

        /// <summary>
        /// TreatmentShowStars goes straight to the progression builder with both counts. Any other
        /// type falls back to the one-argument SetState, and the counts are dropped.
        /// </summary>
        private BadgeImageData SetState(BadgeType type, int treatmentsCompleted, int packSize)
        {
            if (type == BadgeType.TreatmentShowStars)
            {
                return ClientTreatmentProgresssion(treatmentsCompleted, packSize);
            }
            else
            {
                return SetState(type);
            }
        }

        /// <summary>
        /// Every builder except SetEmptyBadge replaces _OnClick before it returns, so the badge's
        /// click always matches the last state built.
        /// </summary>
        protected override BadgeImageData SetState(BadgeType type)
        {
            BadgeImageData badgeDataFromState = new BadgeImageData();
            switch (type)
            {
                case (BadgeType.WaitingForNewClient):
                    badgeDataFromState = WaitingForClientToArrive();
                    break;
                case (BadgeType.NewClient):
                    badgeDataFromState = NewClientInRelaxHut();
                    break;
                case (BadgeType.TreatmentToStart):
                    badgeDataFromState = ClientIsReadyForTreatment();
                    break;
                case (BadgeType.TreatmentInProgress):
                    badgeDataFromState = ClientIsInTreatmentRoom();
                    break;
                case (BadgeType.ClientAutoDiscardWillBeSoon):
                    badgeDataFromState = SetClientAutoDiscardTimer();
                    break;
                case (BadgeType.TreatmentFinished):
                    badgeDataFromState = TreatmentRewardToCollect();
                    break;
                case (BadgeType.BeautyPackFinished):
                    badgeDataFromState = GiftToCollect();
                    break;
                default:
                    badgeDataFromState = SetEmptyBadge();
                    break;
            }

            // Builds a fresh object with badgeType set to the requested type and the listed fields
            // copied over. treatmentsCompleted and packSize are not carried over, so star progress
            // is returned from ClientTreatmentProgresssion directly rather than through here.
            return new BadgeImageData()
            {
                badgeType = type,
                badgeBackground = badgeDataFromState.badgeBackground,
                badgeIcon = badgeDataFromState.badgeIcon,
                badgeIconScale = badgeDataFromState.badgeIconScale,
                badgeIconRotate = badgeDataFromState.badgeIconRotate,
                badgeSubIcon = badgeDataFromState.badgeSubIcon,
                text = badgeDataFromState.text,
                onClickAction = badgeDataFromState.onClickAction,
                isRoomColliderEnabled = badgeDataFromState.isRoomColliderEnabled,
                isMainColliderEnabled = badgeDataFromState.isMainColliderEnabled,
                isGlowActive = badgeDataFromState.isGlowActive,
                hasPremiumTimer = badgeDataFromState.hasPremiumTimer
            };
        }

        private BadgeImageData WaitingForClientToArrive()
        {
            // Sets the click first. The popup reads the bed's remaining wait time when clicked,
            // not when the badge is built.
            WaitForClientPopup();
            BadgeImageData badgeDataFromState = new BadgeImageData()
            {
                badgeBackground = _data.GetBadgeBackground(BadgeBackgroundTypes.Default),
                badgeIcon = _data.GetBadgeIcon(BadgeIconTypes.WaitingForClient),
                badgeIconScale = _data.GetBadgeIconScale(BadgeIconTypes.WaitingForClient),
                badgeIconRotate = _data.GetBadgeIconRotate(BadgeIconTypes.WaitingForClient),
                badgeSubIcon = _data.GetBadgeSubIcon(SubIconTypes.Timer),
                text = null,
                onClickAction = _OnClick,
                isRoomColliderEnabled = false,
                isMainColliderEnabled = true,
                isGlowActive = false,
                hasPremiumTimer = false
            };
            return badgeDataFromState;
        }

        private BadgeImageData NewClientInRelaxHut()
        {
            // The card captures the character info and bed id now. The click only initialises and
            // shows the panel.
            ShowClientCard();
            BadgeImageData badgeDataFromState = new BadgeImageData()
            {
                badgeBackground = _data.GetBadgeBackground(BadgeBackgroundTypes.Default),
                badgeIcon = _data.GetBadgeIcon(BadgeIconTypes.NewClient),
                badgeIconScale = _data.GetBadgeIconScale(BadgeIconTypes.NewClient),
                badgeIconRotate = _data.GetBadgeIconRotate(BadgeIconTypes.NewClient),
                badgeSubIcon = null,
                text = null,
                onClickAction = _OnClick,
                isRoomColliderEnabled = false,
                isMainColliderEnabled = true,
                isGlowActive = false,
                hasPremiumTimer = false
            };
            return badgeDataFromState;
        }

        private BadgeImageData ClientIsReadyForTreatment()
        {
            ShowClientCard();
            // The icon comes from the treatment room table rather than the per-icon tables, so
            // scale and rotation are fixed at one and zero instead of looked up.
            BadgeImageData badgeDataFromState = new BadgeImageData()
            {
                badgeBackground = _data.GetBadgeBackground(BadgeBackgroundTypes.Default),
                badgeIcon = _data.GetTreatmentRoomBadge(_currentDiagRoom),
                badgeSubIcon = _data.GetBadgeSubIcon(SubIconTypes.Flower),
                badgeIconScale = UnityEngine.Vector3.one,
                badgeIconRotate = UnityEngine.Vector3.zero,
                text = null,
                onClickAction = _OnClick,
                isRoomColliderEnabled = false,
                isMainColliderEnabled = true,
                isGlowActive = false,
                hasPremiumTimer = false
            };
            return badgeDataFromState;
        }

        private BadgeImageData ClientIsInTreatmentRoom()
        {
            // The click reads _currentDiagRoom when clicked, opens that room's service popup and
            // requests a badge refresh.
            OpenTreatmentRoomPanel();
            BadgeImageData badgeDataFromState = new BadgeImageData()
            {
                badgeBackground = _data.GetBadgeBackground(BadgeBackgroundTypes.Default),
                badgeIcon = _data.GetTreatmentRoomBadge(_currentDiagRoom),
                badgeIconScale = UnityEngine.Vector3.one,
                badgeIconRotate = UnityEngine.Vector3.zero,
                badgeSubIcon = _data.GetBadgeSubIcon(SubIconTypes.Timer),
                text = null,
                onClickAction = _OnClick,
                isRoomColliderEnabled = false,
                isMainColliderEnabled = true,
                isGlowActive = false,
                hasPremiumTimer = false
            };
            return badgeDataFromState;
        }

        private BadgeImageData ClientTreatmentProgresssion(int treatmentsCompleted, int packSize)
        {
            // Carries only the counts and the click action, with no background or icon. It is the
            // only builder here that turns the main collider off, and it leaves _OnClick as the
            // previous state set it.
            BadgeImageData badgeDataFromState = new BadgeImageData()
            {
                badgeType = BadgeType.TreatmentShowStars,
                text = null,
                onClickAction = _OnClick,
                isRoomColliderEnabled = false,
                isMainColliderEnabled = false,
                treatmentsCompleted = treatmentsCompleted,
                packSize = packSize,
                isGlowActive = false,
                hasPremiumTimer = false
            };
            return badgeDataFromState;
        }

        private BadgeImageData SetClientAutoDiscardTimer()
        {
            ShowClientCard();
            // The only builder that sets hasPremiumTimer. Its icon uses _currentDiagRoom as the
            // earlier checks in the same call left it.
            BadgeImageData badgeDataFromState = new BadgeImageData()
            {
                badgeType = BadgeType.ClientAutoDiscardWillBeSoon,
                badgeBackground = _data.GetBadgeBackground(BadgeBackgroundTypes.Default),
                badgeIcon = _data.GetTreatmentRoomBadge(_currentDiagRoom),
                badgeIconScale = UnityEngine.Vector3.one,
                badgeIconRotate = UnityEngine.Vector3.zero,
                badgeSubIcon = null,
                text = null,
                onClickAction = _OnClick,
                isRoomColliderEnabled = false,
                isMainColliderEnabled = true,
                isGlowActive = false,
                hasPremiumTimer = true
            };
            return badgeDataFromState;
        }

        private BadgeImageData TreatmentRewardToCollect()
        {
            // This builder and GiftToCollect are the only ones that enable the room collider
            // alongside the main one.
            CollectTreatmentRoomReward();
            BadgeImageData badgeDataFromState = new BadgeImageData()
            {
                badgeBackground = _data.GetBadgeBackground(BadgeBackgroundTypes.Default),
                badgeIcon = _data.GetBadgeIcon(BadgeIconTypes.Coin),
                badgeIconScale = _data.GetBadgeIconScale(BadgeIconTypes.Coin),
                badgeIconRotate = _data.GetBadgeIconRotate(BadgeIconTypes.Coin),
                badgeSubIcon = _data.GetBadgeSubIcon(SubIconTypes.Checkmark),
                text = null,
                onClickAction = _OnClick,
                isRoomColliderEnabled = true,
                isMainColliderEnabled = true,
                isGlowActive = false,
                hasPremiumTimer = false
            };
            return badgeDataFromState;
        }

        /// <summary>
        /// The box icon follows the pack's size: one, two, or three and more treatments.
        /// </summary>
        private BadgeImageData GiftToCollect()
        {
            CollectGiftOnFinishedPatient();
            // A count of 0 also lands on BoxTier1. For example, 3 gives BoxTier3, 2 gives
            // BoxTier2, and 1 gives BoxTier1.
            BadgeIconTypes boxIcon = GetCompleatedBeautyPacksElementsCount() > 2 ? BadgeIconTypes.BoxTier3
                : (GetCompleatedBeautyPacksElementsCount() == 2 ? BadgeIconTypes.BoxTier2 : BadgeIconTypes.BoxTier1);
            BadgeImageData badgeDataFromState = new BadgeImageData()
            {
                badgeBackground = _data.GetBadgeBackground(BadgeBackgroundTypes.Default),
                badgeIcon = _data.GetBadgeIcon(boxIcon),
                badgeIconScale = _data.GetBadgeIconScale(boxIcon),
                badgeIconRotate = _data.GetBadgeIconRotate(boxIcon),
                badgeSubIcon = _data.GetBadgeSubIcon(SubIconTypes.Checkmark),
                text = null,
                onClickAction = _OnClick,
                isRoomColliderEnabled = true,
                isMainColliderEnabled = true,
                isGlowActive = false,
                hasPremiumTimer = false
            };
            return badgeDataFromState;
        }

        /// <summary>
        /// False in visiting mode or with no client. Otherwise the client's character info decides.
        /// </summary>
        private bool isPremiumClientAutoDiscardWillBeSoon()
        {
            if (isInVisitingMode) return false;
            if(_patient != null)
               return _patient.GetHospitalCharacterInfo().CanShowAutoDiscardSoonBadge();
            return false;
        }

        /// <summary>
        /// A wait timer of 0 or below counts as not waiting. Only a positive remaining time shows
        /// the waiting badge.
        /// </summary>
        private bool isWaitingForNewPatient()
        {
            if (isInVisitingMode) return false;
            int bedID = HospitalAreasMapController.Map.hospitalBedSystem.GetBedIdFromRoom(_bedController.bed.room);
            int newPatientTimeLeft = HospitalAreasMapController.Map.hospitalBedSystem.GetWaitTimerForBed(bedID);

            if (newPatientTimeLeft > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Returns the room of the first InQueue element in list order. Returns Default when there
        /// is none or in visiting mode.
        /// </summary>
        private Hospital.DiagRoomType IsTreatmentInProgress()
        {
            if (isInVisitingMode) return DiagRoomType.Default;
            List<BeautyPackElement> beautyPackElements = _patientBeautyPack.GetAllBeautyPackElements();
            foreach (BeautyPackElement beautyPackElement in beautyPackElements)
            {
                if (beautyPackElement.diagnoseStage == DiagnoseStage.InQueue)
                {
                    return beautyPackElement.DiagRoom;
                }
            }
            return DiagRoomType.Default;
        }

        private Hospital.DiagRoomType GetTreatmentReadyToStart()
        {
            // Delegates entirely to HospitalDataHolder for the current client.
            return HospitalDataHolder.GetTreatmentReadyToStartAndIsFree(_patient);
        }

        /// <summary>
        /// Returns the pack's ElementsCounter, the same value passed as pack size for star
        /// progress, not a count of healed elements. Returns 0 in visiting mode.
        /// </summary>
        private int GetCompleatedBeautyPacksElementsCount()
        {
            if (isInVisitingMode) return 0;
            return _patientBeautyPack.ElementsCounter;
        }

        private bool IsAnyTreatmentCompleted()
        {
            if (isInVisitingMode) return false;
            List<BeautyPackElement> beautyPackElements = _patientBeautyPack.GetAllBeautyPackElements();
            foreach (BeautyPackElement beautyPackElement in beautyPackElements)
            {
                if (beautyPackElement.diagnoseStage == DiagnoseStage.Healed)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// An empty element list counts as fulfilled, because the loop finds no unhealed element
        /// and falls through to true.
        /// </summary>
        private bool IsBeautyPackFullfilled()
        {
            if (isInVisitingMode) return false;
            List<BeautyPackElement> beautyPackElements = _patientBeautyPack.GetAllBeautyPackElements();
            foreach (BeautyPackElement beautyPackElement in beautyPackElements)
            {
                if (beautyPackElement.diagnoseStage != DiagnoseStage.Healed)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Counts collectables of any type, not only coins.
        /// </summary>
        private bool isCollectableSpawned()
        {
            if (room != null && room.collectables != null && room.collectables.Count > 0)
            {
                return true;
            }

            return false;
        }

        private bool isCoinOrExpCollectableSpawned()
        {
            if (room != null && room.collectables != null && room.collectables.Count > 0)
            {
                for (int i = 0; i < room.collectables.Count; i++)
                {
                    if (room.collectables[i].data.collectableType == CollectableData.CollectableType.Coin
                        || room.collectables[i].data.collectableType == CollectableData.CollectableType.Exp)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Counts healed elements. For example, stages Healed, InQueue and Healed give 2.
        /// </summary>
        private int GetTreatmentCompleted()
        {
            if (isInVisitingMode) return 0;
            int treatmentCompleted = 0;
            List<BeautyPackElement> beautyPackElements = _patientBeautyPack.GetAllBeautyPackElements();
            foreach (BeautyPackElement beautyPackElement in beautyPackElements)
            {
                if (beautyPackElement.diagnoseStage == DiagnoseStage.Healed)
                {
                    treatmentCompleted++;
                }
            }
            return treatmentCompleted;
        }

        private bool HasPatientArrivedToRelaxRoom()
        {
            if (isInVisitingMode) return false;
            // Looks up the bed by the client's assignment, not by this badge's room.
            int bedID = HospitalAreasMapController.Map.hospitalBedSystem.GetBedIdForPatient(_patient.GetHospitalCharacterInfo());
            if (HospitalAreasMapController.Map.hospitalBedSystem.GetBedStatusForID(bedID) != (int)HospitalBed.BedStatus.WaitForPatient)
            {
                return true;
            }
            return false;
        }

        private void ShowClientCard()
        {
            var patientCharacterInfo = _patient.GetHospitalCharacterInfo();
            var bedId = HospitalAreasMapController.Map.hospitalBedSystem.GetBedIdForPatient(patientCharacterInfo);
            // The panel reference is fetched when the badge is built. The click initialises it
            // with DiagRoomType.Default.
            var clientCard = UIManager.onGetPanelReference(UiPanel.ClientCardNew).GetComponent<ClientCardV3Initializer>();

            _OnClick =
                () =>
                {
                    clientCard.InitializeUI(patientCharacterInfo, bedId, DiagRoomType.Default);
                    UIManager.onShowPanel(UiPanel.ClientCardNew);
                };
        }

        private void CollectTreatmentRoomReward()
        {
            _OnClick =
                () =>
                {
                    // The element is looked up when clicked. If no unclaimed healed element
                    // remains by then, the lookup returns null and the collect call returns
                    // without doing anything.
                    CollectBeautyPackElementRewards(GetBeautyPackElementWithNoClaimedReward());
                };
        }

        private void CollectGiftOnFinishedPatient()
        {
            var patientCharacterInfo = _patient.GetHospitalCharacterInfo();
            BoxOpeningScreenInitializer boxOpening = UIManager.onGetPanelReference(UiPanel.OpenBoxPopupNew).GetComponent<BoxOpeningScreenInitializer>();

            // The click always declines the client first. It opens the gift box only for packs
            // with more than one element, so clicking a single-element pack just declines the
            // client.
            _OnClick =
                () =>
                {
                    ReferenceHolder.Get().clientController.DeclineClient(patientCharacterInfo);
                    if (_patientBeautyPack.GetAllBeautyPackElements().Count > 1)
                    {
                        boxOpening.Open(patientCharacterInfo.BeautyPack.GetGiftReward(patientCharacterInfo, room.Tag), null);
                        UIManager.onShowPanel(UiPanel.OpenBoxPopupNew);
                    }
                };
        }

        private void OpenTreatmentRoomPanel()
        {
            _OnClick =
                () =>
                {
                    ServiceHoverInitializer serviceHover = UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<ServiceHoverInitializer>();
                    DiagnosticRoom diagnosticRoom = HospitalDataHolder.Instance.ReturnDiagRoom(_currentDiagRoom);
                    serviceHover.Initialize(null, diagnosticRoom);
                    UIManager.onShowPanel(UiPanel.ServicePopup);
                    BadgeNotificationCenter.onBadgeRefreshDemand();
                };
        }

        private void WaitForClientPopup()
        {
            _OnClick =
                () =>
                {
                    WaitingForClientPopupInitializer waitingForClientPopupInitializer =
                        UIManager.onGetPanelReference(UiPanel.WaitingForClientPopup).GetComponent<WaitingForClientPopupInitializer>();
                    // The remaining time is read when clicked, so the popup shows the current wait
                    // rather than the value seen when the badge was built.
                    int bedId = HospitalAreasMapController.Map.hospitalBedSystem.GetBedIdFromRoom(_bedController.bed.room);
                    int newPaintientTimeLeft = HospitalAreasMapController.Map.hospitalBedSystem.GetWaitTimerForBed(bedId);
                    waitingForClientPopupInitializer.InitializeUI(_bedController.bed.room, bedId, newPaintientTimeLeft);
                    UIManager.onShowPanel(UiPanel.WaitingForClientPopup);
                };
        }

        /// <summary>
        /// Returns the first healed element whose reward is uncollected, in list order, or null
        /// when there is none.
        /// </summary>
        private BeautyPackElement GetBeautyPackElementWithNoClaimedReward()
        {
            var beautyPackElements = _patientBeautyPack.GetAllBeautyPackElements();

            foreach (var beautyPackElement in beautyPackElements)
            {
                if (beautyPackElement.diagnoseStage == DiagnoseStage.Healed && beautyPackElement.IsRewardCollected == false)
                    return beautyPackElement;
            }

            return null;
        }

        private void CollectBeautyPackElementRewards(BeautyPackElement beautyPackElement)
        {
            if (beautyPackElement == null)
            {
                return;
            }

            // The collected flag guards against paying the same element twice.
            if (beautyPackElement.IsRewardCollected == false)
            {
                var economySource = EconomySource.Treatment;
                // The source defaults to Treatment. A pack with 2 elements tags rewards as
                // MediumBox, 3 as BigBox, and any other count keeps Treatment.
                switch (_patientBeautyPack.ElementsCounter)
                {
                    case 2:
                        economySource = EconomySource.MediumBox;
                        break;
                    case 3:
                        economySource = EconomySource.BigBox;
                        break;
                }

                // Both rewards are cast to int. If a value has a fractional part, the cast drops
                // it, so 12.7 would grant 12.
                var coinsToAdd = (int)beautyPackElement.CoinReward;
                GameState.Get().AddResource(ResourceType.Coin, coinsToAdd, economySource);
                var expToAdd = (int)beautyPackElement.ExpReward;
                GameState.Get().AddResource(ResourceType.Exp, expToAdd, economySource);
                // Marked only after both grants. GetBeautyPackElementWithNoClaimedReward then
                // skips this element, and the next healed one, if any, becomes the reward badge.
                beautyPackElement.SetRewardAsCollected();

                var diagRoomInfo = HospitalAreasMapController.Map.drawerDatabase.GetDiagRoomWithType(beautyPackElement.DiagRoom);
                if (diagRoomInfo != null)
                {
                    // The story events fire only when the drawer database knows this room type.
                    // Both carry the coin amount, one under a shared tag and one under the room's
                    // own tag.
                    StoryNotificationCenter.Instance.currencyActionEvent.Invoke(new ActionEventTagArgs(Hospital.Story.Actions.StoryAction.StoryActionType.EARN, Hospital.Story.Actions.StoryAction.StoryActionSubject.CURRENCY, coinsToAdd, "ANY_TREATMENT_ROOM"));
                    StoryNotificationCenter.Instance.currencyActionEvent.Invoke(new ActionEventTagArgs(Hospital.Story.Actions.StoryAction.StoryActionType.EARN, Hospital.Story.Actions.StoryAction.StoryActionSubject.CURRENCY, coinsToAdd, diagRoomInfo.Tag));
                }

                // The panel is shown first, then its controller is filled with this element's coin
                // and experience slots.
                UIManager.onShowPanel(UiPanel.LootboxSummaryScreen);
                var lootboxSummaryScreen = UIManager.onGetPanelReference(UiPanel.LootboxSummaryScreen).GetComponent<LootboxSummaryScreenController>();
                lootboxSummaryScreen.Initialize(GetLootboxSummaryData(beautyPackElement));
            }
        }

        private LootboxSummaryScreenData GetLootboxSummaryData(BeautyPackElement beautyPackElement)
        {
            // The collect button's action comes from GetCollectButtonData, and the two reward
            // slots come from GetSummaryRewardsData.
            return new LootboxSummaryScreenData
            {
                viewStrategy = new LootboxSummaryScreenViewStrategy(),
                rewardsTitle = PREMIUM_REWARD,
                isRewardSubtitleActive = false,
                collectButtonData = new ButtonUI2Data
                {
                    onClick = GetCollectButtonData()
                },
                rewardsData = GetSummaryRewardsData(beautyPackElement)
            };
        }

        private LootboxRewardSlotData[] GetSummaryRewardsData(BeautyPackElement beautyPackElement)
        {
            // Fixed at two slots: coins with id 0 and experience with id 1. Only the coin slot has
            // a pointer-down tooltip.
            LootboxRewardSlotData[] rewardsData = new LootboxRewardSlotData[2];

            rewardsData[0] = new LootboxRewardSlotData();
            rewardsData[0].id = 0;
            rewardsData[0].amount = (int)beautyPackElement.CoinReward;
            rewardsData[0].giftRewardType = GiftRewardType.Coin;
            rewardsData[0].viewStrategy = new CoinLootboxRewardSlotViewStrategy();
            rewardsData[0].onPointerDown =
            () =>
            {
                // The tooltip is scaled by the main canvas's local scale.
                var toolTipData = new ToolTipData(UIManager.onGetPanelReference(UiPanel.MainCanvas).GetComponent<UnityEngine.Transform>().localScale)
                {
                    toolTipType = ToolTipType.PlainTextDescription,
                    ToolTipTitleKey = ResourcesHolder.Get().LocHolder.Coin,
                    LongTextDescriptionKey = ResourcesHolder.Get().LocHolder.CoinDescription
                };
                ToolTipController.Instance.ShowToolTip(toolTipData);
            };

            rewardsData[1] = new LootboxRewardSlotData();
            rewardsData[1].id = 1;
            rewardsData[1].amount = (int)beautyPackElement.ExpReward;
            rewardsData[1].giftRewardType = GiftRewardType.Exp;
            rewardsData[1].viewStrategy = new ExpLootboxRewardSlotViewStrategy();


            return rewardsData;
        }

        private UnityEngine.Events.UnityAction GetCollectButtonData()
        {
            // Closes the summary, then in the callback reads _patient as it is at that moment. It
            // either marks the card seen after the reward is collected or reopens the client card.
            return () =>
            {
                UIManager.onGetPanelReference(UiPanel.LootboxSummaryScreen)
                .GetComponent<LootboxSummaryScreenController>()
                .CollectAndClose(false,
                () =>
                {
                    var patientCharacterInfo = _patient.GetHospitalCharacterInfo();
                    if (ReferenceHolder.Get().clientController.HasCollectedLastReward(patientCharacterInfo))
                    {
                        if (room != null)
                        {
                            var patientAi = _patient.GetAI().GetComponent<IHospitalPatient>();
                        }

                        // Setting this flag makes the star-progress condition false, so
                        // TreatmentShowStars stops appearing.
                        patientCharacterInfo.WasPatientCardSeenAfterBeautyPackChange = true;

                        BadgeNotificationCenter.onBadgeRefreshDemand();
                    }
                    else
                    {
                        if(patientCharacterInfo != null)
                        {
                            // The card reopens only while auto-discard time remains or for the
                            // tutorial relax client. Otherwise nothing is shown.
                            if (patientCharacterInfo.AutoDiscardTimeLeft > 0 || patientCharacterInfo.IsTutorialRelaxClient() == true)
                            {
                                int bedId = HospitalAreasMapController.Map.hospitalBedSystem.GetBedIdForPatient(patientCharacterInfo);
                                ClientCardV3Initializer clientCardInitializer = UIManager.onGetPanelReference(UiPanel.ClientCardNew).GetComponent<ClientCardV3Initializer>();
                                clientCardInitializer.InitializeUI(patientCharacterInfo, bedId, DiagRoomType.Default);
                                UIManager.onShowPanel(UiPanel.ClientCardNew);
                            }
                        }
                    }
                });
            };
        }
    }
}
