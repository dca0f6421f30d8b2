using System;
using System.Collections.Generic;
using Amazon.DynamoDBv2.DataModel;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// Plantation help requests in the HelpRequest table: one row per player (UserID, the save id)
    /// and plot (PlaceID, the plot's id). A player posts a row for a spent plot; a friend visiting
    /// marks it helped and signs it with their save id; the owner reads the helped rows, replants
    /// and deletes them. Reached through Instance, which Awake sets.
    /// </summary>
    public class HelpDynamoConnector : AWSConnector
    {
        public delegate void OnSuccessAction();
        public delegate void OnFailure(Exception ex);
        public delegate void OnHelpRequestsGet(List<HelpRequest> requests);

        private static HelpDynamoConnector instance;

        public static HelpDynamoConnector Instance
        {
            get
            {
                if (instance == null)
                {
                    Debug.LogWarning("There is no HelpDynamoConnector instance on scene!");
                }
                return instance;
            }
        }

        private void Awake()
        {
            if (instance != null && instance != this)
            {
                Debug.LogWarning("There are possibly multiple instances of HelpDynamoConnector on scene!");
            }
            instance = this;
        }

        /// <summary>
        /// Asks friends to help with the player's plot. The public save is marked too, so friends
        /// see that the plantation waits for help.
        /// </summary>
        public void PostHelpRequest(string placeID, OnSuccessAction onSuccess, OnFailure onFailure = null)
        {
            HelpRequest request = new HelpRequest()
            {
                UserID = CognitoEntry.saveID,
                PlaceID = placeID,
                helped = false,
                ByWhom = null
            };
            Context.SaveAsync(request, result =>
            {
                if (result.Exception != null)
                {
                    Fail(onFailure, result.Exception);
                    return;
                }
                CacheManager.UpdatePlantationHelpRequest(CognitoEntry.saveID, true);
                if (onSuccess != null)
                {
                    onSuccess();
                }
            });
        }

        /// <summary>
        /// Removes the player's request for the plot (helped or not).
        /// </summary>
        public void DeleteHelpRequest(string placeID, OnSuccessAction onSuccess, OnFailure onFailure = null)
        {
            Context.DeleteAsync<HelpRequest>(CognitoEntry.saveID, placeID, result =>
            {
                if (result.Exception != null)
                {
                    Fail(onFailure, result.Exception);
                    return;
                }
                if (onSuccess != null)
                {
                    onSuccess();
                }
            });
        }

        /// <summary>
        /// Helps another player's plot: their open request is marked helped and signed with this
        /// player's save id. A request that is gone or already helped fails.
        /// </summary>
        public void FullfillHelpRequest(string userSaveID, string placeID, OnSuccessAction onSuccess, OnFailure onFailure = null)
        {
            Context.LoadAsync<HelpRequest>(userSaveID, placeID, loaded =>
            {
                if (loaded.Exception != null)
                {
                    Fail(onFailure, loaded.Exception);
                    return;
                }
                HelpRequest request = loaded.Result;
                if (request == null || request.helped)
                {
                    Fail(onFailure, new Exception("No open help request " + placeID + " of " + userSaveID));
                    return;
                }
                request.helped = true;
                request.ByWhom = CognitoEntry.saveID;
                Context.SaveAsync(request, saved =>
                {
                    if (saved.Exception != null)
                    {
                        Fail(onFailure, saved.Exception);
                        return;
                    }
                    if (onSuccess != null)
                    {
                        onSuccess();
                    }
                });
            });
        }

        /// <summary>
        /// The player's own requests; a helped one carries the helper's public save in user.
        /// </summary>
        public void GetMyRequests(OnHelpRequestsGet onSuccess, OnFailure onFailure = null)
        {
            GetUserRequests(CognitoEntry.saveID, onSuccess, onFailure);
        }

        /// <summary>
        /// The requests of the player with this save id; a helped one carries the helper's public
        /// save in user.
        /// </summary>
        public void GetUserRequests(string saveID, OnHelpRequestsGet onSuccess, OnFailure onFailure = null)
        {
            Context.QueryAsync<HelpRequest>(saveID, search =>
            {
                if (search.Exception != null)
                {
                    Fail(onFailure, search.Exception);
                    return;
                }
                search.Result.GetRemainingAsync(result =>
                {
                    if (result.Exception != null)
                    {
                        Fail(onFailure, result.Exception);
                        return;
                    }
                    List<HelpRequest> requests = result.Result ?? new List<HelpRequest>();
                    FillHelpers(requests, () =>
                    {
                        if (onSuccess != null)
                        {
                            onSuccess(requests);
                        }
                    });
                });
            });
        }

        /// <summary>
        /// Reads the public save of each helper; a helper without one gets a save holding only
        /// their id. Done runs once all are read.
        /// </summary>
        private void FillHelpers(List<HelpRequest> requests, Action done)
        {
            List<HelpRequest> helped = requests.FindAll(r => r != null && r.helped && !string.IsNullOrEmpty(r.ByWhom));
            int pending = helped.Count;
            if (pending == 0)
            {
                done();
                return;
            }
            foreach (HelpRequest request in helped)
            {
                HelpRequest current = request;
                CacheManager.GetPublicSaveById(current.ByWhom, publicSave =>
                {
                    current.user = publicSave ?? new PublicSaveModel() { SaveID = current.ByWhom };
                    pending--;
                    if (pending == 0)
                    {
                        done();
                    }
                }, ex =>
                {
                    current.user = new PublicSaveModel() { SaveID = current.ByWhom };
                    pending--;
                    if (pending == 0)
                    {
                        done();
                    }
                });
            }
        }

        private static void Fail(OnFailure onFailure, Exception ex)
        {
            if (onFailure != null)
            {
                onFailure(ex);
            }
            else
            {
                Debug.LogWarning("Help request failed: " + ex.Message);
            }
        }
    }
}
