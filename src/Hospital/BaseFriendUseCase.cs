/*
 * Base for the friend use cases: it turns friendship records or bare save IDs into IFollower
 * objects, fills them with public saves fetched through CacheManager, and reports through the
 * caller's success or failure delegate. Derived classes override one of the three Execute
 * overloads and fetch records from a connector. They then call CreateFriend, CreateFriends or
 * CreateRandomFriends, and the last two both end in GetBatchSaves. OnSavesGetAdditional is the
 * hook a derived class can use to reshape the random list before saves are requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Hospital
{
    public class BaseFriendUseCase
    {
        public delegate void OnSuccessList(List<IFollower> list);
        public delegate void OnSuccessFollower(IFollower item);

        public virtual void Execute(OnSuccessList onSuccess, OnFailure onFailure)
        {
            LoaderController.ShowLoader();
            onSuccess += (List<IFollower> list) =>
            {
                LoaderController.CloseLoader();
            };

            onFailure += (e) =>
            {
                LoaderController.CloseLoader();
            };

        }

        public virtual void Execute(IFollower revoked, OnSuccess onSuccess, OnFailure onFailure)
        {
            LoaderController.ShowLoader();

            onSuccess += () =>
            {
                LoaderController.CloseLoader();
            };

            onFailure += (e) =>
            {
                LoaderController.CloseLoader();
            };

        }

        public virtual void Execute(InGameFriendModel model, OnSuccessFollower onSuccess, OnFailure onFailure)
        {
            LoaderController.ShowLoader();

            onSuccess += (item) =>
            {
                LoaderController.CloseLoader();
            };

            onFailure += (e) =>
            {
                LoaderController.CloseLoader();
            };
        }

        /// <summary>
        /// Wraps one friendship record in an InGameFriend keyed by its SaveID and reports it only
        /// after its public save has been loaded and attached.
        /// </summary>
        protected void CreateFriend(InGameFriendModel model, OnSuccessFollower onSuccess, OnFailure onFailure)
        {
            // A null record fails at once, before the loader is shown, so there is no loader to
            // close.
            if (model == null)
            {
                GlobalDelegatCaller.CallOnFailure(onFailure, new Exception("can't create friend"));

                return;
            }

            LoaderController.ShowLoader();

            // Appending these handlers makes the combined delegates non-null, so the loader closes
            // even when the caller passed null; the caller's own handler, added earlier, runs
            // first.
            onSuccess += (IFollower item) =>
            {
                LoaderController.CloseLoader();
            };

            onFailure += (e) =>
            {
                LoaderController.CloseLoader();
            };


            IFollower user = new InGameFriend(model.SaveID);
            user.InGameFriendData = model;

            CacheManager.GetPublicSaveById(model.SaveID, (PublicSaveModel publicSave) =>
            {
                user.SetSave(publicSave);
                if (onSuccess != null)
                {
                    onSuccess(user);
                }
            },
            (Exception ex) =>
            {
                if (onFailure != null)
                {
                    onFailure(ex);
                }

            }, false);
        }

        protected void CreateFriends(List<InGameFriendModel> models, OnSuccessList onSuccess, OnFailure onFailure)
        {
            // An empty list succeeds straight away with a new empty list and makes no save
            // request.
            if (models.Count == 0)
            {
                if (onSuccess != null)
                {
                    onSuccess(new List<IFollower>());
                }
                return;
            }

            List<IFollower> users = new List<IFollower>();

            foreach (InGameFriendModel model in models)
            {
                IFollower item = new InGameFriend(model.SaveID);
                item.InGameFriendData = model;
                users.Add(item);
            }


            GetBatchSaves(onSuccess, onFailure, users);
        }

        protected void CreateRandomFriends(List<string> ids, OnSuccessList onSuccess, OnFailure onFailure)
        {
            if (ids.Count == 0)
            {
                if (onSuccess != null)
                {
                    onSuccess(new List<IFollower>());
                }
                return;
            }

            List<IFollower> users = new List<IFollower>();

            foreach (string id in ids)
            {
                IFollower item = new InGameFriend(id);

                users.Add(item);
            }

            // The full ID list is stored before the hook below can shorten the followers list.
            SaveLoadController.SaveState.RandomFriendsIds = ids;

            // The hook runs before any save is fetched, and saves are requested only for the
            // followers it returns.
            users = OnSavesGetAdditional(users);

            GetBatchSaves(onSuccess, onFailure, users);
        }




        protected void GetBatchSaves(OnSuccessList onSuccess, OnFailure onFailure, List<IFollower> list)
        {
            // Every IFollower in the list must also be a CacheManager.IGetPublicSave, or the cast
            // throws when ToList runs.
            CacheManager.BatchPublicSavesWithResults(list.
                Cast<CacheManager.IGetPublicSave>().ToList(), (List<PublicSaveModel> publicSaves) =>
                {
                    // Each follower takes the first save whose SaveID matches; followers without a
                    // match get no save but stay in the list. Example: followers A, B, C with
                    // saves C, A give A and C their saves, and all three are returned in the order
                    // A, B, C.
                    for (int i = 0; i < list.Count; i++)
                    {
                        for (int j = 0; j < publicSaves.Count; j++)
                        {
                            if (list[i].GetSaveID() == publicSaves[j].SaveID)
                            {
                                list[i].SetSave(publicSaves[j]);
                                break;
                            }
                        }
                    }

                    if (onSuccess != null)
                    {
                        onSuccess(list);
                    }
                },
                (Exception ex) =>
                {
                    GlobalDelegatCaller.CallOnFailure(onFailure, ex);
                }
                , false);
        }

        /// <summary>
        /// The default hook returns the list unchanged.
        /// </summary>
        protected virtual List<IFollower> OnSavesGetAdditional(List<IFollower> followers)
        {
            return followers;
        }
    }
}
