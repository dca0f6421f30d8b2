/*
 * Chooses which badge appears over a treatment room and what tapping that badge does.
 * GetCurrentBadgeToShow checks its conditions in a fixed priority order on every call. SetState
 * then turns the chosen BadgeType into a BadgeImageData, while the matching builder method
 * replaces the shared _OnClick action. Initialize must succeed first, because it caches the
 * DiagnosticRoom, the room's story character and small-talk tags, and the StoryController that
 * later calls depend on. No badge is shown while the service popup is open, and building the
 * watch-advert badge clears a one-shot flag that IsAdwatchBadgeWillShow reports.
 */
using Hospital;
using Hospital.SmallTalks;
using Hospital.Story;
using Hospital.Story.States;
using MyBeautyFactory;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

namespace BadgeSystem
{
    public class TreatmentRoomBadge : BaseObjectBadge, IBadges
    {
        /// <summary>
        /// Both tags come from the room's DiagnosticRoomInfo in Initialize, and a default value in
        /// either one makes Initialize fail.
        /// </summary>
        private StoryCharacter.StoryCharacterTag _storyCharacterTag;
        private SmallTalkTag _smallTalkTag;

        private StoryController _storyController;
        private DiagnosticRoom _diagnosticRoom;

        /// <summary>
        /// Holds the chapter lists from the StoryController whose first chapter belongs to this
        /// room's story character. The same list instance is cleared and refilled on every refresh
        /// and is never replaced.
        /// </summary>
        private List<LinkedList<StoryChapter>> _thisCharacterChapters = new List<LinkedList<StoryChapter>>();

        /// <summary>
        /// One-shot flag that starts true and is set to false the first time the watch-advert badge
        /// is built.
        /// </summary>
        private bool _isAdwatchBadgeWillShow = true;

        /// <summary>
        /// When AlgorithmHolder asks for the advert badge to repeat, this reports true and ignores
        /// the stored flag. Otherwise it reports the flag, so it stays true only until
        /// SetWatchAdvertiseBadge has run once.
        /// </summary>
        public bool IsAdwatchBadgeWillShow {
            get {
                if (AlgorithmHolder.IsShowAdWatchTreatmentRoomBatchRepeatingly()) {
                    return true;
                }
                else {
                    return _isAdwatchBadgeWillShow;
                }
            }
            private set {
                _isAdwatchBadgeWillShow = value;
            }
        }

        /// <summary>
        /// True while the service popup is on the UI panel stack. Badges are hidden then, because
        /// tapping a service badge opens that same popup.
        /// </summary>
        private bool IsServiceInitializerOpened {
            get {
                return UIManager.isPanelOnStack(UiPanel.ServicePopup);
            }
        }

        #region Implementation of Abstract Methods

        /// <summary>
        /// Returns false when the room cannot carry this badge. Only a failure of the base
        /// initialization sets the Empty badge; the later early returns leave the badge state as it
        /// was. The cast to DiagnosticRoom needs the rotatable object to be one, or it throws.
        /// </summary>
        public override bool Initialize(RotatableObject rotatableObject)
        {
            bool isInitializeSuccess = base.Initialize(rotatableObject);
            if (isInitializeSuccess == false) {
                SetState(BadgeType.Empty);
                return false;
            }
            _diagnosticRoom = (DiagnosticRoom)_rotatableObject;

            // The room info is cast to DiagnosticRoomInfo, which carries the story character and
            // small-talk tags read next.
            DiagnosticRoomInfo info = (DiagnosticRoomInfo)_diagnosticRoom.GetRoomInfo();

            _storyCharacterTag = info.StoryCharacter;
            _smallTalkTag = info.SmallTalkTag;

            // A tag equal to its default value means the room has no story character or no small
            // talk set, so Initialize reports failure.
            if (_storyCharacterTag == default(StoryCharacter.StoryCharacterTag)) {
                return false;
            }
            if (_smallTalkTag == default(SmallTalkTag)) {
                return false;
            }
            // The controller must be cached before GetThisCharacterStories, which reads its sorted
            // chapters.
            _storyController = ReferenceHolder.Get().storyController;
            if (_storyController == null) {
                return false;
            }

            GetThisCharacterStories();                                          //fill this TreatmentRoom associated character story list.
            if (_thisCharacterChapters == null) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the first match in priority order: wave reward, then last small talk, then a
        /// ready client, then a watch-advert offer. The last two count only when the room has no
        /// collectables and the tutorial condition is met. Anything else, or an open service popup,
        /// yields Empty. For example, a room with a claimable wave reward and a waiting client
        /// shows WaveFinished. The chapter list is rebuilt on each call.
        /// </summary>
        public override BadgeImageData GetCurrentBadgeToShow()
        {
            if (IsServiceInitializerOpened == false) {                //Dont show any badge if the ui is active
                GetThisCharacterStories();
                //We dont want to show anything until these conditions are met.
                if (!IsCollectableSpawned() && TutorialConditions_MBF.IsFulfilled(new ShowTreatmentBadgestutorialCondition())) {
                    if (_thisCharacterChapters == null) {
                        return SetState(BadgeType.Empty);
                    }
                }

                // Wave reward and last small talk are checked outside the collectable and tutorial
                // gate below, so they can appear while collectables remain in the room.
                if (IsWaveRewardAvailable()) {
                    return SetState(BadgeType.WaveFinished);
                }

                if (IsLastSmallTalkReadyToStart()) {
                    return SetState(BadgeType.LastSmallTalk);
                }

                //We dont want to show anything i any collectables left in the room.
                if (!IsCollectableSpawned() && TutorialConditions_MBF.IsFulfilled(new ShowTreatmentBadgestutorialCondition())) {
                    BadgeType badgeType = BadgeType.Empty;
                    // badgeType is filled through the out parameter and is used only when the call
                    // returns true, as either the normal or the premium ready badge.
                    if (IsClientReadyToStart(out badgeType)) {
                        return SetState(badgeType);
                    }

                    // Reached only when no client is ready, so a ready client always outranks the
                    // advert badge.
                    if (IsCanWatchAdvertiseForNewWave()) {
                        return SetState(BadgeType.WatchAdvertise);
                    }
                }
            }
            return SetState(BadgeType.Empty);
        }

        /// <summary>
        /// Every builder also overwrites _OnClick, so this call changes what a tap does as well as
        /// the returned data. The result is a fresh object whose badgeType is always the requested
        /// type. Empty, and any type without its own case such as NewWave or ChapterCompleted,
        /// falls to SetEmptyBadge.
        /// </summary>
        protected override BadgeImageData SetState(BadgeType type)
        {
            BadgeImageData badgeData = new BadgeImageData();

            switch (type) {
                case BadgeType.SmallTalk:
                    badgeData = SetSmallTalkBadge();
                    break;
                case BadgeType.LastSmallTalk:
                    badgeData = SetLastSmallTalkBadge();
                    break;
                case BadgeType.ClientsReadyToTreat:
                    badgeData = SetClientsReadyToStartBadge();
                    break;
                case BadgeType.ClientsPremiumReadyToTreat:
                    badgeData = SetClientsPremiumReadyToStartBadge();
                    break;
                case BadgeType.WaveFinished:
                    badgeData = SetWaveFinishedBadge();
                    break;
                case BadgeType.WatchAdvertise:
                    badgeData = SetWatchAdvertiseBadge();
                    break;
                default:
                    badgeData = SetEmptyBadge();
                    break;
            }
            // Fields a builder does not set, such as icon scale and rotation for the small-talk
            // badges, keep their default values here.
            BadgeImageData bid = new BadgeImageData() {
                badgeType = type,
                badgeBackground = badgeData.badgeBackground,
                badgeIcon = badgeData.badgeIcon,
                badgeIconScale = badgeData.badgeIconScale,
                badgeIconRotate = badgeData.badgeIconRotate,
                badgeSubIcon = badgeData.badgeSubIcon,
                text = badgeData.text,
                onClickAction = badgeData.onClickAction,
                isRoomColliderEnabled = badgeData.isRoomColliderEnabled,
                isMainColliderEnabled = badgeData.isMainColliderEnabled,
                isGlowActive = badgeData.isGlowActive,
                hasPremiumTimer = badgeData.hasPremiumTimer
            };
            return bid;
        }
        #endregion

        #region Set Badge Type
        private bool IsChapterCompleted()
        {
            if (isInVisitingMode) {
                return false;
            }
            if (GetChapterReadyToFinish() == null) {
                return false;
            }
            if (_diagnosticRoom.currentPatient != null) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A non-null, non-empty collectables list counts as spawned; a null or empty list returns
        /// false.
        /// </summary>
        private bool IsCollectableSpawned()
        {
            //Dont show any badge if there is a collectable on room
            if (_diagnosticRoom.collectables != null && _diagnosticRoom.collectables.Count > 0) {
                return true;
            }
            return false;
        }

        private bool IsSmallTalkReadyToStart()
        {
            if (isInVisitingMode) {
                return false;
            }
            return _diagnosticRoom.IsSmallTalkReadyToStart();
        }

        /// <summary>
        /// In visiting mode this always returns false. Otherwise the client wave controller
        /// decides, keyed by this room's type.
        /// </summary>
        private bool IsWaveRewardAvailable()
        {
            if (isInVisitingMode) {
                return false;
            }
            return ReferenceHolder.Get().clientWaveController.IsWaveRewardAvailable(_diagnosticRoom.RoomType);
        }
        /// <summary>
        /// Uses the same visiting-mode guard, and the room itself decides whether its final small
        /// talk can begin.
        /// </summary>
        private bool IsLastSmallTalkReadyToStart()
        {
            if (isInVisitingMode) {
                return false;
            }
            return _diagnosticRoom.IsLastSmallTalkReadyToStart();
        }
        /// <summary>
        /// Returns false with Empty when the room's disease queue is already at or above QueueSize,
        /// for example 3 queued with a QueueSize of 3. Otherwise it scans clients whose next ready
        /// treatment is this room type. The first wave-three client returns
        /// ClientsPremiumReadyToTreat at once, so a premium client wins even when ordinary clients
        /// come before it. If only ordinary matches exist, the result is ClientsReadyToTreat.
        /// </summary>
        private bool IsClientReadyToStart(out BadgeType badgeType)
        {
            if (HospitalDataHolder.Instance.ReturnDiseaseQueue(_diagnosticRoom.RoomType).Count >= _diagnosticRoom.QueueSize) {
                badgeType = BadgeType.Empty;
                return false;
            }

            List<IDiagnosePatient> availableClients = ReferenceHolder.Get().clientController.GetAvailableClients(_diagnosticRoom.RoomType, false);
            bool hasAnyClient = false;

            foreach (IDiagnosePatient availableClient in availableClients) {
                if (HospitalDataHolder.GetTreatmentReadyToStart(availableClient) == _diagnosticRoom.RoomType) {
                    HospitalCharacterInfo hospitalCharInfo = availableClient.GetHospitalCharacterInfo();
                    // A client with null character info is counted as an ordinary ready client,
                    // not skipped.
                    if (hospitalCharInfo != null && hospitalCharInfo.GetClientWaveType() == ClientWaveType.WaveThree) {
                        badgeType = BadgeType.ClientsPremiumReadyToTreat;
                        return true;
                    }
                    hasAnyClient = true;
                }
            }
            if (hasAnyClient) {
                badgeType = BadgeType.ClientsReadyToTreat;
                return true;
            }
            badgeType = BadgeType.Empty;
            return false;
        }

        private bool IsNewWave()
        {
            if (isInVisitingMode) {
                return false;
            }
            if (_diagnosticRoom != null) {
                return GameState.Get().IsRoomHasNewWave(_diagnosticRoom.RoomType);
            }
            return false;
        }

        /// <summary>
        /// Delegates to the next-wave advert controller for this room type; visiting mode is not
        /// checked here.
        /// </summary>
        private bool IsCanWatchAdvertiseForNewWave()
        {
            NextWaveAdController nextWaveAdController = ReferenceHolder.Get().nextWaveAdController;
            if (nextWaveAdController.IsAdEnabledForService(_diagnosticRoom.RoomType)) {
                return true;
            }
            return false;
        }
        #endregion

        #region Actions & Badge
        private BadgeImageData SetChapterCompleteBadge()
        {
            ShowStoryUIAction(GetChapterReadyToFinish());
            BadgeImageData badgeData = new BadgeImageData() {
                badgeType = BadgeType.ChapterCompleted,
                badgeBackground = _data.GetBadgeBackground(BadgeBackgroundTypes.Default),
                badgeIcon = _data.GetBadgeIcon(BadgeIconTypes.StoryIcon),
                badgeIconScale = _data.GetBadgeIconScale(BadgeIconTypes.StoryIcon),
                badgeIconRotate = _data.GetBadgeIconRotate(BadgeIconTypes.StoryIcon),
                badgeSubIcon = _data.GetBadgeSubIcon(SubIconTypes.Checkmark),
                text = null,
                onClickAction = _OnClick,
                isRoomColliderEnabled = true,
                isMainColliderEnabled = true,
                isGlowActive = false,
                hasPremiumTimer = false
            };
            return badgeData;
        }

        /// <summary>
        /// Small-talk badges show only the small-talk background, with no icon, sub-icon or text,
        /// the room collider off and the main collider on.
        /// </summary>
        private BadgeImageData SetSmallTalkBadge()
        {
            ShowSmallTalkUI();
            BadgeImageData badgeData = new BadgeImageData() {
                badgeType = BadgeType.SmallTalk,
                badgeBackground = _data.GetBadgeBackground(BadgeBackgroundTypes.SmallTalk),
                badgeIcon = null,
                badgeSubIcon = null,
                text = null,
                onClickAction = _OnClick,
                isRoomColliderEnabled = false,
                isMainColliderEnabled = true,
                isGlowActive = false,
                hasPremiumTimer = false
            };
            return badgeData;
        }

        private BadgeImageData SetLastSmallTalkBadge()
        {
            ShowSmallTalkUI();
            BadgeImageData badgeData = new BadgeImageData() {
                badgeType = BadgeType.LastSmallTalk,
                badgeBackground = _data.GetBadgeBackground(BadgeBackgroundTypes.SmallTalk),
                badgeIcon = null,
                badgeSubIcon = null,
                text = null,
                onClickAction = _OnClick,
                isRoomColliderEnabled = false,
                isMainColliderEnabled = true,
                isGlowActive = false,
                hasPremiumTimer = false
            };
            return badgeData;
        }

        /// <summary>
        /// WaveFinished is the only badge in this class built with glow active; tapping it opens
        /// the service popup like the client badges.
        /// </summary>
        private BadgeImageData SetWaveFinishedBadge()
        {
            ShowServiceHover();
            BadgeImageData badgeData = new BadgeImageData() {
                badgeType = BadgeType.WaveFinished,
                badgeBackground = _data.GetBadgeBackground(BadgeBackgroundTypes.Default),
                badgeIcon = _data.GetBadgeIcon(BadgeIconTypes.WaveFinished),
                badgeIconScale = _data.GetBadgeIconScale(BadgeIconTypes.WaveFinished),
                badgeIconRotate = _data.GetBadgeIconRotate(BadgeIconTypes.WaveFinished),
                badgeSubIcon = null,
                text = null,
                onClickAction = _OnClick,
                isRoomColliderEnabled = false,
                isMainColliderEnabled = true,
                isGlowActive = true,
                hasPremiumTimer = false
            };
            return badgeData;
        }

        private BadgeImageData SetClientsReadyToStartBadge()
        {
            ShowServiceHover();
            BadgeImageData badgeData = new BadgeImageData() {
                badgeType = BadgeType.ClientsReadyToTreat,
                badgeBackground = _data.GetBadgeBackground(BadgeBackgroundTypes.Default),
                badgeIcon = _data.GetBadgeIcon(BadgeIconTypes.ClientReadyToStart),
                badgeIconScale = _data.GetBadgeIconScale(BadgeIconTypes.ClientReadyToStart),
                badgeIconRotate = _data.GetBadgeIconRotate(BadgeIconTypes.ClientReadyToStart),
                badgeSubIcon = null,
                text = null,
                onClickAction = _OnClick,
                isRoomColliderEnabled = false,
                isMainColliderEnabled = true,
                isGlowActive = false,
                hasPremiumTimer = false
            };
            return badgeData;
        }

        /// <summary>
        /// Identical to the ordinary ready-to-treat badge except that it uses the premium client
        /// icon, scale and rotation.
        /// </summary>
        private BadgeImageData SetClientsPremiumReadyToStartBadge()
        {
            ShowServiceHover();
            BadgeImageData badgeData = new BadgeImageData() {
                badgeType = BadgeType.ClientsPremiumReadyToTreat,
                badgeBackground = _data.GetBadgeBackground(BadgeBackgroundTypes.Default),
                badgeIcon = _data.GetBadgeIcon(BadgeIconTypes.ClientPremiumReadyToStart),
                badgeIconScale = _data.GetBadgeIconScale(BadgeIconTypes.ClientPremiumReadyToStart),
                badgeIconRotate = _data.GetBadgeIconRotate(BadgeIconTypes.ClientPremiumReadyToStart),
                badgeSubIcon = null,
                text = null,
                onClickAction = _OnClick,
                isRoomColliderEnabled = false,
                isMainColliderEnabled = true,
                isGlowActive = false,
                hasPremiumTimer = false
            };
            return badgeData;
        }

        private BadgeImageData SetNewWaveBadge()
        {
            ShowServiceHover();
            BadgeImageData badgeData = new BadgeImageData() {
                badgeType = BadgeType.NewWave,
                badgeBackground = _data.GetBadgeBackground(BadgeBackgroundTypes.Default),
                badgeIcon = _data.GetBadgeIcon(BadgeIconTypes.NewWave),
                badgeIconScale = _data.GetBadgeIconScale(BadgeIconTypes.NewWave),
                badgeIconRotate = _data.GetBadgeIconRotate(BadgeIconTypes.NewWave),
                badgeSubIcon = null,
                text = null,
                onClickAction = _OnClick,
                isRoomColliderEnabled = false,
                isMainColliderEnabled = true,
                isGlowActive = false,
                hasPremiumTimer = false
            };
            return badgeData;
        }

        /// <summary>
        /// Building this badge clears the one-shot advert flag. The flag therefore records whether
        /// the badge has been produced, not whether it was tapped.
        /// </summary>
        private BadgeImageData SetWatchAdvertiseBadge()
        {
            ShowServiceHover();

            BadgeImageData badgeData = new BadgeImageData() {
                badgeType = BadgeType.WatchAdvertise,
                badgeBackground = _data.GetBadgeBackground(BadgeBackgroundTypes.Default),
                badgeIcon = _data.GetBadgeIcon(BadgeIconTypes.WatchAdvertise),
                badgeIconScale = _data.GetBadgeIconScale(BadgeIconTypes.WatchAdvertise),
                badgeIconRotate = _data.GetBadgeIconRotate(BadgeIconTypes.WatchAdvertise),
                badgeSubIcon = null,
                text = null,
                onClickAction = _OnClick,
                isRoomColliderEnabled = false,
                isMainColliderEnabled = true,
                isGlowActive = false,
                hasPremiumTimer = false
            };
            _isAdwatchBadgeWillShow = false;
            return badgeData;
        }

        private void ShowStoryUIAction(StoryChapter chapter)
        {
            StoryChapter tempChapter = chapter;
            _OnClick = () => {
                int selectedTabID = GetStorySelectedID(tempChapter);

                if (selectedTabID == -1) {
                    selectedTabID = 0;
                }

                StoryPopupInitializer storyPopup = UIManager.onGetPanelReference(UiPanel.StoryPopup).GetComponent<StoryPopupInitializer>();

                if (tempChapter.GetCurrentChapterState() == StoryChapterState.StoryChapterStateType.Intro) {
                    tempChapter.SetDialogueMode(true);
                    tempChapter.RefreshCurrentState(true);
                    tempChapter.SetChapterToBeSeen();
                }

                UIManager.onShowPanel(UiPanel.StoryPopup);

                storyPopup.InitializeUI(selectedTabID);
            };
        }

        /// <summary>
        /// The lambda reads _diagnosticRoom and its current patient when tapped, not when the badge
        /// is built, hence the null check. It passes both to the small-talk panel.
        /// </summary>
        private void ShowSmallTalkUI()
        {
            _OnClick = () => {
                if (_diagnosticRoom != null) {

                    SmalltalkPanelInitializer smallTalkPanel = UIManager.onGetPanelReference(UiPanel.SmallTalkUI).GetComponent<SmalltalkPanelInitializer>();
                    smallTalkPanel.InitializeOnOpen(_diagnosticRoom.currentPatient, _diagnosticRoom);

                }
            };
        }

        /// <summary>
        /// A tap sets up the service popup with the room's current patient before showing it, then
        /// asks all badges to refresh. Because the popup is now on the stack, GetCurrentBadgeToShow
        /// returns Empty while it stays open.
        /// </summary>
        private void ShowServiceHover()
        {
            _OnClick = () => {
                ServiceHoverInitializer serviceHover = UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<ServiceHoverInitializer>();
                serviceHover.Initialize(_diagnosticRoom.currentPatient, _diagnosticRoom);

                UIManager.onShowPanel(UiPanel.ServicePopup);

                BadgeNotificationCenter.onBadgeRefreshDemand();
            };

        }
        #endregion

        #region StoryFunctions
        /// <summary>
        /// Clears the cached list first, so if the controller has no chapters the room ends up with
        /// none. Each sorted list is matched by its first chapter's character tag, which assumes
        /// every list holds at least one chapter.
        /// </summary>
        private void GetThisCharacterStories()
        {
            //Filling this Room associatedCharacter StoryList
            var sortedChapters = _storyController.GetSortedChapters();

            _thisCharacterChapters.Clear();
            if (sortedChapters == null || sortedChapters.Count <= 0) {
                return;
            }

            foreach (var chapter in sortedChapters) {
                if (chapter.First.Value.ChapterCharacterTag == _storyCharacterTag) {
                    _thisCharacterChapters.Add(chapter);
                }

            }
        }
        private StoryChapter GetChapterReadyToFinish()
        {
            foreach (LinkedList<StoryChapter> chapterList in _thisCharacterChapters) {
                foreach (StoryChapter chapter in chapterList) {
                    var state = chapter.GetCurrentChapterState();                                   //get chapter state
                    if (state == StoryChapterState.StoryChapterStateType.Claim) {
                        return chapter;                                             //found the chapter ready to finish
                    }
                }
            }
            return null;
        }
        private int GetStorySelectedID(StoryChapter chapter)
        {
            var sortedChapters = ReferenceHolder.Get().storyController.GetSortedChapters();

            if (sortedChapters == null || sortedChapters.Count <= 0) {
                return -1;
            }

            for (int i = 0; i < sortedChapters.Count; i++) {
                foreach (StoryChapter story in sortedChapters[i]) {
                    if (story.ID == chapter.ID) {
                        return i;
                    }
                }
            }
            return -1;
        }
        #endregion
    }
}
