using System;

namespace Hospital
{
    /// <summary>
    /// The player's own friend code (asked from the friend-code service once, then kept in the game
    /// state) and the finding of a friend by their code. Results are announced through the static
    /// events, which the find-friends screen and the paste-code popup follow.
    /// </summary>
    public class PersonalFriendCodeProvider
    {
        public static event Action OnPersonalFriendCodeGet;
        public static event Action OnFailPersonalFriendCodeGet;
        public static event Action OnFollowerGet;
        public static event Action OnFollowerFailGet;

        private readonly GetPersonalFriendCodeUseCase personalFriendCodeUseCase = new GetPersonalFriendCodeUseCase();
        private readonly GetFollowerByCodeUseCase followerByCodeUseCase = new GetFollowerByCodeUseCase();

        private IFollower recentlyAddedFriend;

        /// <summary>
        /// Puts the code into GameState.PersonalFriendCode, then announces it.
        /// </summary>
        public void GetPersonalFriendCode()
        {
            personalFriendCodeUseCase.Execute((string code) =>
            {
                Raise(OnPersonalFriendCodeGet);
            }, (Exception ex) =>
            {
                UnityEngine.Debug.LogWarning("Friend code not read: " + (ex != null ? ex.Message : "unknown error"));
                Raise(OnFailPersonalFriendCodeGet);
            });
        }

        /// <summary>
        /// Finds the player who owns the code and makes them the player's friend; the friend is then
        /// kept for GetRecentlyAddedFriend and announced.
        /// </summary>
        public void GetFollowerByFriendCode(string code)
        {
            followerByCodeUseCase.Execute(code, (string saveID) =>
            {
                IFollower friend = ReferenceHolder.Get().inGameFriendsProvider.GetFriendById(saveID);
                if (friend != null)
                {
                    recentlyAddedFriend = friend;
                    Raise(OnFollowerGet);
                    return;
                }
                InGameFriend found = new InGameFriend(saveID);
                CacheManager.GetPublicSaveById(saveID, (PublicSaveModel publicSave) =>
                {
                    found.SetSave(publicSave);
                    recentlyAddedFriend = found;
                    Raise(OnFollowerGet);
                }, (Exception ex) =>
                {
                    Raise(OnFollowerFailGet);
                });
            }, (Exception ex) =>
            {
                Raise(OnFollowerFailGet);
            });
        }

        public IFollower GetRecentlyAddedFriend()
        {
            return recentlyAddedFriend;
        }

        private static void Raise(Action handlers)
        {
            if (handlers != null)
            {
                handlers();
            }
        }
    }
}
