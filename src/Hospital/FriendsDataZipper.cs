using System.Collections.Generic;

namespace Hospital
{
    /// <summary>
    /// Joins the player's Facebook friends and accepted in-game friends into one list without
    /// repeats (a player who is both keeps their Facebook entry, given the in-game friendship),
    /// rebuilt whenever either source changes, and filters the random proposals of the find-friends
    /// screen against the player's friendships.
    /// </summary>
    public static class FriendsDataZipper
    {
        private static List<IFollower> fbAndInGameFriends = new List<IFollower>();

        /// <summary>
        /// Follows both friend sources and reads the player's in-game friendships.
        /// </summary>
        public static void Intialize()
        {
            InGameFriendsProvider.OnInGameFriendsChange -= ZipFbInGameFriends;
            InGameFriendsProvider.OnInGameFriendsChange += ZipFbInGameFriends;
            AccountManager.OnFacebookFriendsUpdate -= ZipFbInGameFriends;
            AccountManager.OnFacebookFriendsUpdate += ZipFbInGameFriends;

            InGameFriendsProvider provider = GetProvider();
            if (provider != null)
            {
                provider.RefreshFriends();
            }
        }

        public static void ZipFbInGameFriends()
        {
            List<IFollower> zipped = new List<IFollower>();
            InGameFriendsProvider provider = GetProvider();

            if (AccountManager.Instance != null && AccountManager.Instance.FbFriends != null)
            {
                foreach (IFollower fbFriend in AccountManager.Instance.FbFriends)
                {
                    if (fbFriend == null || zipped.Exists(f => f.SaveID == fbFriend.SaveID))
                    {
                        continue;
                    }
                    IFollower inGame = provider != null ? provider.GetFriendById(fbFriend.SaveID) : null;
                    if (inGame != null && fbFriend.InGameFriendData == null)
                    {
                        fbFriend.InGameFriendData = inGame.InGameFriendData;
                    }
                    zipped.Add(fbFriend);
                }
            }

            if (provider != null)
            {
                foreach (IFollower friend in provider.GetInGameFriends())
                {
                    if (!zipped.Exists(f => f.SaveID == friend.SaveID))
                    {
                        zipped.Add(friend);
                    }
                }
            }

            fbAndInGameFriends = zipped;
        }

        public static List<IFollower> GetFbAndInGameFriends()
        {
            return fbAndInGameFriends;
        }

        public static List<IFollower> GetFbAndIGFWithoutWise()
        {
            return fbAndInGameFriends.FindAll(f => f.SaveID != CognitoEntry.wiseID);
        }

        /// <summary>
        /// The proposals worth showing: not the player, not the mentor, not a friend already and not
        /// a player whose invitation waits in the mailbox. A proposal the player already invited
        /// gets that invitation, so it shows as pending.
        /// </summary>
        public static List<IFollower> FilterRandom(List<IFollower> randoms)
        {
            List<IFollower> filtered = new List<IFollower>();
            InGameFriendsProvider provider = GetProvider();
            foreach (IFollower random in randoms)
            {
                if (random == null || string.IsNullOrEmpty(random.SaveID) || random.SaveID == CognitoEntry.saveID
                    || random.SaveID == CognitoEntry.wiseID || filtered.Exists(f => f.SaveID == random.SaveID))
                {
                    continue;
                }
                IFollower friendship = provider != null ? provider.GetFriendById(random.SaveID) : null;
                random.InGameFriendData = friendship != null ? friendship.InGameFriendData : null;
                if (friendship != null && (random.InGameFriendData == null || !random.InGameFriendData.CanIRevoke()))
                {
                    continue;
                }
                filtered.Add(random);
            }
            return filtered;
        }

        private static InGameFriendsProvider GetProvider()
        {
            ReferenceHolder holder = ReferenceHolder.Get(true);
            return holder != null ? holder.inGameFriendsProvider : null;
        }
    }
}
