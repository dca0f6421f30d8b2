using Amazon;
using Amazon.CognitoIdentity;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// Carries the player's identity from the loading scene into the main scene: the Cognito
    /// credentials the main-scene connectors use and the id of the save being played. The first
    /// instance survives scene loads; a later copy destroys itself.
    /// </summary>
    public class CognitoEntry : MonoBehaviour
    {
        /// <summary>
        /// The id of the save being played (the key of its row). Set from the signed-in identity,
        /// or by AccountManager when the player picks a save linked to a login provider.
        /// </summary>
        public static string saveID;

        /// <summary>
        /// Appended to the Cognito identity to form the default save id.
        /// </summary>
        public static string postfixSave = "";

        /// <summary>
        /// The save id of the mentor's spa that every player may visit (the "wise" save).
        /// </summary>
        public static string wiseID = "wise";

        [Tooltip("Identity used as the analytics user id in the editor")]
        public string testCognito = "";

        [Tooltip("AWS Cognito Pool for Release")]
        public string IdentityPoolId = "";
        [Tooltip("AWS Cognito Pool for Development")]
        public string DevIdentityPoolId = "";

        public bool DEVELOP_AWS = false;

        [Tooltip("The pool region")]
        public string CognitoPoolRegion = RegionEndpoint.EUWest1.SystemName;

        private static CognitoEntry instance;

        private CognitoAWSCredentials credentials;

        public static CognitoEntry Instance
        {
            get
            {
                if (instance == null)
                {
                    Debug.LogWarning("No instance of CognitoEntry was found!");
                }
                return instance;
            }
        }

        /// <summary>
        /// The same identity pool and region as the sign-in, built on first use.
        /// </summary>
        public CognitoAWSCredentials Credentials
        {
            get
            {
                if (credentials == null)
                {
                    credentials = new CognitoAWSCredentials(DEVELOP_AWS ? DevIdentityPoolId : IdentityPoolId,
                        RegionEndpoint.GetBySystemName(CognitoPoolRegion));
                }
                return credentials;
            }
        }

        private void Awake()
        {
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);
            AWSSettings.OnCognitoRetrieval += OnCognitoRetrieval;
            // The sign-in may have finished before this object woke (a second pass through the
            // loading scene).
            if (!string.IsNullOrEmpty(AWSSettings.Cognito))
            {
                OnCognitoRetrieval(AWSSettings.Cognito);
            }
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                AWSSettings.OnCognitoRetrieval -= OnCognitoRetrieval;
                instance = null;
            }
        }

        /// <summary>
        /// The signed-in identity plays its own save unless a save was already chosen this session.
        /// </summary>
        private void OnCognitoRetrieval(string cognito)
        {
            if (string.IsNullOrEmpty(testCognito))
            {
                testCognito = cognito;
            }
            if (string.IsNullOrEmpty(saveID))
            {
                saveID = cognito;
            }
        }
    }
}
