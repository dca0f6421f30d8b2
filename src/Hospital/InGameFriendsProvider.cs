using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// The player's in-game friendships: accepted friends and open invitations both ways, each with
    /// its public save. Every change (a load, an invitation sent, accepted or taken back) is
    /// announced through OnInGameFriendsChange.
    /// </summary>
    public class InGameFriendsProvider
    {
        public static event Action OnInGameFriendsChange;

        private List<IFollower> friendships = new List<IFollower>();

        private readonly BaseFriendUseCase getFriendsUseCase = new GetInGameFriendsUseCase();
        private readonly BaseFriendUseCase sendInvitationUseCase = new SendInvitationUseCase();
        private readonly BaseFriendUseCase acceptUseCase = new AcceptInGameFriendUseCase();
        private readonly BaseFriendUseCase revokeUseCase = new RevokeInvitationUseCase();

        /// <summary>
        /// Reads the player's friendships again; invitations whose time ran out are left out.
        /// </summary>
        public void RefreshFriends(OnSuccess onSuccess = null, OnFailure onFailure = null)
        {
            if (string.IsNullOrEmpty(CognitoEntry.saveID) || InGameFriendsDynamoConnector.Instance == null)
            {
                GlobalDelegatCaller.CallOnFailure(onFailure, new Exception("No save or connection to read friends"));
                return;
            }

            getFriendsUseCase.Execute((List<IFollower> list) =>
            {
                friendships = list.FindAll(f => f.InGameFriendData == null || !f.InGameFriendData.IsExpired);
                NotifyChange();
                GlobalDelegatCaller.CallSucces(onSuccess);
            }, (Exception ex) =>
            {
                Debug.LogWarning("In-game friends not read: " + (ex != null ? ex.Message : "unknown error"));
                GlobalDelegatCaller.CallOnFailure(onFailure, ex);
            });
        }

        /// <summary>
        /// The accepted friends.
        /// </summary>
        public List<IFollower> GetInGameFriends()
        {
            return friendships.FindAll(f => f.InGameFriendData != null && f.InGameFriendData.Accepted);
        }

        /// <summary>
        /// Open invitations other players sent to the player.
        /// </summary>
        public List<IFollower> GetPendingInvitationsSendByOthers()
        {
            return friendships.FindAll(f => f.InGameFriendData != null && f.InGameFriendData.CanIAccept());
        }

        /// <summary>
        /// The friendship (accepted or open) with the player of this save; null when there is none.
        /// </summary>
        public IFollower GetFriendById(string saveID)
        {
            return friendships.Find(f => f.SaveID == saveID);
        }

        public void SendInvitation(string saveID, OnSuccess onSuccess, OnFailure onFailure)
        {
            InGameFriendModel invitation = new InGameFriendModel(CognitoEntry.saveID, saveID, CognitoEntry.saveID);
            sendInvitationUseCase.Execute(invitation, (IFollower follower) =>
            {
                Replace(follower);
                NotifyChange();
                GlobalDelegatCaller.CallSucces(onSuccess);
            }, onFailure);
        }

        public void AcceptInvite(IFollower follower, OnSuccess onSuccess, OnFailure onFailure)
        {
            acceptUseCase.Execute(follower, () =>
            {
                Replace(follower);
                NotifyChange();
                GlobalDelegatCaller.CallSucces(onSuccess);
            }, onFailure);
        }

        /// <summary>
        /// Ends the friendship with this follower, whatever its state: an invitation sent is taken
        /// back, one received is rejected, an accepted friend is removed.
        /// </summary>
        public void RevokeInviteSentByMe(IFollower follower, OnSuccess onSuccess, OnFailure onFailure)
        {
            revokeUseCase.Execute(follower, () =>
            {
                friendships.RemoveAll(f => f.SaveID == follower.SaveID);
                NotifyChange();
                GlobalDelegatCaller.CallSucces(onSuccess);
            }, onFailure);
        }

        /// <summary>
        /// Makes the player and the owner of this save friends at once (the code the player typed
        /// counts as their consent), then reads the friendships again.
        /// </summary>
        public void SendFriendshipAcceptance(string saveID, OnSuccess onSuccess, OnFailure onFailure)
        {
            InGameFriendModel friendship = new InGameFriendModel(CognitoEntry.saveID, saveID, saveID);
            InGameFriendsDynamoConnector.Instance.AcceptInvitation(friendship, () =>
            {
                RefreshFriends(onSuccess, onFailure);
            }, onFailure);
        }

        private void Replace(IFollower follower)
        {
            friendships.RemoveAll(f => f.SaveID == follower.SaveID);
            friendships.Add(follower);
        }

        private static void NotifyChange()
        {
            if (OnInGameFriendsChange != null)
            {
                OnInGameFriendsChange();
            }
        }
    }
}
