/*
 * Revokes the invitation for the given follower's save ID through the Dynamo connector and
 * forwards the outcome to the caller's delegates; no loader is shown.
 */
using System;
using UnityEngine.UI;

namespace Hospital
{
    public class RevokeInvitationUseCase : BaseFriendUseCase
    {
        public override void Execute(IFollower revoked, OnSuccess onSuccess, OnFailure onFailure)
        {
            InGameFriendsDynamoConnector.Instance.RevokeInvitation(revoked.SaveID,
           () =>
           {
               GlobalDelegatCaller.CallSucces(onSuccess);
           },
           (Exception ex) =>
           {
               GlobalDelegatCaller.CallOnFailure(onFailure, ex);
           });
        }
    }
}
