using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// Asks the game's friends service for random players to propose as friends, near the player's
    /// level. The request goes to the random-friends API path that ConfigParams names, at the
    /// service address set in BundleManager.
    /// </summary>
    public class InGameFriendsRestConnector : MonoBehaviour
    {
        public delegate void OnSuccess(List<string> ids, bool forceUpdate);

        private static InGameFriendsRestConnector instance;

        /// <summary>
        /// The connector of the scene; one is made when the scene has none.
        /// </summary>
        public static InGameFriendsRestConnector Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("InGameFriendsRestConnector").AddComponent<InGameFriendsRestConnector>();
                }
                return instance;
            }
        }

        private void Awake()
        {
            if (instance != null && instance != this)
            {
                Debug.LogWarning("Multiple instances of InGameFriendsRestConnector were found!");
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

        /// <summary>
        /// The save ids proposed for the player's level; forceUpdate is handed back to onSuccess.
        /// </summary>
        public void GetRandomFriendsIds(OnSuccess onSuccess, OnFailure onFailure, bool forceUpdate)
        {
            StartCoroutine(WaitForResponse(onSuccess, onFailure, forceUpdate));
        }

        private IEnumerator WaitForResponse(OnSuccess onSuccess, OnFailure onFailure, bool forceUpdate)
        {
            string url = BundleManager.AtServiceAddress(ConfigParams.RandomFriendsURL);
            if (url == null)
            {
                GlobalDelegatCaller.CallOnFailure(onFailure, new Exception("No service address for random friends"));
                yield break;
            }

            WWW request = new WWW(url + GameState.Get().actualLevel);
            yield return request;

            if (!string.IsNullOrEmpty(request.error))
            {
                GlobalDelegatCaller.CallOnFailure(onFailure, new Exception(request.error));
                yield break;
            }
            RandomFriendsResponse response = JsonUtility.FromJson<RandomFriendsResponse>(request.text);
            if (response == null || !response.IsOk())
            {
                GlobalDelegatCaller.CallOnFailure(onFailure, new Exception(response != null ? response.message : "Random friends not read"));
                yield break;
            }
            if (onSuccess != null)
            {
                onSuccess(response.ids ?? new List<string>(), forceUpdate);
            }
        }

        [Serializable]
        private class RandomFriendsResponse : MhApiResponse
        {
            public List<string> ids;
        }
    }
}
