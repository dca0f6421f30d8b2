/*
 * Sends an invitation record, then turns the record the connector returns into a follower through
 * CreateFriend, which loads its public save before reporting success.
 */
using System;

namespace Hospital
{
    public class SendInvitationUseCase : BaseFriendUseCase
    {
        public override void Execute(InGameFriendModel invitingModel, OnSuccessFollower onSuccess, OnFailure onFailure)
        {
            InGameFriendsDynamoConnector.Instance.SendInvitation(invitingModel,(InGameFriendModel item)=> 
            {
                CreateFriend(item, onSuccess, onFailure);
            }, (Exception ex) =>
             {
                 if (onFailure != null)
                 {
                     onFailure(ex);
                 }
             });
        }
    }
}
