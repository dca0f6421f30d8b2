/*
 * Fetches the player's friend code over HTTP inside a coroutine and hands it to the success
 * callback, or an Exception to the failure callback. A singleton component hosts the coroutine:
 * Instance creates one when the scene has none, Awake keeps the first instance and removes later
 * duplicates, and OnDestroy clears the static reference. At most one of the two callbacks runs per
 * request.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// Asks the game's friend-code service for the code of the player's save (the service makes
    /// one on the first request). The request goes to the friend-code API path that ConfigParams
    /// names, at the service address set in BundleManager.
    /// </summary>
    public class PersonalFriendCodeRestConnector : MonoBehaviour
    {
        public delegate void OnSuccessPFC(string personalFriendCode);

        private static PersonalFriendCodeRestConnector instance;

        /// <summary>
        /// The connector of the scene; one is made when the scene has none.
        /// </summary>
        public static PersonalFriendCodeRestConnector Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("PersonalFriendCodeRestConnector").AddComponent<PersonalFriendCodeRestConnector>();
                }
                return instance;
            }
        }

        private void Awake()
        {
            if (instance != null && instance != this)
            {
                Debug.LogWarning("Multiple instances of PersonalFriendCodeRestConnector were found!");
                // Only the duplicate component is destroyed, not its GameObject.
                Destroy(this);
                return;
            }
            instance = this;
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        public void GetPersonalFriendCode(OnSuccessPFC onSuccess, OnFailure onFailure)
        {
            StartCoroutine(WaitForResponse(onSuccess, onFailure));
        }

        private IEnumerator WaitForResponse(OnSuccessPFC onSuccess, OnFailure onFailure)
        {
            string url = BundleManager.AtServiceAddress(ConfigParams.FriendCodeURL);
            // Without a service address or a save id, the request is never sent.
            if (url == null || string.IsNullOrEmpty(CognitoEntry.saveID))
            {
                GlobalDelegatCaller.CallOnFailure(onFailure, new Exception("No service address or save for the friend code"));
                yield break;
            }

            // The escaped save id is appended directly to the address, so the configured URL must
            // already end where the id belongs.
            WWW request = new WWW(url + WWW.EscapeURL(CognitoEntry.saveID));
            yield return request;

            if (!string.IsNullOrEmpty(request.error))
            {
                GlobalDelegatCaller.CallOnFailure(onFailure, new Exception(request.error));
                yield break;
            }
            FriendCodeResponse response = JsonUtility.FromJson<FriendCodeResponse>(request.text);
            // A reply counts only when it parses, reports OK and carries a non-empty code. The
            // failure message is the service's own message whenever a reply was parsed.
            if (response == null || !response.IsOk() || string.IsNullOrEmpty(response.code))
            {
                GlobalDelegatCaller.CallOnFailure(onFailure, new Exception(response != null ? response.message : "Friend code not read"));
                yield break;
            }
            if (onSuccess != null)
            {
                onSuccess(response.code);
            }
        }

        /// <summary>
        /// JsonUtility fills only [Serializable] types; the reply extends MhApiResponse with the
        /// code field.
        /// </summary>
        [Serializable]
        private class FriendCodeResponse : MhApiResponse
        {
            public string code;
        }
    }
}
