/*
 * Loads the friendship records for the current player's save ID and turns them, through
 * CreateFriends, into followers with public saves attached; connector errors go straight to
 * onFailure.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hospital
{
    public class GetInGameFriendsUseCase : BaseFriendUseCase
    {
        public override void Execute(OnSuccessList onSuccess, OnFailure onFailure)
        {
            InGameFriendsDynamoConnector.Instance.GetFriendships(CognitoEntry.saveID,
              (List<InGameFriendModel> list) =>
              {
                  CreateFriends(list, onSuccess, onFailure);
              },
              (System.Exception ex) =>
              {
                  GlobalDelegatCaller.CallOnFailure(onFailure, ex);
              });
        }

    }
}
