// The host's part of the UI prefabs: each panel the game opens by its UiPanel name, with the scripts the code finds on it.
namespace GameHost
{
    /// <summary>
    /// Two tables of rows. Each row is a panel name followed by zero or more script names, and
    /// HoversPanel and Loader have none. Loading repeats five rows of Main with the same scripts.
    /// TutorialHudAvatarPanelController is listed for both tutorial avatar panels, so one script
    /// name can serve several panels. The box opening initializer is the only entry written with
    /// its namespace in full.
    /// </summary>
    public static class Panels
    {
        /// <summary>
        /// Panel name (a UiPanel value), then the scripts the game's code takes from that panel's object.
        /// Names without a namespace are looked up in the game's namespaces.
        /// </summary>
        public static readonly string[][] Main =
        {
            new[] { "MainUI", "HUDPanelUI", "HUDPanelInitialize" },
            new[] { "HoversPanel" },
            new[] { "AcceptRejectPopup", "FriendshipManagementInitializer" },
            new[] { "AdGuyPopup", "AdGuyPopupInitializer" },
            new[] { "AlertPopup", "AlertPopupInitializer" },
            new[] { "BeautySpaNamePopup", "BeautySpaNamePopupInitializer" },
            new[] { "BuyIAPThankYouPopup", "BuyIAPThankYouPopupInitializer" },
            new[] { "ChooseAccount", "ChoseAccountInitializer" },
            new[] { "CinemaPopup", "CinemaPopupController", "CinemaInitializer", "CinemaPopupUI" },
            new[] { "ClientCardNew", "ClientCardV3Initializer", "ClientCardV3Controller", "ClientCardV3UI", "CustomerCardInitializer" },
            new[] { "ClientDismissPopup", "ClientDismissPopupInitializer" },
            new[] { "ConfirmationPopup", "ConfirmationPopupInitializer" },
            new[] { "ConnectionLost", "NoInternetConnectionPopupInitializer" },
            new[] { "CreditsPopup", "CreditsPopupInitializer" },
            new[] { "DDNAScreen", "DDNAOffersScreenInitializer", "DDNAOffersScreenUI" },
            new[] { "DailyRewardPopup", "DailyRewardInitializer" },
            new[] { "DialoguePopup", "DialoguePopupInitializer", "DialoguePopupController", "DialoguePopupUI" },
            new[] { "EditOfferPopup", "EditOfferInitializer", "EditOfferPopupController", "EditOfferPopupUI" },
            new[] { "CreateOfferScreen", "CreateOfferInitializer", "CreateOfferScreenController", "CreateOfferScreenUI" },
            new[] { "EnhancedConciergePopup", "EnhancedConciergeInitializer" },
            new[] { "EnhancedDeliveryPopup", "EnhancedDeliveryInitializer" },
            new[] { "EnhancedShopPopup", "EnhancedShopInitializer" },
            new[] { "ExpandPopup", "ExpandPopupInitializer" },
            new[] { "FindFriendsScreen", "FindFriendInitializer", "FindFriendsScreenController", "FindFriendsScreenUI" },
            new[] { "FriendSearchResult", "FriendSearchResultPopupInitializer" },
            new[] { "GiftInfoPopUp", "GiftInfoPopupInitializer" },
            new[] { "HostBar", "HostBarController" },
            new[] { "IAPShopPopup", "IAPShopUI" },
            new[] { "IncomeStationHover", "IncomeStationHoverInitializer" },
            new[] { "InfoGraphics", "InfographicsScreenInitializer" },
            new[] { "LandExpansion", "LandExpansionInitializer" },
            new[] { "LevelUpScreen", "LevelUpScreenController", "LevelUpScreenInitializer", "LevelUpScreenUI" },
            new[] { "Loader" },
            new[] { "LoadingPopup", "LoadingPopUpController" },
            new[] { "LockedFeature", "LockedFeaturePopup", "LockedFeaturePopupController", "LockedFeaturePopupInitializer" },
            new[] { "LockedRelaxRoom", "LockedRelaxRoomInitializer" },
            new[] { "LoginToFacebookPopup", "LoginToFacebookPopupInitializer" },
            new[] { "LootboxSummaryScreen", "LootboxSummaryScreenController", "LootboxSummaryScreenUI" },
            new[] { "MarketScreen", "MarketInitializer", "MarketScreenUI", "MarketScreenController", "GlobalOfferInitializer" },
            new[] { "NotEnoughResourcesPopup", "NotEnoughResourcesInitializer" },
            new[] { "NotificationsPopup", "NotificationsPopupInitializer" },
            new[] { "Newspaper", "NewspaperInitializer" },
            new[] { "OpenBoxPopupNew", "MyBeautyFactory.BoxOpening.UI.BoxOpeningScreenInitializer" },
            new[] { "ProductionPopup", "ProductionInitializer", "ProductionScreenController", "ProductionScreenUI" },
            new[] { "QuestScreen", "QuestScreenInitializer" },
            new[] { "QuitGamePopup", "QuitGamePopupInitializer" },
            new[] { "RateUsPopup", "RateUsInitializer" },
            new[] { "RemoveObstacleUI", "RemoveObstaclePopup" },
            new[] { "RenovatePopup", "RenovatePopupInitializer" },
            new[] { "RotateUI", "RotatePopup" },
            new[] { "ServiceCounterPopup", "ServiceCounterPopupInitializer" },
            new[] { "ServicePopup", "ServiceHoverInitializer", "ServiceHoverController", "ServiceHoverUI", "ServiceScreenUI" },
            new[] { "SettingsScreen", "SettingsPopupInitializer" },
            new[] { "ShopScreen", "ShopInitializer", "ShopScreenUI" },
            new[] { "SmallTalkUI", "SmalltalkPanelInitializer" },
            new[] { "SocialPasteCodePopup", "SocialPasteCodePopupInitializer" },
            new[] { "SocialScreen", "SocialInitializer", "MailboxInitializer" },
            new[] { "StorageFullPopup", "StorageFullInitializer" },
            new[] { "StorageScreen", "StorageInitializer" },
            new[] { "StoryCharacterNamePopup", "CharacterNamePopupInitializer" },
            new[] { "StoryPopup", "StoryPopupInitializer" },
            new[] { "TreasureChestPopUp", "TreasureChestScreenInitializer" },
            new[] { "TutorialFocusVignette", "TutorialFocusVignetteController" },
            new[] { "TutorialHudAvatarPanel", "TutorialHudAvatarPanelController" },
            new[] { "TutorialHudAvatarSidePanel", "TutorialHudAvatarPanelController" },
            new[] { "UpgradePopup", "UpgradeInitializer" },
            new[] { "WaitingForClientPopup", "WaitingForClientPopupInitializer" },
        };

        /// <summary>The loading scene's own small canvas: the alerts it may show while signing in.</summary>
        public static readonly string[][] Loading =
        {
            new[] { "AlertPopup", "AlertPopupInitializer" },
            new[] { "ConnectionLost", "NoInternetConnectionPopupInitializer" },
            new[] { "ChooseAccount", "ChoseAccountInitializer" },
            new[] { "Loader" },
            new[] { "LoadingPopup", "LoadingPopUpController" },
        };
    }
}
