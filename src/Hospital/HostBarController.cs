/*
 * Drives the header bar shown while visiting another player's hospital. Open gathers the visited
 * player's name, level and ID, fills a VisitingPanelData and a PlayerAvatarData, and SetHostBar
 * pushes them to the HUD's visited-player panel. SetHostBar runs again after every asynchronous
 * success: invite, accept, revoke, follow, unfollow, the follow-status check and the Facebook
 * lookup. Each run refetches the friend record and rebuilds the avatar and the friend button. The
 * friend button's click opens the shared accept/reject popup, with a confirm action chosen by
 * friendship state. Callbacks share state through fields, so Open must run before Follow or any
 * button action.
 */
using System;
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
using MyBeautyFactory;
using UnityEngine.Events;
using MireTra;

namespace Hospital
{
    public class HostBarController : MonoBehaviour
    {
        /// <summary>
        /// Localization keys, resolved through ScriptLocalization.Get for floating messages or
        /// passed to the accept/reject popup as title and body. REQUEST_NAMBACK and REMOVE_REQUEST
        /// hold the same key.
        /// </summary>
        const string MAILBOX_REQUEST_CANCELED = "SOCIAL_MAILBOX_REQUEST_CANCELED";
        const string REQUEST_DENIED = "SOCIAL_REQUEST_DENIED";
        const string REQUEST_ACCEPTED = "SOCIAL_REQUEST_ACCEPTED";
        const string FRIENDS_LIST_FULL = "SOCIAL_FRIENDS_LIST_FULL";

        const string REQUEST_SENT = "SOCIAL_REQUEST_SENT";
        const string REQUEST_NAMBACK = "SOCIAL_REQUEST_CONFIRM_TITLE";
        const string REQUEST_BODY = "SOCIAL_REQUEST_CONFIRM_BODY";
        const string REQUEST_BUTTON_NO = "SOCIAL_REQUEST_CONFIRM_BUTTON_B";
        const string REQUEST_BUTTON_YES = "SOCIAL_REQUEST_CONFIRM_BUTTON_A";

        const string REMOVE_NAMBACK = "SOCIAL_UNFRIEND_TITLE";
        const string REMOVE_BODY = "SOCIAL_UNFRIEND_BODY";
        const string REMOVE_BUTTON_NO = "SOCIAL_UNFRIEND_BUTTON_B";
        const string REMOVE_BUTTON_YES = "SOCIAL_UNFRIEND_BUTTON_A";

        const string REMOVE_REQUEST = "SOCIAL_REQUEST_CONFIRM_TITLE";
        const string REMOVE_REQUEST_BODY = "SOCIAL_REQUEST_DENY_CONFIRM";

        private IFollower currentIGF;
        private Sprite defaultavatar;
        /// <summary>
        /// Set only when the Facebook lookup completes. SetDefaultAvatar and SetHostBar read
        /// fbAvatar and fbName only while it is true, so Open clears it to keep an earlier visit's
        /// Facebook data from showing.
        /// </summary>
        private bool isFacebookDataDownloaded;
        [NonSerialized]
        private Sprite frame;
        private string hospitalName;
        private Sprite fbAvatar;
        private string fbName;

        private VisitingPanelUI hostBar;
        private InGameFriendsProvider igfController;
        private bool isFollowing;
        private bool isWise;

        [NonSerialized]
        public string levelText;
        [NonSerialized]
        public string nameText;
        private PlayerAvatarData playerAvatarData;
        [NonSerialized]
        public string userID;

        /// <summary>
        /// Assigned in the Inspector and applied to the friend button only when the visited
        /// player's ID matches CognitoEntry.wiseID.
        /// </summary>
        [SerializeField]
        private Material grayScale;

        private VisitingPanelData visitingData;

        public void Open(string userName, int lvl, string userID)
        {
            // Cleared first so the SetDefaultAvatar call below ignores any fbAvatar left from an
            // earlier Open.
            isFacebookDataDownloaded = false;
            gameObject.transform.parent.gameObject.SetActive(true);

            igfController = ReferenceHolder.Get().inGameFriendsProvider;
            // The friend record is looked up by the saved state's ID. A null result makes
            // CanInvite true and sends SetDefaultAvatar to its first branch.
            currentIGF = igfController.GetFriendById(SaveLoadController.SaveState.ID);
            defaultavatar = ResourcesHolder.Get().frameData.defaultAvatar;

            hostBar = UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>().GetVisitedPlayerPanel();
            visitingData = new VisitingPanelData();
            playerAvatarData = new PlayerAvatarData();
            playerAvatarData.onClick = null;
            SetDefaultAvatar();

            // When the ID matches CognitoEntry.wiseID, the follow check and the Facebook lookup
            // are skipped and the likes count is shown. SetOnFriendButtonClick later locks the
            // friend button.
            isWise = string.Equals(userID, CognitoEntry.wiseID);
            hospitalName = userName;
            SetHospitalName();

            playerAvatarData.playerLevel = lvl;
            levelText = lvl.ToString ();
            this.userID = userID;

            if (isWise)
            {
                visitingData.ShowLikesCount = true;
                visitingData.IsWise = true;
            }
            else
            {
                playerAvatarData.playerAvatar = ResourcesHolder.Get().frameData.defaultAvatar;
                // The synchronous check answers from what FriendsController already holds. The
                // asynchronous check starts only when that answer is no and the followings list
                // isn't downloaded yet; it rebuilds the bar if the answer turns out to be yes.
                isFollowing = IsFollowing();
                if (!isFollowing && !FriendsController.Instance.IsFollowingsDownloaded()) {
                    CheckFollowingStatus();
                }
                visitingData.ShowLikeCheckmark = isFollowing;
                TryToShowFBAvatar();
            }
            SetHostBar();
        }
        /// <summary>
        /// Rebuilds the whole panel from the current fields and is passed as the success callback
        /// to the friend and follow calls, so it must stay callable at any time after Open. It
        /// refetches currentIGF first because the friend state may have changed since the last
        /// build.
        /// </summary>
        private void SetHostBar()
        {
            currentIGF = igfController.GetFriendById(SaveLoadController.SaveState.ID);
            playerAvatarData.helpBadges = AvatarDataProvider.GetBadgesForPlayer(ReferenceHolder.Get().inGameFriendsProvider.GetFriendById(userID));
            // Badges come from the record for the visited userID, while the frame comes from
            // currentIGF.
            playerAvatarData.playerFrame = AvatarDataProvider.GetFrame(currentIGF);

            SetDefaultAvatar();
            visitingData.VisitedPlayerAvatarData = playerAvatarData;
            visitingData.OnLikeButtonClick = Follow;
            // CanInvite is tested first because IsRequestSentToMe and IsRequestSentByMe
            // dereference currentIGF and need it non-null. A record that can be neither accepted
            // nor revoked falls through to the accepted view.
            if (CanInvite())
            {
                SetOnFriendButtonClick(InviteFriend, InviteButtonUI.ButtonViewType.invite);
            }
            else if (IsRequestSentToMe())
            {
                SetOnFriendButtonClick(AcceptFriend, InviteButtonUI.ButtonViewType.invitedMe);
            }
            else if (IsRequestSentByMe())
            {
                SetOnFriendButtonClick(RevokeRejectFriend, InviteButtonUI.ButtonViewType.invitedByMe);
            }
            else
            {
                SetOnFriendButtonClick(RemoveFriend, InviteButtonUI.ButtonViewType.accepted);
            }
            // Once the Facebook lookup has completed, its login replaces the hospital name set in
            // Open on every rebuild.
            if (isFacebookDataDownloaded)
            {
                SetFBLogin(fbName);
            }
            hostBar.SetVisitingPanel(visitingData);
            hostBar.SetVisitingPanelActive(true);
        }
        private bool IsRequestSentByMe()
        {
            return currentIGF.InGameFriendData.CanIRevoke();
        }
        private bool IsRequestSentToMe()
        {
            return currentIGF.InGameFriendData.CanIAccept();
        }
        private bool CanInvite()
        {
            return (currentIGF == null);
        }
        /// <summary>
        /// Bound to the friend button when the current player sent a pending request. Confirming in
        /// the popup revokes it through RejectFriend and shows the canceled message at once,
        /// without waiting for the result.
        /// </summary>
        private void RevokeRejectFriend()
        {
            UnityAction acceptFriend = () =>
            {
                RejectFriend();
                MessageController.instance.ShowMessage(ScriptLocalization.Get(MAILBOX_REQUEST_CANCELED));
            };
            FriendshipManagementInitializer acceptRejectUIControl = UIManager.onGetPanelReference(UiPanel.AcceptRejectPopup).GetComponent<FriendshipManagementInitializer>();
            acceptRejectUIControl.Initialize(currentIGF, acceptFriend, null, REQUEST_NAMBACK, REMOVE_REQUEST_BODY);
            UIManager.onShowPanel(UiPanel.AcceptRejectPopup);
        }
        private void InviteRejectFriend()
        {
            UnityAction acceptFriend = () =>
            {
                RejectFriend();
                MessageController.instance.ShowMessage(ScriptLocalization.Get(REQUEST_DENIED));
            };
            FriendshipManagementInitializer acceptRejectUIControl = UIManager.onGetPanelReference(UiPanel.AcceptRejectPopup).GetComponent<FriendshipManagementInitializer>();
            acceptRejectUIControl.Initialize(currentIGF, acceptFriend, null, REQUEST_NAMBACK, REQUEST_BODY);
            UIManager.onShowPanel(UiPanel.AcceptRejectPopup);
        }

        /// <summary>
        /// Bound when the friendship is in the accepted state. The popup uses the unfriend texts
        /// and has no reject action, and confirming goes through the same RevokeInviteSentByMe call
        /// as the other reject paths.
        /// </summary>
        private void RemoveFriend()
        {
            UnityAction acceptFriend = () =>
            {
                RejectFriend();
            };
            FriendshipManagementInitializer acceptRejectUIControl = UIManager.onGetPanelReference(UiPanel.AcceptRejectPopup).GetComponent<FriendshipManagementInitializer>();
            acceptRejectUIControl.Initialize(currentIGF, acceptFriend, null, REMOVE_NAMBACK, REMOVE_BODY);
            UIManager.onShowPanel(UiPanel.AcceptRejectPopup);
        }

        /// <summary>
        /// Shared by every revoke, reject and remove path. On success the bar is rebuilt so the
        /// friend button shows the new state; on failure only an error is logged.
        /// </summary>
        private void RejectFriend()
        {
            igfController.RevokeInviteSentByMe(currentIGF, SetHostBar, IndicateFriendFailure);
        }

        /// <summary>
        /// Shows the sent message before the invitation call returns, then reports the send with
        /// the player's current level. The invitation is sent for the saved state's ID, and a
        /// failed send only logs through IndicateFriendFailure.
        /// </summary>
        private void InviteFriend()
        {
            MessageController.instance.ShowMessage(ScriptLocalization.Get(REQUEST_SENT));
            igfController.SendInvitation(SaveLoadController.SaveState.ID, SetHostBar, IndicateFriendFailure);

            TenjinController.instance.ReportSendInvite(GameState.Get().actualLevel);
        }

        /// <summary>
        /// Bound when the visited player's request is waiting for this player's answer. The popup
        /// offers both actions: accept calls AcceptInvite and reports the acceptance with the
        /// current level, and reject goes through RejectFriend.
        /// </summary>
        private void AcceptFriend()
        {
            UnityAction acceptFriend = () =>
            {
                igfController.AcceptInvite(currentIGF, SetHostBar, IndicateFriendFailure);
                MessageController.instance.ShowMessage(ScriptLocalization.Get(REQUEST_ACCEPTED));

                TenjinController.instance.ReportAcceptFirend(GameState.Get().actualLevel);
            };
            UnityAction rejectFriend = () =>
            {
                RejectFriend();
            };
            FriendshipManagementInitializer acceptRejectUIControl = UIManager.onGetPanelReference(UiPanel.AcceptRejectPopup).GetComponent<FriendshipManagementInitializer>();
            acceptRejectUIControl.Initialize(currentIGF, acceptFriend, rejectFriend, REQUEST_NAMBACK, REQUEST_BODY);
            UIManager.onShowPanel(UiPanel.AcceptRejectPopup);
        }

        private void IndicateFriendFailure(Exception ex)
        {
            Debug.LogError("Friend failure " + ex.Message);
        }

        /// <summary>
        /// Runs only when a Facebook account is connected, and chains two cache lookups: the public
        /// save for userID, then the Facebook profile for that save's FacebookID. A save without a
        /// FacebookID ends the chain with no change.
        /// </summary>
        private void TryToShowFBAvatar()
        {
            if (AccountManager.Instance.IsFacebookConnected)
            {
                // Captured so the inner callback can tell whether Open has since run for another
                // player. For example, if A is opened and then B before A's profile arrives,
                // userID is B and A's result is dropped.
                string requestedID = userID;
                CacheManager.GetPublicSaveById(userID, save =>
                {
                    if (!string.IsNullOrEmpty(save.FacebookID))
                    {
                        CacheManager.GetUserDataByFacebookID(save.FacebookID,
                            (login, avatar) =>
                            {
                                if (requestedID != userID)
                                {
                                    return;
                                }
                                if (avatar != null)
                                {
                                    playerAvatarData.playerAvatar = avatar;
                                }
                                // With a friend record, the login is shown right away and the
                                // avatar is also written to the record, which lets
                                // SetDefaultAvatar's last branch pick it up.
                                if (currentIGF != null)
                                {
                                    if (!string.IsNullOrEmpty(login))
                                    {
                                        SetFBLogin(login);
                                    }
                                    if (avatar != null)
                                    {
                                        currentIGF.Avatar = avatar;
                                    }
                                }
                                // Stored even when avatar or login came back null;
                                // SetDefaultAvatar and SetHostBar decide on each rebuild which one
                                // to show.
                                this.isFacebookDataDownloaded = true;
                                this.fbAvatar = avatar;
                                this.fbName = login;
                                SetHostBar();
                            },
                            ex =>
                            {
                                Debug.LogError(ex.Message);
                            }, true);
                    }
                },
                ex =>
                {
                    Debug.LogError(ex.Message);
                }, false);
            }
        }

        /// <summary>
        /// Without a friend record, uses the Facebook avatar if one was downloaded, else the
        /// default. With a record, uses the Facebook avatar only while the record still holds the
        /// default avatar, otherwise the record's own avatar. For example, a friend whose record
        /// avatar is the default but whose Facebook avatar arrived shows the Facebook one.
        /// </summary>
        private void SetDefaultAvatar()
        {
            if (currentIGF == null)
            {
                if (isFacebookDataDownloaded && fbAvatar != null)
                {
                    playerAvatarData.playerAvatar = fbAvatar;
                }
                else
                {
                    playerAvatarData.playerAvatar = ResourcesHolder.Get().frameData.defaultAvatar;
                }
            }
            else if (isFacebookDataDownloaded && fbAvatar != null && currentIGF.Avatar == ResourcesHolder.Get().frameData.defaultAvatar)
            {
                playerAvatarData.playerAvatar = fbAvatar;
            }
            else
            {
                playerAvatarData.playerAvatar = currentIGF.Avatar;
            }
        }

        private void SetFBLogin(string login)
        {
            visitingData.VisitedPlayerName = login;
        }

        private void SetHospitalName()
        {
            visitingData.VisitedPlayerName = hospitalName;
        }

        /// <summary>
        /// The null check covers Close being called before any Open, when hostBar was never
        /// fetched.
        /// </summary>
        public void Close()
        {
            if (hostBar != null)
            {
                hostBar.SetVisitingPanelActive(false);
            }
        }

        public bool IsFollowing() {
            return FriendsController.Instance.IsFollowing(userID);
        }

        private void CheckFollowingStatus()
        {
            // Only the success callback changes state. It passes false to LikeButtonDisable, so no
            // floating message appears for a status the player didn't change.
            FriendsController.Instance.IsFollowing(userID, () => {
                isFollowing = true;
                visitingData.ShowLikeCheckmark = true;
                LikeButtonDisable(false);
                SetHostBar();
            }, ex => {
                // The error callback may receive a null exception, which is ignored.
                if (ex != null) {
                    Debug.LogError(ex.Message);
                }
            });
        }

        /// <summary>
        /// Turns on the likes count and, when showFloat is true, shows a floating message whose
        /// number is picked by isFollowing: one number for following, another for not.
        /// </summary>
        private void LikeButtonDisable(bool showFloat = true) {
            visitingData.ShowLikesCount = true;
            if (showFloat) {
                MessageController.instance.ShowMessage( isFollowing ? 42 : 43 );
            }
        }

        /// <summary>
        /// Same message choice as LikeButtonDisable, but ShowLikesCount is left as it is. Used
        /// after a successful follow.
        /// </summary>
        private void RefreshLikeButtonState(bool showFloat = true) {
            if (showFloat) {
                MessageController.instance.ShowMessage( isFollowing ? 42 : 43 );
            }
        }

        /// <summary>
        /// Toggles following for the visited player and is wired as the like button's click in
        /// SetHostBar, but does nothing for the wiseID player. A loader covers the request and is
        /// closed in both callbacks. Fields change only on success, so a failed call leaves
        /// isFollowing and the checkmark as they were.
        /// </summary>
        public void Follow() {
            if (string.IsNullOrEmpty(userID)) {
                Debug.LogWarning("HostBar userID is empty, should not happen - check this.");
                return;
            }

            if (!isWise)
            {
                if (isFollowing)
                {
                    LoaderController.ShowLoader();
                    FriendsController.Instance.RemoveFromFollowing(userID, () =>
                    {
                        LoaderController.CloseLoader();
                        isFollowing = false;
                        visitingData.ShowLikeCheckmark = false;
                        LikeButtonDisable();
                        SetHostBar();
                    }, ex =>
                    {
                        LoaderController.CloseLoader();
                        Debug.LogError(ex.Message);
                    });
                }
                else
                {
                    LoaderController.ShowLoader();
                    FriendsController.Instance.AddToFollowing(userID, () =>
                    {
                        LoaderController.CloseLoader();
                        isFollowing = true;
                        visitingData.ShowLikeCheckmark = true;
                        RefreshLikeButtonState();
                        SetHostBar();
                    }, ex =>
                    {
                        LoaderController.CloseLoader();
                        Debug.LogError(ex.Message);
                    });
                }
            }
        }

        /// <summary>
        /// The requested view and action are written first, then overridden for the wiseID player,
        /// whose button always shows the accepted view, has no click action and gets the gray
        /// material.
        /// </summary>
        public void SetOnFriendButtonClick(UnityAction action, InviteButtonUI.ButtonViewType type)
        {
            visitingData.InviteButtonViewType = type;
            visitingData.OnInviteButtonClick = action;
            if (isWise)
            {
                visitingData.InviteButtonViewType = InviteButtonUI.ButtonViewType.accepted;
                visitingData.OnInviteButtonClick = null;
                visitingData.grayMaterial = grayScale;
            }
        }
    }
}
