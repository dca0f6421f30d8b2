/*
 * Resolves a personal friend code to a save ID and reports that ID through onsucces. If the ID is
 * not already an accepted friend, a friendship acceptance is sent first and success waits for it.
 * Either failure reaches onFailure with a null exception.
 */
using System;

namespace Hospital
{
    public class GetFollowerByCodeUseCase
    {
        public void Execute(string code,
            PersonalFriendCodeConnector.OnSuccessFriendFind onsucces,
            OnFailure onFailure)
        {

            PersonalFriendCodeConnector.Instance.GetIdByCode(code, (string saveId) =>
            {
                if (IsAlreadyFriend(saveId))
                {
                    onsucces(saveId);
                }
                else
                {
                    ReferenceHolder.Get().inGameFriendsProvider.SendFriendshipAcceptance(saveId, () =>
                    {
                        onsucces(saveId);
                    }, (Exception ex) =>
                    {
                        GlobalDelegatCaller.CallOnFailure(onFailure, null);
                    }) ;
                }
            }, (Exception ex) =>
            {
                GlobalDelegatCaller.CallOnFailure(onFailure, null);
            });
        }

        bool IsAlreadyFriend(string saveId)
        {
            // Returns true only when the provider knows this ID and its record is marked Accepted;
            // an unknown ID counts as not a friend.
            if (ReferenceHolder.Get().inGameFriendsProvider.GetFriendById(saveId) == null)
            {
                return false;
            }

            return ReferenceHolder.Get().inGameFriendsProvider.GetFriendById(saveId).InGameFriendData.Accepted;
        }
    }
}
