/// <summary>
/// Lazily created on the first access to Instance; the same instance and its notifiers live for
/// the whole session, so a listener that subscribes before a scene loads still hears events raised
/// after it. Each game event has one Notifier: listeners add a handler to its Notification event
/// and the code where the event happens calls Invoke with the arguments.
/// </summary>
public class NotificationCenter
{
    /// <summary>
    /// Stays null until Instance is first read.
    /// </summary>
    private static NotificationCenter instance = null;

    /// <summary>
    /// One game event. Invoke calls every handler subscribed to Notification, in the order they
    /// were added, and does nothing when there is none. A handler added twice is called twice,
    /// and removing it once leaves the other subscription in place, as with any C# event.
    /// </summary>
    public class Notifier<TArgs> where TArgs : BaseNotificationEventArgs
    {
        /// <summary>
        /// The delegate is not declared variant, but a method taking BaseNotificationEventArgs can
        /// still be added to any notifier through method group conversion.
        /// </summary>
        public delegate void EventHandler(TArgs eventArgs);
        /// <summary>
        /// As a field-like event it can be raised only inside Notifier, so code elsewhere goes
        /// through Invoke.
        /// </summary>
        public event EventHandler Notification;

        public void Invoke(TArgs eventArgs)
        {
            // The handler list is taken once, so a handler that unsubscribes while the event is
            // being raised does not stop the others from hearing it.
            EventHandler handlers = Notification;
            if (handlers != null)
            {
                // Handlers run synchronously on the caller's thread. If one throws, the handlers
                // after it are not called, and the exception reaches the caller of Invoke.
                handlers(eventArgs);
            }
        }

        /// <summary>
        /// True when no handler is subscribed to Notification.
        /// </summary>
        public bool IsNull()
        {
            // Reads the event's delegate field directly, so it reflects subscriptions at the
            // moment of the call.
            return Notification == null;
        }
    }

    // Hovers and draggable tools.
    public readonly Notifier<HoverNotificationEventArgs> HoverOpened = new Notifier<HoverNotificationEventArgs>();
    /// <summary>
    /// The notifier fields are readonly, so no code can swap in a new Notifier and silently drop
    /// the handlers attached to the old one.
    /// </summary>
    public readonly Notifier<HoverNotificationEventArgs> HoverClosed = new Notifier<HoverNotificationEventArgs>();
    public readonly Notifier<ProbeTableHoverEventArgs> ProbeTableHoverOpened = new Notifier<ProbeTableHoverEventArgs>();
    public readonly Notifier<ProbeTableHoverEventArgs> ProbeTableHoverClosed = new Notifier<ProbeTableHoverEventArgs>();
    /// <summary>
    /// These two carry ProbeTableHoverEventArgs, while the plain miniature notifiers below carry
    /// only the base arguments.
    /// </summary>
    public readonly Notifier<ProbeTableHoverEventArgs> ProbeTableDraggableMiniatureShowed = new Notifier<ProbeTableHoverEventArgs>();
    public readonly Notifier<ProbeTableHoverEventArgs> ProbeTableDraggableMiniatureClosed = new Notifier<ProbeTableHoverEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> DraggableMiniatureShowed = new Notifier<BaseNotificationEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> DraggableMiniatureClosed = new Notifier<BaseNotificationEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> DraggableFloraShowed = new Notifier<BaseNotificationEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> DraggableFloraClosed = new Notifier<BaseNotificationEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> DraggableEnhancementShowed = new Notifier<BaseNotificationEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> DraggableEnhancementClosed = new Notifier<BaseNotificationEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> RemoveObstacleDraggableToolShowed = new Notifier<BaseNotificationEventArgs>();
    /// <summary>
    /// Showing carries only base arguments, while closing carries RemoveObstacleHoverEventArgs;
    /// UnlockDraggableToolClosed and ServicePortraitClosed reuse the same type.
    /// </summary>
    public readonly Notifier<RemoveObstacleHoverEventArgs> RemoveObstacleDraggableToolClosed = new Notifier<RemoveObstacleHoverEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> UnlockDraggableToolShowed = new Notifier<BaseNotificationEventArgs>();
    public readonly Notifier<RemoveObstacleHoverEventArgs> UnlockDraggableToolClosed = new Notifier<RemoveObstacleHoverEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> ServicePortraitShowed = new Notifier<BaseNotificationEventArgs>();
    public readonly Notifier<RemoveObstacleHoverEventArgs> ServicePortraitClosed = new Notifier<RemoveObstacleHoverEventArgs>();
    public readonly Notifier<ServiceHoverClosedEventArgs> ServiceHoverClosed = new Notifier<ServiceHoverClosedEventArgs>();

    // Building, moving and clicking objects on the map.
    public readonly Notifier<RotationNotificationEventArgs> BuildingToMapAdded = new Notifier<RotationNotificationEventArgs>();
    /// <summary>
    /// These notifiers share RotationNotificationEventArgs, so a single handler method can serve
    /// all of them.
    /// </summary>
    public readonly Notifier<RotationNotificationEventArgs> ConfirmBuilding = new Notifier<RotationNotificationEventArgs>();
    public readonly Notifier<RotationNotificationEventArgs> NewlyUnlockedCardOpened = new Notifier<RotationNotificationEventArgs>();
    public readonly Notifier<RotationNotificationEventArgs> OnObjectCleaned = new Notifier<RotationNotificationEventArgs>();
    public readonly Notifier<RotationNotificationEventArgs> OnObstacleRemoved = new Notifier<RotationNotificationEventArgs>();
    /// <summary>
    /// StartBuilding carries the same FinishedBuildingEventArgs as FinishedBuilding and
    /// ReadyToUnwrap.
    /// </summary>
    public readonly Notifier<FinishedBuildingEventArgs> StartBuilding = new Notifier<FinishedBuildingEventArgs>();
    public readonly Notifier<FinishedBuildingEventArgs> FinishedBuilding = new Notifier<FinishedBuildingEventArgs>();
    public readonly Notifier<FinishedBuildingEventArgs> ReadyToUnwrap = new Notifier<FinishedBuildingEventArgs>();
    /// <summary>
    /// StartUnwraping and the click notifiers below it all carry DummyRemovedEventArgs.
    /// </summary>
    public readonly Notifier<DummyRemovedEventArgs> StartUnwraping = new Notifier<DummyRemovedEventArgs>();
    public readonly Notifier<DummyRemovedEventArgs> DummyRemoved = new Notifier<DummyRemovedEventArgs>();
    public readonly Notifier<DummyRemovedEventArgs> DecoBuilded = new Notifier<DummyRemovedEventArgs>();
    public readonly Notifier<DummyRemovedEventArgs> OnClickWorking = new Notifier<DummyRemovedEventArgs>();
    public readonly Notifier<DummyRemovedEventArgs> OnClickLocked = new Notifier<DummyRemovedEventArgs>();
    public readonly Notifier<DummyRemovedEventArgs> OnClickRotatableObject = new Notifier<DummyRemovedEventArgs>();
    public readonly Notifier<SetCurrentlyPointedMachineEventArgs> RotatableObjectEnterEditMode = new Notifier<SetCurrentlyPointedMachineEventArgs>();
    public readonly Notifier<SetCurrentlyPointedMachineEventArgs> RotatableObjectStopDragging = new Notifier<SetCurrentlyPointedMachineEventArgs>();
    public readonly Notifier<ObjectEventArgs> ObjectSelected = new Notifier<ObjectEventArgs>();
    public readonly Notifier<LockedFeatureEventArgs> OnClickStaticInteractable = new Notifier<LockedFeatureEventArgs>();
    public readonly Notifier<LockedFeatureEventArgs> LockedFeatureStatusChanged = new Notifier<LockedFeatureEventArgs>();
    public readonly Notifier<StaticObjectUpgradedEventArgs> StaticObjectUpgraded = new Notifier<StaticObjectUpgradedEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> OrchardPatchUnitUnlocked = new Notifier<BaseNotificationEventArgs>();
    public readonly Notifier<BoatDockEventArgs> BoatDockCompleted = new Notifier<BoatDockEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> OnCabDriveIn = new Notifier<BaseNotificationEventArgs>();

    // Production, collecting and resources.
    public readonly Notifier<ProductionStartedEventArgs> ProductionStarted = new Notifier<ProductionStartedEventArgs>();
    /// <summary>
    /// ProductionEnded and MedicineProductionStarted carry BluePotionsCollectedEventArgs, so their
    /// handlers take that type.
    /// </summary>
    public readonly Notifier<BluePotionsCollectedEventArgs> ProductionEnded = new Notifier<BluePotionsCollectedEventArgs>();
    public readonly Notifier<BluePotionsCollectedEventArgs> MedicineProductionStarted = new Notifier<BluePotionsCollectedEventArgs>();
    public readonly Notifier<BluePotionsCollectedEventArgs> BluePotionsCollected = new Notifier<BluePotionsCollectedEventArgs>();
    public readonly Notifier<SyrupCollectedEventArgs> BlueSyrupCollected = new Notifier<SyrupCollectedEventArgs>();
    public readonly Notifier<MedicineExistInStorageEventArgs> MedicineExistInStorage = new Notifier<MedicineExistInStorageEventArgs>();
    public readonly Notifier<CollectableSpawnedEventArgs> CollectableSpawned = new Notifier<CollectableSpawnedEventArgs>();
    public readonly Notifier<CollectableCollectedEventArgs> CollectableCollected = new Notifier<CollectableCollectedEventArgs>();
    public readonly Notifier<ResourceAmountChangedEventArgs> ResourceAmountChanged = new Notifier<ResourceAmountChangedEventArgs>();
    public readonly Notifier<BoughtWithDiamondsEventArgs> BoughtWithDiamonds = new Notifier<BoughtWithDiamondsEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> TutorialVouchersCollected = new Notifier<BaseNotificationEventArgs>();

    // Levels and experience.
    public readonly Notifier<ExpAmountChangedEventArgs> ExpAmountChanged = new Notifier<ExpAmountChangedEventArgs>();
    public readonly Notifier<LevelUpEventArgs> LevelUp = new Notifier<LevelUpEventArgs>();
    /// <summary>
    /// LevelReached and both LevelReachedAndClosed variants carry the same argument type.
    /// </summary>
    public readonly Notifier<LevelReachedAndClosedEventArgs> LevelReached = new Notifier<LevelReachedAndClosedEventArgs>();
    public readonly Notifier<LevelReachedAndClosedEventArgs> LevelReachedAndClosed = new Notifier<LevelReachedAndClosedEventArgs>();
    public readonly Notifier<LevelReachedAndClosedEventArgs> LevelReachedAndClosedNonLinear = new Notifier<LevelReachedAndClosedEventArgs>();

    // Clients, treatments and waves.
    public readonly Notifier<PatientCardOpenedEventArgs> DiagnoseEneded = new Notifier<PatientCardOpenedEventArgs>();
    public readonly Notifier<PatientCardOpenedEventArgs> ServiceEneded = new Notifier<PatientCardOpenedEventArgs>();
    public readonly Notifier<PatientCardOpenedEventArgs> FakePatientReachedDestiantion = new Notifier<PatientCardOpenedEventArgs>();
    public readonly Notifier<ClientCuredEventArgs> ClientCured = new Notifier<ClientCuredEventArgs>();
    public readonly Notifier<SendClientToBeautyRoomEventArgs> ClientToQueueAdded = new Notifier<SendClientToBeautyRoomEventArgs>();
    public readonly Notifier<SendClientToBeautyRoomEventArgs> ClientToBeautyRoomSended = new Notifier<SendClientToBeautyRoomEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> ClientScrollInServicePopupRefreshed = new Notifier<BaseNotificationEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> TreatemntInfoButtonClickedInRelaxHutPopup = new Notifier<BaseNotificationEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> BankruptcyTutorial = new Notifier<BaseNotificationEventArgs>();
    public readonly Notifier<NextWaveEventArgs> NextWaveTimer = new Notifier<NextWaveEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> SmallTalkOpened = new Notifier<BaseNotificationEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> SmallTalkClosed = new Notifier<BaseNotificationEventArgs>();

    // Story chapters and the characters of the HUD.
    public readonly Notifier<ChapterStoryEventArgs> ChapterIntroShowed = new Notifier<ChapterStoryEventArgs>();
    public readonly Notifier<ChapterStoryEventArgs> ChapterIntoStartAction = new Notifier<ChapterStoryEventArgs>();
    public readonly Notifier<ChapterStoryEventArgs> ChapterAccepted = new Notifier<ChapterStoryEventArgs>();
    public readonly Notifier<ChapterStoryEventArgs> ChapterBacklogRendered = new Notifier<ChapterStoryEventArgs>();
    public readonly Notifier<ChapterStoryEventArgs> ChapterConfirmQuestScreenOpened = new Notifier<ChapterStoryEventArgs>();
    public readonly Notifier<ChapterStoryEventArgs> ChapterQuestTutorialStarted = new Notifier<ChapterStoryEventArgs>();
    public readonly Notifier<ChapterStoryEventArgs> ChapterSummaryDialogueOpened = new Notifier<ChapterStoryEventArgs>();
    public readonly Notifier<ChapterStoryEventArgs> ChapterReadyToComplete = new Notifier<ChapterStoryEventArgs>();
    public readonly Notifier<ChapterStoryEventArgs> ChapterRewardCollected = new Notifier<ChapterStoryEventArgs>();
    public readonly Notifier<ChapterStoryCharacterEventArgs> CharacterHistoryOpened = new Notifier<ChapterStoryCharacterEventArgs>();
    public readonly Notifier<ChapterStoryCharacterEventArgs> HUDCharacterChapterReadyToOpenRenderd = new Notifier<ChapterStoryCharacterEventArgs>();
    public readonly Notifier<ChapterStoryCharacterEventArgs> HUDCharacterChapterNotReadyToOpenRenderd = new Notifier<ChapterStoryCharacterEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> HUDCharactersRefreshed = new Notifier<BaseNotificationEventArgs>();

    // Tutorials.
    public readonly Notifier<BaseNotificationEventArgs> QuestTutorialStarted = new Notifier<BaseNotificationEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> QuestTutorialEnded = new Notifier<BaseNotificationEventArgs>();
    public readonly Notifier<FullscreenTutHiddenEventArgs> FullscreenTutHidden = new Notifier<FullscreenTutHiddenEventArgs>();

    // Screens, shop and social.
    public readonly Notifier<BaseNotificationEventArgs> HomeInitilalized = new Notifier<BaseNotificationEventArgs>();
    public readonly Notifier<SpaNamedEventArgs> NamedSpa = new Notifier<SpaNamedEventArgs>();
    public readonly Notifier<ShopTabOpenEventArgs> ShopTabOpened = new Notifier<ShopTabOpenEventArgs>();
    public readonly Notifier<ShopSubTabOpenEventArgs> ShopSubTabOpened = new Notifier<ShopSubTabOpenEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> IAPShopOpened = new Notifier<BaseNotificationEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> OnIAPSuccessBought = new Notifier<BaseNotificationEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> OnClickShowAdInShopDiamonds = new Notifier<BaseNotificationEventArgs>();
    /// <summary>
    /// MarketInitializer invokes this with new base arguments whenever the player switches to the
    /// global market tab.
    /// </summary>
    public readonly Notifier<BaseNotificationEventArgs> OnGlobalOffersButtonClicked = new Notifier<BaseNotificationEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> SocialCardClicked = new Notifier<BaseNotificationEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> FriendCardRecycled = new Notifier<BaseNotificationEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> WiseHospitalLoaded = new Notifier<BaseNotificationEventArgs>();

    // Push notification registration.
    public readonly Notifier<BaseNotificationEventArgs> SuccessRegisterToNotifications = new Notifier<BaseNotificationEventArgs>();
    public readonly Notifier<BaseNotificationEventArgs> FailureRegisterToNotifications = new Notifier<BaseNotificationEventArgs>();

    /// <summary>
    /// Private, so Instance is the only way to get a NotificationCenter.
    /// </summary>
    private NotificationCenter()
    {
    }

    public static NotificationCenter Instance
    {
        get
        {
            // The first read creates the instance, and every later read returns that same object.
            if (instance == null)
            {
                instance = new NotificationCenter();
            }
            return instance;
        }
    }
}
