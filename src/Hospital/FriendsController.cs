using System;
using System.Collections.Generic;
using Amazon.DynamoDBv2.DataModel;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// The players the player likes (follows). A like is stored twice: in FollowingList2 under the
    /// player (whom they follow) and in FollowersList2 under the liked player (who follows them).
    /// The liked players, with their public saves, are kept in likedFollowers once downloaded; a
    /// like added or removed changes that list and is announced through OnLikedRefresh.
    /// </summary>
    public class FriendsController : AWSConnector
    {
        public static event Action OnLikedRefresh;

        public List<IFollower> likedFollowers = new List<IFollower>();

        private static FriendsController instance;

        private readonly HashSet<string> followingIds = new HashSet<string>();
        private bool followingsDownloaded;

        /// <summary>
        /// The controller of the scene; one is made when the scene has none.
        /// </summary>
        public static FriendsController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("FriendsController").AddComponent<FriendsController>();
                }
                return instance;
            }
        }

        private void Awake()
        {
            if (instance != null && instance != this)
            {
                Debug.LogWarning("Multiple instances of FriendsController were found!");
                Destroy(this);
                return;
            }
            instance = this;
            // The likes are read with the signed-in player's credentials.
            IsOnMainScene = true;
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        /// <summary>
        /// Whether the player likes this save, as far as the likes read so far tell.
        /// </summary>
        public bool IsFollowing(string saveID)
        {
            return saveID != null && followingIds.Contains(saveID);
        }

        /// <summary>
        /// Asks the table whether the player likes this save: onSuccess when so, onFailure (with a
        /// null exception when the like is simply not there) otherwise.
        /// </summary>
        public void IsFollowing(string saveID, OnSuccess onSuccess, OnFailure onFailure)
        {
            Context.LoadAsync<FollowingModel>(CognitoEntry.saveID, saveID, result =>
            {
                if (result.Exception != null)
                {
                    GlobalDelegatCaller.CallOnFailure(onFailure, result.Exception);
                    return;
                }
                if (result.Result == null)
                {
                    GlobalDelegatCaller.CallOnFailure(onFailure, null);
                    return;
                }
                followingIds.Add(saveID);
                GlobalDelegatCaller.CallSucces(onSuccess);
            });
        }

        public bool IsFollowingsDownloaded()
        {
            return followingsDownloaded;
        }

        /// <summary>
        /// Reads every player the player likes, with their public saves, into likedFollowers.
        /// </summary>
        public void GetFollowingsQuery(OnSuccess onSuccess, OnFailure onFailure)
        {
            Context.QueryAsync<FollowingModel>(CognitoEntry.saveID, search =>
            {
                if (search.Exception != null)
                {
                    GlobalDelegatCaller.CallOnFailure(onFailure, search.Exception);
                    return;
                }
                search.Result.GetRemainingAsync(result =>
                {
                    if (result.Exception != null)
                    {
                        GlobalDelegatCaller.CallOnFailure(onFailure, result.Exception);
                        return;
                    }
                    List<IFollower> followers = new List<IFollower>();
                    foreach (FollowingModel following in result.Result ?? new List<FollowingModel>())
                    {
                        followers.Add(CreateFollower(following.SaveID));
                    }
                    AttachSaves(followers, () =>
                    {
                        followingIds.Clear();
                        foreach (IFollower follower in followers)
                        {
                            followingIds.Add(follower.SaveID);
                        }
                        likedFollowers = followers;
                        followingsDownloaded = true;
                        GlobalDelegatCaller.CallSucces(onSuccess);
                    }, onFailure);
                });
            });
        }

        public void AddToFollowing(string saveID, OnSuccess onSuccess, OnFailure onFailure)
        {
            FollowingModel following = new FollowingModel() { MeSaveID = CognitoEntry.saveID, SaveID = saveID };
            FollowerModel follower = new FollowerModel() { MeSaveID = saveID, SaveID = CognitoEntry.saveID };
            Both(done => Context.SaveAsync(following, r => done(r.Exception)), done => Context.SaveAsync(follower, r => done(r.Exception)), () =>
            {
                followingIds.Add(saveID);
                if (!likedFollowers.Exists(f => f.SaveID == saveID))
                {
                    IFollower liked = CreateFollower(saveID);
                    likedFollowers.Add(liked);
                    AttachSaves(new List<IFollower>() { liked }, RaiseLikedRefresh, null);
                }
                RaiseLikedRefresh();
                GlobalDelegatCaller.CallSucces(onSuccess);
            }, onFailure);
        }

        public void RemoveFromFollowing(string saveID, OnSuccess onSuccess, OnFailure onFailure)
        {
            Both(done => Context.DeleteAsync<FollowingModel>(CognitoEntry.saveID, saveID, r => done(r.Exception)),
                done => Context.DeleteAsync<FollowerModel>(saveID, CognitoEntry.saveID, r => done(r.Exception)), () =>
            {
                followingIds.Remove(saveID);
                likedFollowers.RemoveAll(f => f.SaveID == saveID);
                RaiseLikedRefresh();
                GlobalDelegatCaller.CallSucces(onSuccess);
            }, onFailure);
        }

        /// <summary>
        /// A liked player, with the in-game friendship the player has with them, if any.
        /// </summary>
        private static IFollower CreateFollower(string saveID)
        {
            IFollower follower = new InGameFriend(saveID);
            ReferenceHolder holder = ReferenceHolder.Get(true);
            IFollower friend = holder != null && holder.inGameFriendsProvider != null ? holder.inGameFriendsProvider.GetFriendById(saveID) : null;
            if (friend != null)
            {
                follower.InGameFriendData = friend.InGameFriendData;
            }
            return follower;
        }

        private static void AttachSaves(List<IFollower> followers, Action onDone, OnFailure onFailure)
        {
            List<CacheManager.IGetPublicSave> players = followers.ConvertAll(f => (CacheManager.IGetPublicSave)f);
            CacheManager.BatchPublicSavesWithResults(players, publicSaves =>
            {
                foreach (IFollower follower in followers)
                {
                    PublicSaveModel publicSave = publicSaves.Find(s => s.SaveID == follower.SaveID);
                    if (publicSave != null)
                    {
                        follower.SetSave(publicSave);
                    }
                }
                onDone();
            }, ex =>
            {
                GlobalDelegatCaller.CallOnFailure(onFailure, ex);
            });
        }

        /// <summary>
        /// Runs two table writes together; onSuccess when both succeeded, onFailure with the first
        /// error once both answered.
        /// </summary>
        private static void Both(Action<Action<Exception>> first, Action<Action<Exception>> second, Action onSuccess, OnFailure onFailure)
        {
            int answers = 0;
            Exception error = null;
            Action<Exception> done = ex =>
            {
                answers++;
                if (error == null)
                {
                    error = ex;
                }
                if (answers < 2)
                {
                    return;
                }
                if (error != null)
                {
                    GlobalDelegatCaller.CallOnFailure(onFailure, error);
                }
                else
                {
                    onSuccess();
                }
            };
            first(done);
            second(done);
        }

        private static void RaiseLikedRefresh()
        {
            if (OnLikedRefresh != null)
            {
                OnLikedRefresh();
            }
        }
    }
}
