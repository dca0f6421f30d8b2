/*
 * Drives the find-friends screen. InitializeFindingFriend subscribes to friend-provider events,
 * requests the personal code while none is cached, and builds the screen. Update counts down to
 * the next random-friends refresh every frame. InitializeScreen picks the connected or
 * not-connected data object and hands it to the screen controller. LoadRandomPanel rebuilds the
 * scroll list from the random-friends provider. Load requests and completion events coordinate
 * through shallRefresh, and both close methods reset comeFrom.
 */
using Hospital;
using I2.Loc;
using MireTra;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MyBeautyFactory
{
    public class FindFriendInitializer : MonoBehaviour
    {
        /// <summary>
        /// Countdown value at or below which CalculateTime starts a random-friends load.
        /// </summary>
        private const int REFRESH_START_TIME = 1;
        /// <summary>
        /// Lowest countdown value shown; negative remainders are raised to it.
        /// </summary>
        private const int COUNTDOWN_BLOCKING_TIME = 0;
        /// <summary>
        /// Localization key of the clipboard template that CopyCode formats friendCode into.
        /// </summary>
        private const string CLIPPBOARD_COPY_TEMPLATE_KEY = "CODE_COPIED_TO_CLIPBOARD_1";
        /// <summary>
        /// Localization key of the floating message shown after copying.
        /// </summary>
        private const string CLIPBOARD_COPY_FLOAT_KEY = "CODE_COPIED_TO_CLIPBOARD";
        /// <summary>
        /// Set only while still none, so the first caller's source is kept until a close method
        /// resets it.
        /// </summary>
        private MailboxType comeFrom = MailboxType.none;
        private FindFriendsScreenUI findFriendsUI;
        /// <summary>
        /// Null until the personal code arrives; while it is null, each opening requests the code
        /// again.
        /// </summary>
        private string friendCode;
        private int timeLeft;
        /// <summary>
        /// Gate that lets CalculateTime start only one load at a time. It is cleared when a load
        /// starts and set again by NotifyFriendLoadCompleted or by a new opening.
        /// </summary>
        private bool shallRefresh = true;

        private void Awake()
        {

        }

        /// <summary>
        /// Runs the countdown every frame; findFriendsUI must already have been assigned by
        /// InitializeFindingFriend.
        /// </summary>
        public void Update()
        {
            CalculateTime();
        }

        public void InitializeFindingFriend(MailboxType from = MailboxType.none)
        {
            if (comeFrom == MailboxType.none)
            {
                comeFrom = from;
            }

            // Each call adds another copy of every handler, and DisconnectEvents removes one copy.
            // Unpaired calls therefore make a handler run more than once per event.
            InGameFriendsProvider.OnInGameFriendsChange += LoadRandomFriends;
            InGameFriendsRandomProvider.OnRandomsUpdate += NotifyFriendLoadCompleted;
            PersonalFriendCodeProvider.OnPersonalFriendCodeGet += OnPersonalFriendCodeGet;
            // A failed code request or a failed random load only closes the loader; friendCode and
            // shallRefresh are left as they are.
            PersonalFriendCodeProvider.OnFailPersonalFriendCodeGet += LoaderController.CloseLoader;
            InGameFriendsRandomProvider.OnRandomsFail += LoaderController.CloseLoader;
            findFriendsUI = gameObject.GetComponent<FindFriendsScreenUI>();
            // A timer refresh that failed is tried again when the screen opens again.
            shallRefresh = true;


            // The screen below is built at once with a null code, then rebuilt by
            // OnPersonalFriendCodeGet when the code arrives.
            if (friendCode == null)
            {
                LoaderController.ShowLoader();
                ReferenceHolder.Get().personalFriendCodeProvider.GetPersonalFriendCode();
            }
            InitializeScreen();

        }

        private void OnPersonalFriendCodeGet()
        {
            // The event carries no value, so the code is read back from GameState.
            friendCode = GameState.Get().PersonalFriendCode;
            LoaderController.CloseLoader();
            InitializeScreen();
        }


        public void InitializeScreen()
        {

            IFindFriendsScreenData findFriendsScreenData;

            // A new data object is built on every call, so the code and handlers reflect the
            // current state; the reward text is fixed.
            if (!AccountManager.Instance.IsFacebookConnected)
            {
                findFriendsScreenData = new FbNotConnectedFindFriendsScreenData
                {
                    FbReward = "x5"
                };
            }
            else
            {
                findFriendsScreenData = new FbConnectedFindFriendsScreenData();
            }
            findFriendsScreenData.PlayerCode = friendCode;
            findFriendsScreenData.OnCloseButtonClick = CloseFindingFriend;
            findFriendsScreenData.OnBackButtonClick = CloseAndBack;
            findFriendsScreenData.OnEnterCodeButtonClick = OnEnterCodeClick;
            findFriendsScreenData.OnShareCodeButtonClick = CopyCode;

            FindFriendsScreenController findFriendsScreenController = UIManager.onGetPanelReference(UiPanel.FindFriendsScreen).GetComponent<FindFriendsScreenController>();
            // The player list is rebuilt before the controller receives the screen data.
            LoadRandomPanel();
            findFriendsScreenController.Initialize(findFriendsScreenData);

        }

        public void LoadRandomPanel()
        {
            UIManager.onGetPanelReference(UiPanel.FindFriendsScreen).GetComponent<FindFriendsScreenController>().GetPlayersScroll().ClearScroll();
            List<IFollower> newerPendingInvites = ReferenceHolder.Get().inGameFriendsRandomProvider.GetInGameRandomFriends();

            // The label is shown first and hidden only if the scroll ends up holding views. For
            // example, three random friends give three views and hide it, while an empty list
            // leaves it shown.
            UIManager.onGetPanelReference(UiPanel.FindFriendsScreen).GetComponent<FindFriendsScreenController>().SetEmptyListLabelObjectActive(true);


            foreach (IFollower p in newerPendingInvites)
            {
                AddItem(p);
            }


            if (UIManager.onGetPanelReference(UiPanel.FindFriendsScreen).GetComponent<FindFriendsScreenController>().GetPlayersScroll().GetViewSize() > 0)
            {
                UIManager.onGetPanelReference(UiPanel.FindFriendsScreen).GetComponent<FindFriendsScreenController>().SetEmptyListLabelObjectActive(false);
            }
        }

        public void AddItem(IFollower person)
        {
            SocialPlayerPanelData data;

            // Players whose friend data reports CanIRevoke get the pending layout with no click
            // action. Everyone else, including players with no friend data, gets an invite button.
            if (person.InGameFriendData != null && person.InGameFriendData.CanIRevoke())
            {
                data =
                  new SocialPlayerPanelData
                  {
                      viewStrategy = new InboxPendingSocialPlayerPanelViewStrategy(),
                      avatarData = UIManager.onGetPanelReference(UiPanel.SocialScreen).GetComponent<SocialInitializer>().SetUpPlayerAvatarData(person),
                      playerName = person.Name,
                      isFacebookFriend = false,
                      rejectInvitation = false,
                      onDiscardClick = null
                  };
            }




            else
            {
                data =
                   new SocialPlayerPanelData
                   {
                       viewStrategy = new FriendsInviteSocialPlayerPanelViewStrategy(),
                       buttonSoundType = SocialPlayerPanelButtonUI.ButtonSoundType.invite,
                       avatarData = UIManager.onGetPanelReference(UiPanel.SocialScreen).GetComponent<SocialInitializer>().SetUpPlayerAvatarData(person),
                       playerName = person.Name,
                       isFacebookFriend = false,
                       onButtonClick = () =>
                       {
                           // The lambda captures person. A successful invite rebuilds the list
                           // through LoadRandomPanel, and a failure only logs.
                           ReferenceHolder.Get().inGameFriendsProvider.SendInvitation(person.SaveID, LoadRandomPanel, IndicateFriendFailure);
                       },
                   };
            }

            UIManager.onGetPanelReference(UiPanel.FindFriendsScreen).GetComponent<FindFriendsScreenController>().GetPlayersScroll().AddView(data);

        }


        private void IndicateFriendFailure(Exception ex)
        {
            Debug.LogError("Friend failure " + ex.Message);
        }

        private void OnEnterCodeClick()
        {
            GameObject pastePopup = UIManager.onGetPanelReference(UiPanel.SocialPasteCodePopup);
            SocialPasteCodePopupInitializer socialPasteCodePopupInitializer = pastePopup.GetComponent<SocialPasteCodePopupInitializer>();
            socialPasteCodePopupInitializer.Initialize();
        }

        private void CopyCode()
        {
            MessageController.instance.ShowMessage(ScriptLocalization.Get(CLIPBOARD_COPY_FLOAT_KEY));
            // friendCode is formatted in as argument 0; if it is still null, string.Format inserts
            // an empty string.
            UniClipboard.SetText(string.Format(I2.Loc.ScriptLocalization.Get(CLIPPBOARD_COPY_TEMPLATE_KEY), friendCode));
        }

        /// <summary>
        /// Runs every frame. For example, a timestamp of 1000 and a server time of 999 give 1,
        /// which is at or below 1 and starts one load. shallRefresh then stays false until
        /// NotifyFriendLoadCompleted or the screen opens again, so no further loads start meanwhile.
        /// </summary>
        private void CalculateTime()
        {
            // get time left
            timeLeft = GameState.Get().RandomFriendsTimestamp - Convert.ToInt32(ServerTime.getTime());
            if (timeLeft <= REFRESH_START_TIME && shallRefresh)
            {
                shallRefresh = false;
                LoadRandomFriends();
            }
            // Clamping comes after the refresh check, so an overdue countdown such as -5 still
            // triggers a load but is displayed as 0.
            timeLeft = timeLeft >= COUNTDOWN_BLOCKING_TIME ? timeLeft : COUNTDOWN_BLOCKING_TIME;

            ServerTime.UnixTimestampToDateTime(timeLeft);

            // set up label text to show remaining time
            findFriendsUI.SetTimeLabel(UIController.GetFormattedTime(timeLeft));
        }
        /// <summary>
        /// Called by the countdown and by OnInGameFriendsChange; only the countdown path clears
        /// shallRefresh.
        /// </summary>
        public void LoadRandomFriends()
        {
            ReferenceHolder.Get().inGameFriendsRandomProvider.LoadRandomFriends();

        }
        /// <summary>
        /// Will close finding friend screen
        /// </summary>
        public void CloseFindingFriend()
        {            
            // Events stay subscribed after closing; DisconnectEvents removes them separately.
            comeFrom = MailboxType.none;
            UIManager.onClosePanel(UiPanel.FindFriendsScreen);
        }

        public void DisconnectEvents()
        {
            // Each line removes one subscription added by InitializeFindingFriend.
            InGameFriendsProvider.OnInGameFriendsChange -= LoadRandomFriends;
            PersonalFriendCodeProvider.OnPersonalFriendCodeGet -= OnPersonalFriendCodeGet;
            InGameFriendsRandomProvider.OnRandomsUpdate -= NotifyFriendLoadCompleted;
            PersonalFriendCodeProvider.OnFailPersonalFriendCodeGet -= LoaderController.CloseLoader;
            InGameFriendsRandomProvider.OnRandomsFail -= LoaderController.CloseLoader;
        }

        private void NotifyFriendLoadCompleted()
        {
            // Reopens the gate before rebuilding, so the countdown can start the next load.
            shallRefresh = true;
            LoadRandomPanel();
        }

		public void CloseAndBack()
		{
            // Same reset and close as CloseFindingFriend; the social screen is then shown and
            // re-initialized.
            comeFrom = MailboxType.none;
            UIManager.onClosePanel(UiPanel.FindFriendsScreen);
            UIManager.onShowPanel(UiPanel.SocialScreen);

            SocialInitializer socialInitializer = UIManager.onGetPanelReference(UiPanel.SocialScreen).GetComponent<SocialInitializer>();
            socialInitializer.InitializeSocial();
        }
    }
}
