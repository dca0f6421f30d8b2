/*
 * Sets up the AWS SDK for Unity and gets a Cognito identity for the running app. On Awake the
 * component registers itself as the shared instance and starts authentication. Credentials are
 * built once, from the pool chosen by DEVELOP_AWS and the configured region, and
 * LoadingAWSConnector uses them for its DynamoDB client. When the identity id arrives, it is
 * suffixed with CognitoEntry.postfixSave and stored in Cognito. Analytics data is then loaded and
 * OnCognitoRetrieval subscribers are notified.
 */
using UnityEngine;
using Amazon;
using Amazon.CognitoIdentity;
using System;
using Hospital;
using UnityEngine.SceneManagement;




namespace Hospital
{
    class AWSSettings : MonoBehaviour
    {
		[Tooltip("AWS Cognito Pool for Release")]
		public string IdentityPoolId = "";
		[Tooltip("AWS Cognito Pool for Development")]
		public string DevIdentityPoolId = "";

        /// <summary>
        /// When true, GetIdentityPoolId returns DevIdentityPoolId instead of IdentityPoolId.
        /// </summary>
        public bool DEVELOP_AWS = false;
        /// <summary>
        /// AuthCognito's callback assigns this the identity id plus CognitoEntry.postfixSave.
        /// </summary>
        public static string Cognito;


		[Tooltip("The pool region")]
        public string CognitoPoolRegion = Amazon.RegionEndpoint.EUWest1
            .SystemName;

        public delegate void onCognitoRetrieval(String cognito);
        public static event onCognitoRetrieval OnCognitoRetrieval;

		private string GetIdentityPoolId()
		{
			return DEVELOP_AWS? DevIdentityPoolId : IdentityPoolId;
		}

        /// <summary>
        /// The region name is parsed on each access, but it only matters until Credentials is first
        /// built.
        /// </summary>
        private RegionEndpoint _CognitoPoolRegion
        {
            get { return RegionEndpoint.GetBySystemName(CognitoPoolRegion); }
        }

        private CognitoAWSCredentials _credentials;

        public CognitoAWSCredentials Credentials
        {
            get
            {
                // The credentials are built once, so later changes to DEVELOP_AWS or the pool ids
                // have no effect.
                if (_credentials == null)
                {
					_credentials = new CognitoAWSCredentials(GetIdentityPoolId(),
                    _CognitoPoolRegion);
				}

                return _credentials;
            }
        }

        private static AWSSettings instance;

        public static AWSSettings Instance
        {
            get
            {
                if (instance == null)
                    Debug.LogWarning("AWSSettings not avaiable!");

                return instance;
            }

            private set
            {
                if (instance != null && instance != value)
                    Debug.LogWarning("Multiple AWSSettings were found!");

                instance = value;
            }
        }

        private void Awake()
        {
            Amazon.UnityInitializer.AttachToGameObject(this.gameObject);

            // The first instance is kept and any later duplicate destroys its own GameObject. The
            // field is assigned directly, so the setter's warning is not logged.
            if (instance == null)
                instance = this;
            else
                Destroy(gameObject);

            Amazon.AWSConfigs.HttpClient = Amazon.AWSConfigs.HttpClientOption.UnityWebRequest;

            AuthCognito();
		}
        public void AuthCognito()
        {
			Credentials.GetIdentityIdAsync((result) => {
				// On failure only the error is logged, Cognito is left unchanged and no event is
				// raised.
				if (result.Exception != null)
				{
					Debug.LogError("Failure AWS Auth: " + result.Exception.Message);
					return;
				}

				string id = result.Response;
				id += CognitoEntry.postfixSave;

				Cognito = id;

				// Analytics data is loaded before subscribers are notified.
				AnaliticManager.Instance.LoadAnaliticData();

				if (OnCognitoRetrieval != null) OnCognitoRetrieval(Cognito);

				Debug.Log("AWS Identity: " + id);
			});
		}
    }
}
