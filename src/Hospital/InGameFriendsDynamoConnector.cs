/*
 * Keeps a two-sided friendship in a DynamoDB table through the object-persistence context, where
 * each invitation or friendship is stored as two records, one per player, and every write or
 * delete touches both. Send and accept save both models, while revoke, reject and delete remove
 * the key pair in both orders. Each pair of async calls is joined by local flags captured in
 * lambdas; the callback that arrives second makes the matching Complete method report the first
 * error, or success, once. Listing queries a secondary index by the player's own save ID. A single
 * scene instance is exposed through Instance, set in Awake.
 */
using System;
using System.Collections.Generic;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using Amazon.DynamoDBv2.DocumentModel;
using UnityEngine;
using Text = UnityEngine.UI.Text;

namespace Hospital {
    /// <summary>
    /// Scene component; the Context used for every table call is not declared here and comes from
    /// the AWSConnector base.
    /// </summary>
    public class InGameFriendsDynamoConnector : AWSConnector {
        /// <summary>
        /// Set by the first Awake to run; null until then.
        /// </summary>
        private static InGameFriendsDynamoConnector instance;


        public static InGameFriendsDynamoConnector Instance {
            get {
                // Returns null rather than throwing when no instance has woken yet, so callers
                // must check the result.
                if (instance == null) {
                    Debug.LogWarning("No instance of InGameFriendsDynamoConnector was found on scene!");
                }
                return instance;
            }
        }


        private void Awake() {
            // A second instance only logs a warning; the first registered one stays as Instance.
            if (instance != null && instance != this) {
                Debug.LogWarning("Multiple instances of Save entrypoint were found!");
            } else {
                instance = this;
            }
        }


        /// <summary>
        /// Success callback for SendInvitation, which receives the inviting model back.
        /// </summary>
        public delegate void OnSuccessItem(InGameFriendModel item);
        /// <summary>
        /// Saves the inviting model and the model from CreateRevesedModel in parallel, and calls
        /// onSuccess with invitingModel only when both saves succeed.
        /// </summary>
        public void SendInvitation(InGameFriendModel invitingModel, OnSuccessItem onSuccess, OnFailure onFailure) {
            InGameFriendModel invitedModel = InGameFriendModel.CreateRevesedModel(invitingModel);

            // Join state shared by the four lambdas below: each flag marks that its save has
            // answered, whether it succeeded or failed, and e1 or e2 holds that save's exception.
            bool invitingModelResponse = false, invitedModelResponse = false;
            Exception e1 = null, e2 = null;
            // Each callback records its own outcome and then calls the completion check with the
            // current values, so only the call from the last callback sees both flags true.
            // Example: if the second save fails first, its call sees invitingModelResponse false
            // and returns; when the first save then succeeds, its call sees both true with e2 set,
            // and onFailure(e2) runs once.
            PostModel(invitingModel, () => {
                invitingModelResponse = true;
                CompleteSendInvitation(invitingModelResponse, invitedModelResponse, invitingModel, e1, e2, onSuccess, onFailure);
            }, (Exception ex) => {
                invitingModelResponse = true;
                e1 = ex;
                CompleteSendInvitation(invitingModelResponse, invitedModelResponse, invitingModel, e1, e2, onSuccess, onFailure);
            });
            PostModel(invitedModel, () => {
                invitedModelResponse = true;
                CompleteSendInvitation(invitingModelResponse, invitedModelResponse, invitingModel, e1, e2, onSuccess, onFailure);
            }, (Exception ex) => {
                invitedModelResponse = true;
                e2 = ex;
                CompleteSendInvitation(invitingModelResponse, invitedModelResponse, invitingModel, e1, e2, onSuccess, onFailure);
            });
        }
        /// <summary>
        /// Runs on every callback but acts only once both flags are set; an error on the inviting
        /// side is reported ahead of one on the invited side, only one of onFailure or onSuccess is
        /// called, and null callbacks are skipped.
        /// </summary>
        private void CompleteSendInvitation(bool invitingModelResponse, bool invitedModelResponse, InGameFriendModel item, Exception e1, Exception e2, OnSuccessItem onSuccess, OnFailure onFailure) {
            if (!invitingModelResponse || !invitedModelResponse) {
                return;
            }
            if (e1 != null) {
                if (onFailure != null) {
                    onFailure(e1);
                }
                return;
            }
            if (e2 != null) {
                if (onFailure != null) {
                    onFailure(e2);
                }
                return;
            }
            if (onSuccess != null) {
                onSuccess(item);
            }
        }
        /// <summary>
        /// The local save ID from CognitoEntry is one side of the pair and SaveID the other; both
        /// orderings are deleted.
        /// </summary>
        public void RevokeInvitation(string SaveID, OnSuccess onSuccess, OnFailure onFailure) {
            ExecuteDeleteFriendship(CognitoEntry.saveID, SaveID, onSuccess, onFailure);
        }


        /// <summary>
        /// Saves both records again in parallel with the same join as SendInvitation, but with a
        /// success callback that takes no argument.
        /// </summary>
        public void AcceptInvitation(InGameFriendModel invitingModel, OnSuccess onSuccess, OnFailure onFailure) {
            // Runs before CreateRevesedModel, so the second model is built from the model after
            // its expire time was removed.
            invitingModel.RemoveExpireTime();
            InGameFriendModel invitedModel = InGameFriendModel.CreateRevesedModel(invitingModel);

            bool invitingModelResponse = false, invitedModelResponse = false;
            Exception e1 = null, e2 = null;
            PostModel(invitingModel, () => {
                invitingModelResponse = true;
                CompleteAcceptInvitation(invitingModelResponse, invitedModelResponse, e1, e2, onSuccess, onFailure);
            }, (Exception ex) => {
                invitingModelResponse = true;
                e1 = ex;
                CompleteAcceptInvitation(invitingModelResponse, invitedModelResponse, e1, e2, onSuccess, onFailure);
            });
            PostModel(invitedModel, () => {
                invitedModelResponse = true;
                CompleteAcceptInvitation(invitingModelResponse, invitedModelResponse, e1, e2, onSuccess, onFailure);
            }, (Exception ex) => {
                invitedModelResponse = true;
                e2 = ex;
                CompleteAcceptInvitation(invitingModelResponse, invitedModelResponse, e1, e2, onSuccess, onFailure);
            });
        }
        /// <summary>
        /// Same join rule as CompleteSendInvitation: waits for both answers, prefers e1 over e2,
        /// then calls onSuccess without an argument.
        /// </summary>
        private void CompleteAcceptInvitation(bool invitingModelResponse, bool invitedModelResponse, Exception e1, Exception e2, OnSuccess onSuccess, OnFailure onFailure) {
            if (!invitingModelResponse || !invitedModelResponse) {
                return;
            }
            if (e1 != null) {
                if (onFailure != null) {
                    onFailure(e1);
                }
                return;
            }
            if (e2 != null) {
                if (onFailure != null) {
                    onFailure(e2);
                }
                return;
            }
            if (onSuccess != null) {
                onSuccess();
            }
        }


        /// <summary>
        /// Reject, delete and revoke share one two-sided delete; here both IDs come from the
        /// caller.
        /// </summary>
        public void RejectInvitation(string meSaveID, string saveID, OnSuccess onSuccess, OnFailure onFailure) {
            ExecuteDeleteFriendship(meSaveID, saveID, onSuccess, onFailure);
        }


        public void DeleteFriendship(string meSaveID, string saveID, OnSuccess onSuccess, OnFailure onFailure) {
            ExecuteDeleteFriendship(meSaveID, saveID, onSuccess, onFailure);
        }


        public delegate void OnSuccessList(List<InGameFriendModel> list);
        /// <summary>
        /// Passes straight to GetModels; onSuccess receives the records whose MeSaveID equals
        /// meSaveID.
        /// </summary>
        public void GetFriendships(string meSaveID, OnSuccessList onSuccess, OnFailure onFailure) {
            GetModels(meSaveID, onSuccess, onFailure);
        }



        /// <summary>
        /// Deletes the record keyed (MeSaveID, SaveID) and the one keyed (SaveID, MeSaveID) in
        /// parallel, so both players' rows are removed together; the first delete's error is
        /// reported ahead of the second's.
        /// </summary>
        private void ExecuteDeleteFriendship(string MeSaveID, string SaveID, OnSuccess onSuccess, OnFailure onFailure) {
            bool invitingModelResponse = false, invitedModelResponse = false;
            Exception e1 = null, e2 = null;
            DeleteModel(MeSaveID, SaveID, () => {
                invitingModelResponse = true;
                CompleteExecuteDeleteFriendship(invitingModelResponse, invitedModelResponse, e1, e2, onSuccess, onFailure);
            }, (Exception ex) => {
                invitingModelResponse = true;
                e1 = ex;
                CompleteExecuteDeleteFriendship(invitingModelResponse, invitedModelResponse, e1, e2, onSuccess, onFailure);
            });
            DeleteModel(SaveID, MeSaveID, () => {
                invitedModelResponse = true;
                CompleteExecuteDeleteFriendship(invitingModelResponse, invitedModelResponse, e1, e2, onSuccess, onFailure);
            }, (Exception ex) => {
                invitedModelResponse = true;
                e2 = ex;
                CompleteExecuteDeleteFriendship(invitingModelResponse, invitedModelResponse, e1, e2, onSuccess, onFailure);
            });
        }
        /// <summary>
        /// Acts only after both deletes have answered; a failure in either one reports failure even
        /// if the other delete went through.
        /// </summary>
        private void CompleteExecuteDeleteFriendship(bool invitingModelResponse, bool invitedModelResponse, Exception e1, Exception e2, OnSuccess onSuccess, OnFailure onFailure) {
            if (!invitingModelResponse || !invitedModelResponse) {
                return;
            }
            if (e1 != null) {
                if (onFailure != null) {
                    onFailure(e1);
                }
                return;
            }
            if (e2 != null) {
                if (onFailure != null) {
                    onFailure(e2);
                }
                return;
            }
            if (onSuccess != null) {
                onSuccess();
            }
        }



        /// <summary>
        /// Queries the MeSaveID-InvitationTimestamp-index secondary index by its hash key alone, so
        /// every row for this player matches.
        /// </summary>
        private void GetModels(string MeSaveID, OnSuccessList onSuccess, OnFailure onFailure) {
            Expression expr = new Expression();
            // The attribute name goes through a placeholder and the value through a separate
            // binding, so the statement text never contains the raw save ID.
            expr.ExpressionAttributeNames["#MeSaveID"] = "MeSaveID";
            expr.ExpressionAttributeValues[":MeSaveID"] = MeSaveID;
            expr.ExpressionStatement = "#MeSaveID = :MeSaveID";

            QueryOperationConfig cacheConfig = new QueryOperationConfig() {
                IndexName = "MeSaveID-InvitationTimestamp-index",
                KeyExpression = expr
            };

            // Two async steps: the query returns a search object, and GetNextSetAsync then fetches
            // one set of results from it.
            Context.FromQueryAsync<InGameFriendModel>(cacheConfig, (AmazonDynamoDBResult<AsyncSearch<InGameFriendModel>> results) => {
                // A null search object is reported as an empty list rather than as a failure.
                if (results.Result != null) {
                    // Only this one set is passed on; no further GetNextSetAsync call follows.
                    results.Result.GetNextSetAsync((AmazonDynamoDBResult<List<InGameFriendModel>> result) => {
                        if (result.Exception == null) {
                            if (onSuccess != null) {
                                // A null list is replaced with an empty one, so onSuccess never
                                // receives null here.
                                onSuccess(result.Result == null ? new List<InGameFriendModel>() : result.Result);
                            }
                        } else {
                            if (onFailure != null) {
                                onFailure(result.Exception);
                            }
                        }
                    });
                } else {
                    if (onSuccess != null) {
                        onSuccess(new List<InGameFriendModel>());
                    }
                }
            });
        }
        private void GetModel(string MeSaveID, string SaveID, OnSuccessItem onSuccess, OnFailure onFailure) {
            Context.LoadAsync<InGameFriendModel>(MeSaveID, SaveID, (AmazonDynamoDBResult<InGameFriendModel> result) => {
                if (result.Exception == null) {
                    if (onSuccess != null) {
                        onSuccess(result.Result);
                    }
                } else {
                    if (onFailure != null) {
                        onFailure(result.Exception);
                    }
                }
            });
        }
        /// <summary>
        /// Wraps SaveAsync: a result without an exception calls onSuccess, otherwise onFailure gets
        /// the exception; null callbacks are ignored.
        /// </summary>
        private void PostModel(InGameFriendModel model, OnSuccess onSuccess, OnFailure onFailure) {
            Context.SaveAsync(model, (AmazonDynamoDBResult result) => {
                if (result.Exception == null) {
                    if (onSuccess != null) {
                        onSuccess();
                    }
                } else {
                    if (onFailure != null) {
                        onFailure(result.Exception);
                    }
                }
            });
        }
        /// <summary>
        /// Deletes one record by its hash and range key, MeSaveID first and SaveID second, with the
        /// same callback rule as PostModel.
        /// </summary>
        private void DeleteModel(string MeSaveID, string SaveID, OnSuccess onSuccess, OnFailure onFailure) {
            Context.DeleteAsync<InGameFriendModel>(MeSaveID, SaveID, (AmazonDynamoDBResult result) => {
                if (result.Exception == null) {
                    if (onSuccess != null) {
                        onSuccess();
                    }
                } else {
                    if (onFailure != null) {
                        onFailure(result.Exception);
                    }
                }
            });
        }
    }
}
