/*
 * Supplies the random friend list and fetches new IDs from the REST connector only when the stored
 * timestamp has fallen behind server time. Otherwise it reuses the followers this instance cached
 * earlier, or rebuilds them from the stored IDs. The callbacks are kept in fields because OnIdsGet
 * runs later as a connector callback.
 */
using System;
using System.Collections.Generic;

namespace Hospital
{
    public class GetInGameRandomFriendsUseCase : BaseFriendUseCase
    {
        OnSuccessList onSuccesslist;
        List<IFollower> CachedFollowers;
        OnFailure onFailure;

        public override void Execute(OnSuccessList onSuccess, OnFailure onFailure)
        {
            onSuccesslist = onSuccess;

            this.onFailure = onFailure;

            if (IsUpdateRequired())
            {
                InGameFriendsRestConnector.Instance.GetRandomFriendsIds(new InGameFriendsRestConnector.OnSuccess(OnIdsGet), onFailure, true);
            }
            else if (CachedFollowers != null)
            {
                onSuccesslist(FriendsDataZipper.FilterRandom(CachedFollowers));
            }
            else
            {
                OnIdsGet(GameState.Get().RandomFriendsIds,false);
            }
        }

        bool IsUpdateRequired()
        {
            // Example: with a timestamp of 4600 and a server time of 4601 the IDs are fetched
            // again; at 4600 the stored data is still used.
            return (GameState.Get().RandomFriendsTimestamp <Convert.ToInt32(ServerTime.getTime()));
        }


        protected override List<IFollower> OnSavesGetAdditional(List<IFollower> followers)
        {
           
            CachedFollowers = followers;

            return FriendsDataZipper.FilterRandom(followers);
        }

        private void OnIdsGet(List<string> ids,bool forceUpdate)
        {
            if (forceUpdate)
            {
                GameState.Get().RandomFriendsIds = ids;
                // The next refresh is set to now plus the reload interval: a server time of 1000
                // with an interval of 3600 gives 4600.
                GameState.Get().RandomFriendsTimestamp = Convert.ToInt32(ServerTime.getTime()) + BundleManager.RandomFriendsReload();
                SaveDynamoConnector.Instance.InstantSave();
            }

            
            CreateRandomFriends(ids, onSuccesslist, onFailure);
        }
    }
}
