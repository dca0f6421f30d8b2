/*
 * Wraps the DynamoDB object-persistence Context in callback-style calls that load and save user,
 * provider, save, public save and config records. Single-item loads and saves call Context
 * directly, while the two batch reads (friends' providers and public saves) are wrapped in
 * AWSSynchronizer tasks and queued. Results arrive only through the delegates declared here,
 * invoked from the SDK's async completion callbacks. Most methods return without calling either
 * delegate when AWSSynchronizer reports that AWS is not in use. GetProvider chains into
 * GetPublicSave to fill in the provider's Level before it reports success.
 */
using System;
using System.Collections.Generic;
using Amazon.CognitoIdentity;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using Amazon.DynamoDBv2.DocumentModel;
using UnityEngine;

namespace Hospital
{
    internal class AccountDynamoConnector : AWSConnector
    {
        #region singleton

        /// <summary>
        /// Static slot for the singleton, set by Awake and read through Instance; it stays null
        /// until Awake has run.
        /// </summary>
        private static AccountDynamoConnector instance;
        
        #endregion

        public delegate void OnActionCallback();

        public delegate void OnFailureCallback(Exception ex);

        public delegate void OnSuccessCallback(string value);

        public delegate void OnSuccessFriendsCallback(List<ProviderModel> list);

        public delegate void OnSuccessProviderCallback(ProviderModel providerModel);

        /// <summary>
        /// The parameter defaults to null, so the delegate may be invoked with no argument;
        /// GetProvider treats a null save as level 1.
        /// </summary>
        public delegate void OnSuccessPublicSaveCallback(PublicSaveModel publicSave = null);

        public delegate void OnSuccessPublicSavesCallback(List<PublicSaveModel> publicSaves);

        public delegate void OnSuccessSaveCallback(Save saveModel);

        public delegate void OnSuccessUserModelCallback(UserModel userModel);

        public AccountDynamoConnector()
        {
            
        }

        /// <summary>
        /// Loads each friend's ProviderModel in one batch read, keyed by the friend's FacebookID as
        /// the Providers hash key. Friends with no Providers item are simply absent from the list
        /// given to onSuccess.
        /// </summary>
        public void FindFriendsSaves(List<IFollower> friends, OnSuccessFriendsCallback onSuccess, OnFailureCallback onFailure)
        {
            // When AWS is off, neither callback runs, so a caller waiting on a result gets none.
            if (!AWSSynchronizer.Instance.UsingAWS)
                return;
            
            // The batch read is queued on AWSSynchronizer rather than run at once; the task body
            // only builds and starts the request.
            AWSSynchronizer.Instance.AddTaskToQueue(new AWSSynchronizer.AWSTask(() =>
            {
                var batch = Context.CreateBatchGet<ProviderModel>();
                // One key per friend, in list order, with no de-duplication.
                for (int i = 0; i < friends.Count; i++)
                    batch.AddKey(friends[i].FacebookID);

                batch.ExecuteAsync(x =>
                {
                    if (x.Exception == null)
                    {
                        // A null Results collection is reported as an empty list, so onSuccess
                        // always gets a non-null list.
                        if (batch.Results == null)
                        {
                            if (onSuccess != null)
                                onSuccess.Invoke(new List<ProviderModel>());
                            return;
                        }
                    
                        if (onSuccess != null)
                            onSuccess.Invoke(batch.Results);
                    }
                    else
                    {
                        if (onFailure != null)
                            onFailure.Invoke(x.Exception);
                    
                        // The error is logged after onFailure runs, whether or not onFailure was
                        // supplied.
                        Debug.LogError("Could not execute async batch:" + x.Exception.Message);
                    }
                });

            }));
        }

        /// <summary>
        /// Shared by all Post* methods: writes any mapped model with SaveAsync, logs the outcome as
        /// a warning, then calls onSuccess or passes the SDK exception to onFailure. Unlike the
        /// batch reads, it does not go through the AWSSynchronizer queue.
        /// </summary>
        private void PostModel<T>(T model, OnActionCallback onSuccess = null, OnFailureCallback onFailure = null)
        {
            if (!AWSSynchronizer.Instance.UsingAWS)
                return;
            
            Context.SaveAsync(model, (res) =>
            {
                if (res.Exception == null)
                {
                    Debug.LogWarning("AWS DEBUG ---- poprawnie dodano item do bazy");
                    if (onSuccess != null)
                        onSuccess.Invoke();
                }
                else
                {
                    Debug.LogWarning("AWS DEBUG ---- błąd podczas wstawiania itemu do bazy: " + res.Exception.Message);
                    if (onFailure != null)
                        onFailure.Invoke(res.Exception);
                }
            });
        }

        /// <summary>
        /// The getter only logs when no instance is set and still returns null, so callers must
        /// handle null before Awake has run.
        /// </summary>
        public static AccountDynamoConnector Instance
        {
            get
            {
                if (instance == null)
                {
                    Debug.LogWarning("No instance of AccountDynamoConnector was found on scene!");
                }

                return instance;
            }
        }

        /// <summary>
        /// A second instance only triggers a warning; each Awake overwrites the static, so the last
        /// one to wake wins.
        /// </summary>
        private void Awake()
        {
            if (instance != null && instance != this)
            {
                Debug.LogWarning("Multiple instances of AccountDynamoConnector entrypoint were found!");
            }

            instance = this;
        }

        /// <summary>
        /// Loads a UserModel by hash key. A missing item becomes an Exception with the message
        /// "user_model_not_found", so onFailure covers both SDK errors and not-found.
        /// </summary>
        public void GetUserModel(string hash, OnSuccessUserModelCallback onSuccess = null, OnFailureCallback onFailure = null)
        {
            if (!AWSSynchronizer.Instance.UsingAWS)
                return;
            
            Context.LoadAsync<UserModel>(hash, result =>
            {
                if (result.Exception == null)
                {
                    if (result.Result != null)
                    {
                        if (onSuccess != null)
                            onSuccess.Invoke(result.Result);
                    }
                    else
                    {
                        if (onFailure != null)
                            onFailure.Invoke(new Exception("user_model_not_found"));
                    }
                }
                else
                {
                    if (onFailure != null)
                        onFailure.Invoke(result.Exception);
                }
            });
        }

        /// <summary>
        /// Logs the model's Preety() text before the write, so userModel must be non-null even when
        /// AWS is off.
        /// </summary>
        public void PostUserModel(UserModel userModel, OnActionCallback onSuccess = null, OnFailureCallback onFailure = null)
        {
            Debug.LogWarning(userModel.Preety());
            PostModel(userModel, onSuccess, onFailure);
        }

        /// <summary>
        /// Loads several public saves in one queued batch read after removing duplicate IDs. Unlike
        /// the other loads, it does not check UsingAWS.
        /// </summary>
        public void GetPublicSaves(List<string> list, OnSuccessPublicSavesCallback success, OnFailureCallback failure)
        {
            var ids = new List<string>();

            // Keeps first occurrences in order: ["a","b","a"] becomes ["a","b"], so each key is
            // added to the batch once.
            for (int i = 0; i < list.Count; i++)
            {
                if (!ids.Contains(list[i]))
                    ids.Add(list[i]);
            }

            // With no IDs, for example from an empty input list, success fires at once with an
            // empty list and nothing is queued.
            if (ids.Count == 0)
            {
                if (success != null)
                    success.Invoke(new List<PublicSaveModel>());
                
                return;
            }
            
            AWSSynchronizer.Instance.AddTaskToQueue(new AWSSynchronizer.AWSTask(() =>
            {
                var batch = Context.CreateBatchGet<PublicSaveModel>();
                for (int i = 0; i < ids.Count; i++)
                    batch.AddKey(ids[i]);

                batch.ExecuteAsync(result =>
                {
                    if (result.Exception != null)
                    {
                        if (failure != null)
                            failure.Invoke(result.Exception);
                        return;
                    }

                    // Null Results becomes an empty list, matching the empty-input case.
                    if (batch.Results == null)
                    {
                        if (success != null)
                            success.Invoke(new List<PublicSaveModel>());
                    }
                    else
                    {
                        if (success != null)
                            success.Invoke(batch.Results);
                    }
                });
            }));
        }

        public void PostPublicSave(PublicSaveModel publicSaveModel, OnActionCallback onSuccess = null,
            OnFailureCallback onFailure = null)
        {
            PostModel(publicSaveModel, onSuccess, onFailure);
        }
        
        /// <summary>
        /// Loads a public save by hash key. When the item is missing, onFailure is called with
        /// result.Exception, which is null on that path; GetProvider relies on that null to tell a
        /// missing save from a real error.
        /// </summary>
        public void GetPublicSave(string hash, OnSuccessPublicSaveCallback onSuccess = null, OnFailureCallback onFailure = null)
        {
            if (!AWSSynchronizer.Instance.UsingAWS)
                return;
            
            Context.LoadAsync<PublicSaveModel>(hash, result =>
            {
                if (result.Exception == null)
                {
                    if (result.Result != null)
                    {
                        if (onSuccess != null)
                            onSuccess.Invoke(result.Result);
                    }
                    else
                    {
                        if (onFailure!= null)
                            onFailure.Invoke(result.Exception);
                    }
                }
                else
                {
                    if (onFailure != null)
                        onFailure.Invoke(result.Exception);
                }
            });
        }

        /// <summary>
        /// Same flow as GetUserModel, with "save_not_found" as the not-found message.
        /// </summary>
        public void GetSave(string hash, OnSuccessSaveCallback onSuccess = null, OnFailureCallback onFailure = null)
        {
            if (!AWSSynchronizer.Instance.UsingAWS)
                return;

            Context.LoadAsync<Save>(hash, result =>
            {
                if (result.Exception == null)
                {
                    if (result.Result != null)
                    {
                        if (onSuccess != null)
                            onSuccess.Invoke(result.Result);
                    }
                    else
                    {
                        if (onFailure != null)
                            onFailure.Invoke(new Exception("save_not_found"));
                    }
                }
                else
                {
                    if (onFailure != null)
                        onFailure.Invoke(result.Exception);
                }
            });
        }
        
        public void PostSave(Save saveModel, OnActionCallback onSuccess = null, OnFailureCallback onFailure = null)
        {
            PostModel(saveModel, onSuccess, onFailure);
        }

        /// <summary>
        /// Loads a provider, then its public save by SaveID, and copies the save's Level onto the
        /// provider; the provider is reported only after the second load finishes.
        /// </summary>
        public void GetProvider(string hash, OnSuccessProviderCallback onSuccess = null, OnFailureCallback onFailure = null)
        {
            if (!AWSSynchronizer.Instance.UsingAWS)
                return;
            
            Context.LoadAsync<ProviderModel>(hash, result =>
            {
                if (result.Exception == null)
                {
                    if (result.Result != null)
                    {
                        GetPublicSave(result.Result.SaveID, save =>
                        {
                            // The null check covers the delegate being invoked with no argument,
                            // in which case the level falls back to 1.
                            result.Result.Level = save == null ? 1 : save.Level;
                            
                            if (onSuccess != null)
                                onSuccess.Invoke(result.Result);
                            
                        }, ex =>
                        {
                            // A null ex means GetPublicSave found no item, so the provider is
                            // still reported with Level 1. If onSuccess is null, the else branch
                            // runs and onFailure receives that null.
                            if (ex == null && onSuccess != null)
                            {
                                result.Result.Level = 1;
                                onSuccess.Invoke(result.Result);
                            }
                            else
                            {
                                if (onFailure != null)
                                    onFailure.Invoke(ex);
                            }
                        });
                    }
                    else
                    {
                        // A missing provider becomes "provider_not_found" and no save lookup is
                        // made.
                        if (onFailure != null)
                            onFailure.Invoke(new Exception("provider_not_found"));
                    }
                }
                else
                {
                    if (onFailure != null)
                        onFailure.Invoke(result.Exception);
                }
            });
        }
        
        public void PostProvider(ProviderModel providerModel, OnActionCallback onSuccess = null, OnFailureCallback onFailure = null)
        {
            PostModel(providerModel, onSuccess, onFailure);
        }
        
        /// <summary>
        /// Reads the config item keyed "version" and passes on its Value string.
        /// </summary>
        public void GetVersion(OnSuccessCallback onSuccess = null, OnFailureCallback onFailure = null)
        {
            GetOption("version", onSuccess, onFailure);
        }

        /// <summary>
        /// Loads a ConfigModel by key. Unlike the other loads, a missing item counts as success
        /// with a null value, not as a failure.
        /// </summary>
        private void GetOption(string key, OnSuccessCallback onSuccess = null, OnFailureCallback onFailure = null)
        {
            if (!AWSSynchronizer.Instance.UsingAWS)
                return;
            
            Context.LoadAsync<ConfigModel>(key, result =>
            {
                if (result.Exception == null)
                {
                    // For example, when no "version" row exists, GetVersion calls onSuccess with
                    // null.
                    if (onSuccess != null)
                        onSuccess.Invoke(result.Result == null ? null : result.Result.Value);
                }
                else
                {
                    if (onFailure != null)
                        onFailure.Invoke(result.Exception);
                }
            });
        }
    }
}
