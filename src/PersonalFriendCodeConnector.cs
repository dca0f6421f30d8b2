/*
 * Gets the local player's personal friend code from a web endpoint and resolves a friend code back
 * to a save ID through the DynamoDB context. GetPersonalFriendCode runs a coroutine that fetches
 * and parses a JSON response, while GetIdByCode queries the friend-code records and takes the
 * first match. A single scene instance is exposed through Instance, set in Awake.
 */
using IsoEngine;
using UnityEngine;
using Text = UnityEngine.UI.Text;
using System;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using System.Collections.Generic;

public class PersonalFriendCodeConnector : Hospital.AWSConnector {
    private static PersonalFriendCodeConnector instance;


    /// <summary>
    /// Starts a coroutine, so this component must be active for the request to run; results arrive
    /// later through the callbacks.
    /// </summary>
    public void GetPersonalFriendCode(OnSuccessPFC onSucces, Hospital.OnFailure onFailure) {
        StartCoroutine(WaitForResponse(onSucces, onFailure));
    }
    public delegate void OnSuccessPFC(string personalFriendCode);

    public delegate void OnSuccessFriendFind(string saveId);

    /// <summary>
    /// Queries records with the code as hash key and returns the SaveID of the first one found; an
    /// empty result goes to onFailure with a null exception.
    /// </summary>
    public void GetIdByCode(string code, OnSuccessFriendFind onSuccess, Hospital.OnFailure onFailure) {
        Context.QueryAsync<Hospital.FriendCodesModel>(code, (AmazonDynamoDBResult<AsyncSearch<Hospital.FriendCodesModel>> results) => {
            // A null result wrapper passes null to onFailure, since there is no exception to
            // forward.
            if(results == null || results.Exception != null || results.Result == null) {
                onFailure(results == null ? null : results.Exception);
                return;
            }
            if(results != null) {
                results.Result.GetRemainingAsync((AmazonDynamoDBResult<List<Hospital.FriendCodesModel>> result) => {
                    if(result.Exception != null || result.Result.Count == 0) {
                        onFailure(result.Exception);
                        return;
                    }
                    onSuccess(result.Result[0].SaveID);
                });
            }
        });
    }
    private System.Collections.IEnumerator WaitForResponse(OnSuccessPFC onSucces, Hospital.OnFailure onFailure) {
        // The request URL is the endpoint from BundleManager with the local save ID appended.
        WWW personalCodeRequest = new WWW(BundleManager.PersonalFriendCodeURL() + Hospital.CognitoEntry.saveID);
        yield return personalCodeRequest;
        if(!string.IsNullOrEmpty(personalCodeRequest.error)) {
            Hospital.GlobalDelegatCaller.CallOnFailure(
                onFailure,
                new System.Exception(personalCodeRequest.error)
            );
            yield break;
        }
        PersonalFriendCodeRespones response = null;
        try {
            // A malformed body throws ArgumentException, which is caught so that it ends in the
            // same failure path as a null parse result.
            response = JsonUtility.FromJson<PersonalFriendCodeRespones>(personalCodeRequest.text);
        } catch (ArgumentException) {
            response = null;
        }
        if(response == null) {
            Hospital.GlobalDelegatCaller.CallOnFailure(
                onFailure,
                new System.Exception("Invalid personal friend code response.")
            );
            yield break;
        }
        // A response that is not OK turns its message into the failure exception.
        if(response.IsOk()) {
            onSucces(response.code);
        } else {
            Hospital.GlobalDelegatCaller.CallOnFailure(
                onFailure,
                new System.Exception(response.message)
            );
        }

    }

    /* === Single Instance === */
    public static PersonalFriendCodeConnector Instance {
        get {
            // Unlike InGameFriendsDynamoConnector, a missing instance throws instead of returning
            // null.
            if (instance == null) {
                throw new IsoException("Fatal Failure of PersonalFriendCodeConnector.");
            }
            return instance;
        }
    }
    /* === Unity Callbacks === */
    void Awake() {
        if (instance != null && instance != this) {
            Debug.LogWarning("Multiple instances of Save entrypoint were found!");
        } else {
            instance = this;
        }
    }
    [Serializable]
    private class PersonalFriendCodeRespones : MhApiResponse {
        public string code;
    }
}
