/*
 * Drives the social screen's four tabs, turning follower lists into SocialPlayerPanelData models
 * for the screen's player scroll. Each model carries the view strategy that lays out its card.
 * InitializeSocial picks the Friends tab, subscribes to friend, like and gift events in Setup, and
 * renders. Exit, OnDisable and OnDestroy remove those subscriptions again. Every render rebuilds
 * the header through SetScreenData: the gift counters, the bottom mailbox button and one toggle
 * per tab. The tab builders share currentTab and the followers field, and they put the horizontal
 * scroll position back after rebuilding the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using Hospital;
using I2.Loc;
using UnityEngine.Events;
using SmartUI;
using MyBeautyFactory;

namespace MireTra
{
    public class SocialInitializer : UIInitializer
    {
        private const float ANIMATION_SPEED_ON_MAILBOX = 1000f;
        private const float ANIMATION_SPEED_DEFAULT = 1f;
        /// <summary>
        /// SetScreenData casts loop indices 0..n-1 to this enum, so the toggles follow declaration
        /// order and the values must stay contiguous from zero.
        /// </summary>
        enum CurrentTab { HelpRequests, Friends, Helpers, Liked }
        /// <summary>
        /// Serialized so emptyListSprites can pair each tab with its empty-list icon in the
        /// inspector.
        /// </summary>
        [Serializable]
        struct PairTabSprite
        {
            public CurrentTab tab;
            public Sprite icon;
        }
        /// <summary>
        /// Localization keys with a {0} slot. GIFTS_AMOUNT is filled by string.Format, NEXT_GIFT_IN
        /// by Replace, and GIFT_FROM_LVL by either.
        /// </summary>
        private const string GIFTS_AMOUNT = "GIFT_SYSTEM/GIFT_FLOAT_AMOUNT";
        private const string GIFT_FROM_LVL = "GIFT_SYSTEM/GIFT_FLOAT_SEND";
        private const string NEXT_GIFT_IN = "GIFT_SYSTEM/GIFTS_WAIT_TO_SEND";

        [SerializeField] private SocialScreenController SocialScreen;

        /// <summary>
        /// Decides which builder RefreshScrollPanel runs and which toggle starts switched on.
        /// </summary>
        private CurrentTab currentTab;

        /// <summary>
        /// Every CurrentTab value needs an entry here, or the indexer in SetScreenData throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<CurrentTab, string> categoryNames = new Dictionary<CurrentTab, string>() {
            {CurrentTab.HelpRequests, "FRIENDS_NEED_HELP"},
            {CurrentTab.Friends, "FRIENDS_FRIENDS"},
            {CurrentTab.Helpers, "HELPERS"},
            {CurrentTab.Liked, "FRIENDS_LIKED"},
        };

        /// <summary>
        /// Read by SetSocialView for the current tab, so every tab needs an entry here as well.
        /// </summary>
        private Dictionary<CurrentTab, string> emptyListTerm = new Dictionary<CurrentTab, string>() {
            {CurrentTab.HelpRequests, "SOCIAL_EMPTY_NEED_HELP"},
            {CurrentTab.Friends, "SOCIAL_EMPTY_FRIENDS"},
            {CurrentTab.Helpers, "SOCIAL_EMPTY_HELPERS"},
            {CurrentTab.Liked, "SOCIAL_EMPTY_LIKED"},
        };


        /// <summary>
        /// Looked up by GetEmptyListIconForTab; a tab with no entry gets a null icon.
        /// </summary>
        [SerializeField] private List<PairTabSprite> emptyListSprites = new List<PairTabSprite>();

        /// <summary>
        /// Overwritten by whichever tab builder ran last, so it holds only that tab's source list.
        /// </summary>
        private List<IFollower> followers = new List<IFollower>();
        private List<IFollower> lastHelpers = new List<IFollower>();
        private List<IFollower> helpRequestors = new List<IFollower>();

        private bool refreshTabs = true;

        /// <summary>
        /// One model list per tab. Each builder clears its own list and refills it before passing
        /// it to the scroll's SetData.
        /// </summary>
        private List<SocialPlayerPanelData> friendsModels = new List<SocialPlayerPanelData>();
        private List<SocialPlayerPanelData> helpRequestModels = new List<SocialPlayerPanelData>();
        private List<SocialPlayerPanelData> likedModels = new List<SocialPlayerPanelData>();
        private List<SocialPlayerPanelData> lastHelpersModels = new List<SocialPlayerPanelData>();

        /// <summary>
        /// Assigned in Setup and read by IsbottomButtonBadgeActive, so Setup must run before the
        /// first SetScreenData.
        /// </summary>
        private Hospital.InGameFriendsProvider igfController;

        /// <summary>
        /// Always opens on Friends. Setup runs before SetSocialView because SetScreenData needs
        /// igfController and the events must already be wired.
        /// </summary>
        public void InitializeSocial()
        {
            currentTab = CurrentTab.Friends;
            Setup();
            SetSocialView(true);
        }

        /// <summary>
        /// Rebuilds the list for currentTab, then the header and the empty-list text and icon, and
        /// opens the screen. Passing true clears the scroll before the rebuild.
        /// </summary>
        private void SetSocialView(bool resetScrollPosition)
        {
            RefreshScrollPanel(resetScrollPosition);
            SetScreenData();
            SocialScreen.SetEmptyListText(emptyListTerm[currentTab]);
            SocialScreen.SetEmptyListImg(GetEmptyListIconForTab(currentTab));
            Open();
        }

        /// <summary>
        /// Same as SetSocialView(true), except the empty-list text and icon are not refreshed.
        /// </summary>
        public void OnServerInitialized()
        {
            RefreshScrollPanel(true);
            SetScreenData();
            Open();
        }



        /// <summary>
        /// Dispatches to the builder for currentTab; the builders shown here clear the scroll
        /// themselves as well.
        /// </summary>
        private void RefreshScrollPanel(bool resetScrollPosition = false)
        {
            if (resetScrollPosition)
            {
                ClearContent();
            }

            switch (currentTab)
            {
                case CurrentTab.Friends:
                    OnFriendsUpdate();
                    break;
                case CurrentTab.Helpers:
                    OnHelpersUpdate();
                    break;
                case CurrentTab.HelpRequests:
                    OnHelpRequestsUpdate();
                    break;
                case CurrentTab.Liked:
                    OnLikedUpdate();
                    break;
            }
        }

        /// <summary>
        /// Removes exactly the five handlers that Setup adds. Removing a handler that is not
        /// subscribed has no effect in C#, so repeated calls from Exit, ChangeToMailTab, OnDisable
        /// and OnDestroy are harmless.
        /// </summary>
        private void DisconnectFromEvents()
        {
            AccountManager.OnFacebookFriendsUpdate -= OnFacebookFriendsUpdateRefreshScrollPanel;
            AccountManager.OnFacebookFriendsUpdate -= OnFriendsUpdate;
            InGameFriendsProvider.OnInGameFriendsChange -= OnFriendsUpdate;

            FriendsController.OnLikedRefresh -= FriendsController_OnLikedRefresh;
            GiftsSendController.onUpdate -= GiftsSendController_onUpdate;
        }

        public void Exit()
        {
            DisconnectFromEvents();
            UIManager.onClosePanel(UiPanel.SocialScreen);
        }


        /// <summary>
        /// A wrapper is needed because a method with an optional parameter cannot bind to a
        /// parameterless event delegate. It also keeps the current scroll.
        /// </summary>
        private void OnFacebookFriendsUpdateRefreshScrollPanel()
        {
            RefreshScrollPanel(false);
        }

        /// <summary>
        /// Each call adds the handlers again, so calling Setup twice without DisconnectFromEvents
        /// in between makes each event fire its handler twice. A Facebook friends update reaches
        /// both OnFriendsUpdate and the refresh wrapper, so the Friends list is rebuilt twice.
        /// </summary>
        protected void Setup()
        {
            igfController = ReferenceHolder.Get().inGameFriendsProvider;
            InGameFriendsProvider.OnInGameFriendsChange += OnFriendsUpdate;
            AccountManager.OnFacebookFriendsUpdate += OnFriendsUpdate;
            AccountManager.OnFacebookFriendsUpdate += OnFacebookFriendsUpdateRefreshScrollPanel;

            FriendsController.OnLikedRefresh += FriendsController_OnLikedRefresh;
            GiftsSendController.onUpdate += GiftsSendController_onUpdate;
        }

        /// <summary>
        /// Drops the null that AddItem returns for followers with no save, so the scroll never
        /// receives null models.
        /// </summary>
        private void AddModel(SocialPlayerPanelData model, List<SocialPlayerPanelData> models)
        {
            if (model != null)
            {
                models.Add(model);
            }
        }

        /// <summary>
        /// Builds the Friends tab. An Add Friends card comes first, then a Facebook connect card
        /// when not connected, then the Wise card from level 7, then the followers. The counter
        /// index counts the fixed cards, so follower positions start after them; for example, level
        /// 7 without Facebook gives index 3, and the first follower gets position 3.
        /// </summary>
        private void OnFriendsUpdate()
        {
            // Handlers can fire while the screen is hidden, so the rebuild is skipped when the
            // object is inactive or another tab is showing.
            if (!gameObject.activeSelf) return;
            int index = 0;

            if (currentTab != CurrentTab.Friends && gameObject.activeSelf)
            {
                return;
            }
            // The empty-list placeholder is shown up front and hidden only once SetData yields
            // views. If followers is null, the method returns before SetData, leaving the
            // placeholder shown and the cleared scroll empty, including the fixed cards.
            SocialScreen.SetEmptyListActive(true);
            SocialScreen.SetEmptyListImgActive(true);


            // The position is read before ClearContent and restored at the end, so an event-driven
            // refresh does not jump the list.
            float scrollValue = SocialScreen.GetScroll().horizontalNormalizedPosition;

            friendsModels.Clear();
            ClearContent();
            AddModel(AddAddFriendsButton(), friendsModels);
            index++;
            if (!AccountManager.Instance.IsFacebookConnected)
            {
                AddModel(AddConnectToFbButton(), friendsModels);
                index++;
            }


            if (CanAddWiseItem())
            {
                AddModel(AddDrWiseItem(), friendsModels);
                index++;
            }
            followers = FriendsDataZipper.GetFbAndIGFWithoutWise();

            if (followers == null) return;

            for (int i = 0; i < followers.Count; i++)
            {
                var d = AddItem(followers[i], index + i);

                AddModel(d, friendsModels);
            }

            SocialScreen.GetSocialPlayersScroll().SetData(friendsModels);

            bool areData = SocialScreen.GetSocialPlayersScroll().GetViewSize() > 0;
            SocialScreen.SetEmptyListActive(!areData);
            SocialScreen.SetEmptyListImgActive(!areData);

            SocialScreen.GetScroll().horizontalNormalizedPosition = scrollValue;
        }

        private void AccountManager_OnFacebookStateUpdate()
        {
            RefreshScrollPanel();
        }

        private void FriendsController_OnFollowingRefresh()
        {
            RefreshScrollPanel();
        }

        private void FriendsController_OnFollowingDownload()
        {
            RefreshScrollPanel();
        }

        /// <summary>
        /// The saveID argument is ignored. SetAvailableGiftsAmount and SetSocialView both call
        /// SetScreenData, so the header is built twice, and the list keeps its scroll because the
        /// reset flag is false.
        /// </summary>
        private void GiftsSendController_onUpdate(string saveID = null)
        {
            SetAvailableGiftsAmount();
            SetSocialView(false);
        }

        public void SetAvailableGiftsAmount()
        {
            SetScreenData();
        }

        private void ManageNewMail()
        {
        }

        /// <summary>
        /// Rebuilds the header each time the view is set. For example, an allowance of 5 with 2
        /// still available shows giftsSent = 3.
        /// </summary>
        private void SetScreenData()
        {
            var data = new SocialScreenData();
            data.viewStrategy = new FriendsSocialScreenViewStrategy();
            data.closeButtonAction = () => { Exit(); };
            // Players at or above the gift feature level get the mailbox; below it, the button
            // shows the locked message. A lambda has no type of its own, so one branch of the
            // conditional is cast to UnityAction.
            data.bottomButtonAction = (GameState.Get().actualLevel >= GiftsAPI.Instance.GiftsFeatureMinLevel) ?  () => { ChangeToMailTab(); } : (UnityAction)(() => { OnFeatureLockedBoxClicked(); });
            data.isBottomButtonBadgeactive = IsbottomButtonBadgeActive();
            data.giftsSent = GiftsSendController.Instance.GetAmountOfGiftsToSend() - GiftsSendController.Instance.GetAvailableGifts();
            data.maxGiftsToSend = GiftsSendController.Instance.GetAmountOfGiftsToSend();

            SocialScreen.Initialize(data);

            // One toggle per enum value. The tab is declared inside the loop, so each onToggle
            // lambda captures its own copy. A toggle switched off does nothing; only switching one
            // on calls ChangeTab.
            var buttonsData = new TogglableButtonData[Enum.GetValues(typeof(CurrentTab)).Length];
            for (int i = 0; i < buttonsData.Length; i++)
            {
                CurrentTab tab = (CurrentTab)i;
                bool isOn = false;
                if (tab == currentTab)
                {
                    isOn = true;
                }
                buttonsData[i] = new TogglableButtonData  {
                    isBadgeActive = false,
                    buttonLabel = ScriptLocalization.Get(categoryNames[tab]),
                    onToggle = (value) => {
                        if (value)
                        {
                            ChangeTab(tab);
                        }
                    },
                    isOn = isOn
                };
            }

            SocialScreen.GetCategoriesPanel().SetButtonsPanel(buttonsData);
            SocialScreen.GetCategoriesPanel().SetButtonsPanelActive(true);
        }

        /// <summary>
        /// Gifts count only while the feature is unlocked, with one extra when a Wise gift is due;
        /// pending invitations count always. For example, no gifts, a locked feature and one
        /// invitation still give true.
        /// </summary>
        private bool IsbottomButtonBadgeActive()
        {
            int giftCard = GiftsAPI.Instance.GetGifts().Count + (GiftsReceiveController.Instance.ShouldAddGiftFromWise() ? 1 : 0);
            int invitationCard = igfController.GetPendingInvitationsSendByOthers().Count;
            return (giftCard > 0 && GiftsAPI.Instance.IsFeatureUnlocked()) || invitationCard > 0;
        }

        /// <summary>
        /// Unsubscribes first so this initializer stops rebuilding while the mailbox uses the same
        /// panel, and resets the tab to Friends. The MailboxInitializer component is taken from the
        /// SocialScreen panel before that panel is shown and initialized.
        /// </summary>
        private void ChangeToMailTab()
        {
            DisconnectFromEvents();

            currentTab = CurrentTab.Friends;

            MailboxInitializer mailboxInitializer = UIManager.onGetPanelReference(UiPanel.SocialScreen).GetComponent<MailboxInitializer>();
            UIManager.onShowPanel(UiPanel.SocialScreen);

            mailboxInitializer.InitializeMailbox(true);
        }

        /// <summary>
        /// The message stays up for MessageController.INFINITY_DURATION.
        /// </summary>
        private void OnFeatureLockedBoxClicked() 
        {
            var msg = ScriptLocalization.Get(GIFT_FROM_LVL).Replace("{0}", GiftsAPI.Instance.GiftsFeatureMinLevel.ToString());
            MessageController.instance.ShowMessage(msg, MessageController.INFINITY_DURATION);
        }

        /// <summary>
        /// Returns null when the follower has no save. The gift-sent layout is chosen when the
        /// feature is unlocked and CanSendGiftToFriend(id, true) is false. A grayscale button with
        /// a message is used when the feature is locked or no gifts remain. Otherwise an active
        /// send button appears if CanSendGiftToFriend(id, false) allows it. When that last check
        /// fails, the card has no button action. The position argument is not read.
        /// </summary>
        private SocialPlayerPanelData AddItem(IFollower person, int position)
        {
            if (person.GetSave() != null)
            {
                SocialPlayerPanelData data = new SocialPlayerPanelData();
                data.viewStrategy = new FriendsSendGiftSocialPlayerPanelViewStrategy();
                data.buttonSoundType = SocialPlayerPanelButtonUI.ButtonSoundType.sendGift;
                data.avatarData = AvatarDataProvider.GetAvatarData(person);
                data.playerName = person.Name;
                data.isFacebookFriend = person.InGameFriendData != null && person.InGameFriendData.IsFriend();
                data.FacebookID = person.FacebookID;
                if (GiftsAPI.Instance.IsFeatureUnlocked() && !GiftsSendController.Instance.CanSendGiftToFriend(person.SaveID, true))
                {
                    // A separate model is built here, so none of the send-gift fields set on data
                    // above carry over to the gift-sent card.
                    var pd = new SocialPlayerPanelData();
                    pd.viewStrategy = new FriendsGiftSentSocialPlayerPanelViewStrategy();
                    pd.playerName = person.Name;
                    pd.isFacebookFriend = person.InGameFriendData != null && person.InGameFriendData.IsFriend(); 
                    pd.avatarData = AvatarDataProvider.GetAvatarData(person);
                    pd.avatarData.onClick = () => { VisitPerson(person.SaveID); };
                    pd.FacebookID = person.FacebookID;
                    return pd;
                }
                else
                {
                    if (!GiftsAPI.Instance.IsFeatureUnlocked() || GiftsSendController.Instance.GetAvailableGifts() == 0)
                    {
                        data.isButtonGrayscale = true;
                        if (!GiftsAPI.Instance.IsFeatureUnlocked())
                        {
                            data.onButtonClick = () =>
                            {
                                MessageController.instance.ShowMessage(string.Format(ScriptLocalization.Get(GIFT_FROM_LVL), GetGiftsFeatureMinLevel()), int.MinValue);
                            };
                        }
                        else
                        {
                            data.onButtonClick = () =>
                            {
                                MessageController.instance.ShowMessage(ScriptLocalization.Get(NEXT_GIFT_IN).Replace("{0}", GetFormatedTimeToNextGift()), int.MinValue);
                            };
                        }

                    }
                    else if (GiftsSendController.Instance.CanSendGiftToFriend(person.SaveID, false))
                    {
                        data.isButtonGrayscale = false;
                        data.onButtonClick = () =>
                        {
                            // The count shown is computed before OnSuccessGiftSendToFriend records
                            // the send; for example, 3 available shows 2. Both SendGift callbacks
                            // are empty, so the server's result is not acted on here.
                            MessageController.instance.ShowMessage(string.Format(ScriptLocalization.Get(GIFTS_AMOUNT), GiftsSendController.Instance.GetAvailableGifts() - 1), int.MinValue);
                            GiftsSendController.Instance.OnSuccessGiftSendToFriend(person.GetSaveID());

                            GiftsAPI.Instance.SendGift(person.GetSaveID(), () => { }, (Exception ex) => { });
                        };
                    }
                }
                // In every send-gift case, clicking the avatar visits that player.
                data.avatarData.onClick = () => { VisitPerson(person.SaveID); };
                return data;
            }
            return null;
        }

        /// <summary>
        /// Ignores a null ID and the player's own save ID. The screen is closed, which also
        /// unsubscribes its events, before the visit starts.
        /// </summary>
        private void VisitPerson(String saveID)
        {
            if (saveID != null && !saveID.Equals(SaveLoadController.SaveState.ID))
            {
                HideFriendsDrawer();
                VisitingController.Instance.Visit(saveID, false);
            }
        }

        /// <summary>
        /// The FindFriendInitializer is fetched from the panel before the panel is shown and
        /// initialized for the social mailbox type.
        /// </summary>
        public void OnAddFriendsButtonClicked()
        {
            HideFriendsDrawer();
            FindFriendInitializer findFriendInitializer = UIManager.onGetPanelReference(UiPanel.FindFriendsScreen).GetComponent<FindFriendInitializer>();
            UIManager.onShowPanel(UiPanel.FindFriendsScreen);
            findFriendInitializer.InitializeFindingFriend(MailboxType.social);
        }

        /// <summary>
        /// An error result does nothing. Analytics and the invite report run only when there is no
        /// error and the invite was not cancelled.
        /// </summary>
        public void FbCallback(IAppInviteResult result)
        {
            if (!String.IsNullOrEmpty(result.Error))
            {
            }
            else if (!result.Cancelled)
            {
                AnalyticsController.instance.ReportSocialConnect(
                    SocialServiceAction.Invite, SocialEntryPoint.FriendsDrawer, SocialServiceType.Facebook);
                TenjinController.instance.ReportSendInvite(GameState.Get().actualLevel);
            }
        }

        /// <summary>
        /// Searches the live views linearly for a model whose avatarData.saveID matches; returns
        /// null when no visible view matches.
        /// </summary>
        public GameObject GetAvatarGameObject(string saveID)
        {
            var views = SocialScreen.GetSocialPlayersScroll().GetViews();
            foreach (var item in views)
            {
                if (item.data != null)
                {
                    var data = item.data;
                    if (data != null && data.avatarData != null && data.avatarData.saveID == saveID)
                    {
                        return ((Component)item).gameObject;
                    }
                }
            }
            return null;
        }
        #region From DrawerManager
        /// <summary>
        /// Levels below 7 get no Wise card; for example, level 6 gives false and level 7 gives
        /// true.
        /// </summary>
        private bool CanAddWiseItem()
        {
            if (GameState.Get().actualLevel < 7)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Loads the Wise save from JSON and falls back to the "wise" resource if that throws,
        /// logging the error. Clicking raises SocialCardClicked, closes the screen and visits the
        /// Wise hospital. The click action is removed while already visiting the save whose ID
        /// equals CognitoEntry.wiseID.
        /// </summary>
        private SocialPlayerPanelData AddDrWiseItem()
        {
            Save save = null;
            try
            {
                save = SaveLoadController.Get().LoadWiseFromJSON();
            }
            catch (Exception e)
            {
                save = SaveLoadController.Get().LoadGameFromResource("wise");
                Debug.LogError("[Exception for Martha Spa load game config file ] " + e);
            }

            UnityAction act = () =>
            {
                NotificationCenter.Instance.SocialCardClicked.Invoke(new BaseNotificationEventArgs(save.ID));
                HideFriendsDrawer();
                VisitingController.Instance.VisitWiseHospital();
            };
            if (VisitingController.Instance.IsVisiting && SaveLoadController.SaveState.ID.Equals(CognitoEntry.wiseID))
            {
                act = null;
            }

            var data = new SocialPlayerPanelData() 
            {
                viewStrategy = new SocialMentorPanelViewStrategy(),
                avatarData = new PlayerAvatarData()
                {
                    playerLevel = save.Level,
                    saveID = save.ID
                },
                onAvatarClick = act,
                playerName = save.HospitalName
            };
            return data;
        }

        /// <summary>
        /// The connect call is made with false and the FriendsDrawer entry point.
        /// </summary>
        private SocialPlayerPanelData AddConnectToFbButton()
        {
            return new SocialPlayerPanelData() {
                viewStrategy = new FacebookSocialPanelViewStrategy(),
                onButtonClick = () => { AccountManager.Instance.ConnectToFacebook(false, SocialEntryPoint.FriendsDrawer); }
            };
        }

        /// <summary>
        /// A card whose button opens the find-friends screen through OnAddFriendsButtonClicked.
        /// </summary>
        private SocialPlayerPanelData AddAddFriendsButton()
        {
            return new SocialPlayerPanelData()
            {
                viewStrategy = new SocialAddFriendsViewStrategy(),
                isButtonGrayscale = false,
                onButtonClick = OnAddFriendsButtonClicked
            };
        }

        /// <summary>
        /// Builds avatar data with level, avatar, frame and help badges from the follower; clicking
        /// it visits that player.
        /// </summary>
        public PlayerAvatarData SetUpPlayerAvatarData(IFollower person)
        {
            PlayerAvatarData data = new PlayerAvatarData()
            {
                playerLevel = person.Level,
                playerAvatar = person.Avatar,
                onClick = () => { VisitPerson(person.SaveID); }
            };

            data.playerFrame = AvatarDataProvider.GetFrame(person);
            data.helpBadges = AvatarDataProvider.GetBadgesForPlayer(person);

            return data;
        }

        private void ClearContent()
        {
            SocialScreen.GetSocialPlayersScroll().ClearScroll();
        }

        /// <summary>
        /// Only calls Exit, so hiding also unsubscribes the events.
        /// </summary>
        public void HideFriendsDrawer()
        {
            Exit();
        }

        private int GetGiftsFeatureMinLevel()
        {
           return GiftsAPI.Instance.GiftsFeatureMinLevel;
        }

        /// <summary>
        /// Negative durations are clamped before formatting; for example, -5 seconds becomes 0.
        /// </summary>
        private string GetFormatedTimeToNextGift()
        {
            int seconds = (int)Mathf.Max(GiftsSendController.Instance.GetDurationInSecondsToNextGift(), 0);
            return UIController.GetFormattedTime(seconds);
        }

        private int GetAvailableGiftsAmount()
        {
            return  GiftsSendController.Instance.GetAvailableGifts();
        }
        #endregion

        /// <summary>
        /// Only in-game friends with HasAnyHelpRequest are listed, and index advances only when one
        /// is added. Unlike the Friends and Liked builders, there is no check for the active tab or
        /// active object.
        /// </summary>
        private void OnHelpRequestsUpdate()
        {
            int index = 0;

            SocialScreen.SetEmptyListActive(true);
            SocialScreen.SetEmptyListImgActive(true);

            float scrollValue = SocialScreen.GetScroll().horizontalNormalizedPosition;
            ClearContent();

			helpRequestModels.Clear();

            followers = ReferenceHolder.Get().inGameFriendsProvider.GetInGameFriends();

            if (followers == null) return;

            for (int i = 0; i < followers.Count; i++)
            {
                if (followers[i].HasAnyHelpRequest)
                {
                    AddModel(AddItem(followers[i], index), helpRequestModels);
                    index++;
                }
            }

            SocialScreen.GetSocialPlayersScroll().SetData(helpRequestModels);
            if (SocialScreen.GetSocialPlayersScroll().GetViewSize() > 0)
            {
                SocialScreen.SetEmptyListActive(false);
                SocialScreen.SetEmptyListImgActive(false);
            }
            SocialScreen.GetScroll().horizontalNormalizedPosition = scrollValue;
        }

        /// <summary>
        /// The list stays cleared while the liked query runs behind the loader. On success
        /// SetupFollowersPanel fills it; on failure the error is logged, the loader closes and the
        /// list stays empty.
        /// </summary>
        private void OnLikedUpdate()
        {
            ClearContent();

            LoaderController.ShowLoader();
            FriendsController.Instance.GetFollowingsQuery(() =>
            {
                SetupFollowersPanel();
                LoaderController.CloseLoader();
            },
            (Exception exception) =>
            {
                Debug.LogError(exception);
                LoaderController.CloseLoader();
            });

        }

        /// <summary>
        /// A liked refresh redraws only when the Liked tab is current; SetupFollowersPanel checks
        /// that again.
        /// </summary>
        private void FriendsController_OnLikedRefresh()
        {
            if (currentTab == CurrentTab.Liked )
            {
                SetupFollowersPanel();
            }
        }

		private void SetupFollowersPanel()
        {
            // Checked again because the query callback can arrive after the player has switched
            // tabs or closed the screen.
            if (currentTab == CurrentTab.Liked && gameObject.activeSelf)
            {
                SocialScreen.SetEmptyListActive(true);
                SocialScreen.SetEmptyListImgActive(true);
                float scrollValue = SocialScreen.GetScroll().horizontalNormalizedPosition;
                ClearContent();

                likedModels.Clear();
                followers = FriendsController.Instance.likedFollowers;

                for (int i = 0; i < followers.Count; i++)
                {
                    AddModel(AddItem(followers[i], i), likedModels);
                }
                SocialScreen.GetSocialPlayersScroll().SetData(likedModels);
                if(SocialScreen.GetSocialPlayersScroll().GetViewSize() > 0)
                {
                    SocialScreen.SetEmptyListActive(false);
                    SocialScreen.SetEmptyListImgActive(false);
                }
                SocialScreen.GetScroll().horizontalNormalizedPosition = scrollValue;             
            }
        }

        /// <summary>
        /// Lists LastHelpersProvider's helpers. A null list returns after clearing, with the
        /// placeholder shown.
        /// </summary>
        private void OnHelpersUpdate()
        {
            SocialScreen.SetEmptyListActive(true);
            SocialScreen.SetEmptyListImgActive(true);
            float scrollValue = SocialScreen.GetScroll().horizontalNormalizedPosition;
            ClearContent();

			lastHelpersModels.Clear();
			followers = LastHelpersProvider.Instance.Helpers;
			
			if (followers == null) return;
			
			for (int i = 0; i < followers.Count; i++)
			{
                AddModel(AddItem(followers[i], i), lastHelpersModels);
			}

			SocialScreen.GetSocialPlayersScroll().SetData(lastHelpersModels);
            if(SocialScreen.GetSocialPlayersScroll().GetViewSize() > 0)
            {
                SocialScreen.SetEmptyListActive(false);
                SocialScreen.SetEmptyListImgActive(false);
            }
            SocialScreen.GetScroll().horizontalNormalizedPosition = scrollValue;
        }

        /// <summary>
        /// Picking the current tab again does nothing. A new tab redraws with the scroll reset. The
        /// method always returns true.
        /// </summary>
        private bool ChangeTab(CurrentTab targetTab)
        {
            if (targetTab != currentTab) {
                currentTab = targetTab;
                SetSocialView(true);
            }
            return true;
        }

        void OnDestroy()
        {
            DisconnectFromEvents();
        }

        /// <summary>
        /// Handlers are removed whenever the object is disabled. Only Setup adds them back, so the
        /// screen must be reopened through InitializeSocial to receive events again.
        /// </summary>
        private void OnDisable()
        {
            DisconnectFromEvents();
        }

        Sprite GetEmptyListIconForTab(CurrentTab tab)
        {
            // Find returns a default PairTabSprite when no entry matches, so the icon is null in
            // that case.
            return emptyListSprites.Find(x => x.tab == tab).icon;
        }
    }
}
