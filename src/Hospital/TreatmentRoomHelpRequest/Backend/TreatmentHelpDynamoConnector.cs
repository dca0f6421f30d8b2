/*
 * Saves, deletes and queries two DynamoDB model types through the Context supplied by
 * AWSConnector: help-request packages and the cure records donated towards them. Each operation is
 * asynchronous and reports back only through callbacks. Success delegates receive nothing or a
 * result list, and failure delegates receive the exception. Any callback left null is skipped.
 * Queries run in two stages: a partition query by save ID, then GetRemainingAsync to gather every
 * page. Callers reach the connector through the static Instance, which Awake sets, so it is usable
 * only after the component has awoken in the scene.
 */
using Amazon.DynamoDBv2.DataModel;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hospital.TreatmentRoomHelpRequest.Backend
{
    public class TreatmentHelpDynamoConnector : AWSConnector
    {
        /// <summary>
        /// Set in Awake. If several components exist, the last one to wake replaces the earlier
        /// ones.
        /// </summary>
        private static TreatmentHelpDynamoConnector instance;
        public delegate void OnSuccess();
        public delegate void OnFailure(Exception ex);
        public delegate void OnSuccessGetHelpRequests(List<TreatmentHelpPackageModel> helpRequestModels);
        public delegate void OnSuccessGetHelpers(List<TreatmentHelpCureModel> helperModels);

        /// <summary>
        /// Shared save path for both model types. The generic type decides which table SaveAsync
        /// writes to, and a null Exception on the result is the only success test.
        /// </summary>
        private void Post<T>(T model, OnSuccess onSuccess, OnFailure onFailure)
        {
            Context.SaveAsync(model, (result) =>
            {
                if (result.Exception == null)
                {
                    if (onSuccess != null)
                    {
                        onSuccess();
                    }
                }
                else
                {
                    if (onFailure != null)
                    {
                        onFailure(result.Exception);
                    }
                }
                return;
            });
        }

        /// <summary>
        /// Returns null with a warning instead of throwing when no component has awoken yet, so a
        /// caller that dereferences it then gets a NullReferenceException.
        /// </summary>
        public static TreatmentHelpDynamoConnector Instance
        {
            get
            {
                if (instance == null)
                {
                    Debug.LogWarning("There is no TreatmentHelpDynamoConnector instance on scene!");
                }
                return instance;
            }
        }

        /// <summary>
        /// A second component logs a warning and then takes over the static reference. It does not
        /// remove itself or the older one.
        /// </summary>
        private void Awake()
        {
            if (instance != null)
            {
                Debug.LogWarning("There are possibly multiple instances of TreatmentHelpDynamoConnector on scene!");
            }
            instance = this;
        }

        /// <summary>
        /// Deletes one package by hash key SaveID and range key PatientID. Both callbacks default
        /// to null, so the call can be fire-and-forget.
        /// </summary>
        public void DeleteHelpRequest(string SaveID, long PatientID, OnSuccess onSuccess = null, OnFailure onFailure = null)
        {
            Context.DeleteAsync<TreatmentHelpPackageModel>(SaveID, PatientID, res =>
            {
                if (res.Exception == null)
                {
                    if (onSuccess != null)
                    {
                        onSuccess();
                    }
                }
                else
                {
                    if (onFailure != null)
                    {
                        onFailure(res.Exception);
                    }
                }
            });
        }

        /// <summary>
        /// Same pattern for cure records, but the range key is the record's own ID rather than the
        /// patient ID, which lets one patient hold several cure records.
        /// </summary>
        public void DeleteHelpers(string SaveID, long ID, OnSuccess onSuccess = null, OnFailure onFailure = null)
        {
            Context.DeleteAsync<TreatmentHelpCureModel>(SaveID, ID, res =>
            {
                if (res.Exception == null)
                {
                    if (onSuccess != null)
                    {
                        onSuccess();
                    }
                }
                else
                {
                    if (onFailure != null)
                    {
                        onFailure(res.Exception);
                    }
                }
            });
        }

        public void PostHelpRequest(TreatmentHelpPackageModel helpPackageModel, OnSuccess onSuccess = null, OnFailure onFailure = null)
        {
            Post(helpPackageModel, onSuccess, onFailure);
        }

        /// <summary>
        /// Differs from PostHelpRequest only in the model type handed to Post.
        /// </summary>
        public void PostHelpInMedicine(TreatmentHelpCureModel helpCureModel, OnSuccess onSuccess = null, OnFailure onFailure = null)
        {
            Post(helpCureModel, onSuccess, onFailure);
        }

        /// <summary>
        /// Callbacks have no defaults here but are still null-checked. A failure in the first query
        /// stage returns before any paging starts. A null page result is replaced by an empty list,
        /// so onSuccess never receives null.
        /// </summary>
        public void GetHelpRequests(string SaveID, OnSuccessGetHelpRequests onSuccess, OnFailure onFailure)
        {
            Context.QueryAsync<TreatmentHelpPackageModel>(SaveID, results =>
            {
                if (results.Exception != null)
                {
                    if (onFailure != null)
                    {
                        onFailure(results.Exception);
                    }
                    return;
                }
                // Fetches all remaining pages of the query into one list before onSuccess runs.
                results.Result.GetRemainingAsync(result =>
                {
                    if (result.Exception == null)
                    {
                        if (onSuccess != null)
                        {
                            onSuccess(result.Result == null ? new List<TreatmentHelpPackageModel>() : result.Result);
                        }
                    }
                    else
                    {
                        if (onFailure != null)
                        {
                            onFailure(result.Exception);
                        }
                    }
                });
            });
        }

        /// <summary>
        /// Mirrors GetHelpRequests for cure records, with the same two-stage failure handling and
        /// the same empty-list substitution.
        /// </summary>
        public void GetHelpers(string SaveID, OnSuccessGetHelpers onSuccess, OnFailure onFailure)
        {
            Context.QueryAsync<TreatmentHelpCureModel>(SaveID, results =>
            {
                if (results.Exception != null)
                {
                    if (onFailure != null)
                    {
                        onFailure(results.Exception);
                    }
                    return;
                }
                results.Result.GetRemainingAsync(result =>
                {
                    if (result.Exception == null)
                    {
                        if (onSuccess != null)
                        {
                            onSuccess(result.Result == null ? new List<TreatmentHelpCureModel>() : result.Result);
                        }
                    }
                    else
                    {
                        if (onFailure != null)
                        {
                            onFailure(result.Exception);
                        }
                    }
                });
            });
        }
    }
}
