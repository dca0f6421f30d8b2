/*
 * Holds one random-friends use case for its whole lifetime, so that use case's follower cache
 * lasts between loads. LoadRandomFriends shows the loader, closes it on either outcome, keeps the
 * latest list and raises a static event for success or failure; these events are shared by every
 * instance.
 */
using Hospital;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hospital
{
    public class InGameFriendsRandomProvider
    {
        public static event OnSuccess OnRandomsUpdate;
        public static event OnSuccess OnRandomsFail;

        List<IFollower> lastRefreshRandoms = new List<IFollower>();

        BaseFriendUseCase randomIgfUseCase;

        public InGameFriendsRandomProvider()
        {
            this.randomIgfUseCase = new GetInGameRandomFriendsUseCase();
        }

        public void LoadRandomFriends()
        {
            LoaderController.ShowLoader();
            randomIgfUseCase.Execute((List<IFollower> randomFollowers) =>

            {
                LoaderController.CloseLoader();
                lastRefreshRandoms = randomFollowers;
                OnRandomsUpdate?.Invoke();

            }, (Exception ex) =>
            {
                LoaderController.CloseLoader();
                OnRandomsFail?.Invoke();
                Debug.LogError(ex.Message);
            });
        }

        public List<IFollower> GetInGameRandomFriends()
        {
            // Returns an empty list until the first successful load.
            return lastRefreshRandoms;
        }
    }
}
