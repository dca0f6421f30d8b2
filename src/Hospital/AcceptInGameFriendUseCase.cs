/*
 * Accepts the invitation stored in the follower's friendship data through the Dynamo connector and
 * forwards success or the exception to the caller's delegates.
 */
using System;
using UnityEngine.UI;

namespace Hospital
{
    public class AcceptInGameFriendUseCase : BaseFriendUseCase
    {
        public override void Execute(IFollower accepted, OnSuccess onSuccess, OnFailure onFailure)
        {
            InGameFriendsDynamoConnector.Instance.AcceptInvitation(accepted.InGameFriendData,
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
