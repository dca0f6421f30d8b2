using System;
using System.Collections;
using MireTra;
using MyBeautyFactory;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Hospital
{
    /// <summary>
    /// Drives the loading scene: waits for the Cognito sign-in, checks the server's version row
    /// (maintenance, lowest client version), requests the remote configs, loads the bundle config,
    /// lets AccountManager settle the save, then loads the main scene. A problem on the way shows
    /// the matching alert; where no popup can be shown the step is tried again after a pause.
    /// </summary>
    public class LoadingGame : MonoBehaviour
    {
        private const string MAIN_SCENE = "MainScene";

        /// <summary>
        /// The client version, sent with requests and compared with the lowest version the server accepts.
        /// </summary>
        public static string version = Application.version;

        [Tooltip("Seconds to wait for the sign-in before the connection alert")]
        [SerializeField] private float signInTimeout = 20f;

        [Tooltip("Seconds before a step is tried again when no alert can be shown")]
        [SerializeField] private float retryDelay = 5f;

        [Tooltip("Store page opened from the new-version alert")]
        [SerializeField] private string updateURL = "";

        private bool signedIn;
        private bool mainSceneRequested;
        private bool loaderShown;

        private void Awake()
        {
            AWSSettings.OnCognitoRetrieval += OnCognitoRetrieval;
        }

        private void OnDestroy()
        {
            AWSSettings.OnCognitoRetrieval -= OnCognitoRetrieval;
        }

        private void Start()
        {
            ShowLoader();
            if (!string.IsNullOrEmpty(AWSSettings.Cognito))
            {
                OnCognitoRetrieval(AWSSettings.Cognito);
            }
            else
            {
                StartCoroutine(SignInTimeout());
            }
        }

        #region sign-in

        private IEnumerator SignInTimeout()
        {
            yield return new WaitForSeconds(signInTimeout);
            if (!signedIn)
            {
                Debug.LogError("Sign-in did not answer in " + signInTimeout + " s.");
                ShowConnectionLost(NoInternetConnectionPoupType.NoInternet);
            }
        }

        private void OnCognitoRetrieval(string cognito)
        {
            if (signedIn)
            {
                return;
            }
            signedIn = true;
            Debug.Log("Signed in as " + cognito);
            CheckVersion();
        }

        #endregion

        #region version

        private void CheckVersion()
        {
            if (ConfigDynamoConnector.Instance == null)
            {
                Debug.LogWarning("No version check on this scene.");
                RequestConfigs();
                return;
            }
            ConfigDynamoConnector.Instance.GetVersion(OnVersion, ex =>
            {
                Debug.LogError("Version check failed: " + (ex != null ? ex.Message : "unknown error"));
                ShowAlert(AlertType.SERVER_CONNECTION_PROBLEM, CheckVersion, RequestConfigs);
            });
        }

        /// <summary>
        /// value is the lowest client version the server accepts; a missing row counts as
        /// maintenance.
        /// </summary>
        private void OnVersion(string value, ConfigModel config, bool isInMaintenance)
        {
            if (isInMaintenance)
            {
                Debug.LogWarning(config == null ? "The server has no version row: maintenance." : "The server is in maintenance.");
                ShowAlert(AlertType.MAINTENANCE, CheckVersion, Application.Quit);
                return;
            }
            if (IsOlder(version, value))
            {
                Debug.LogWarning("Client " + version + " is older than the required " + value + ".");
                ShowAlert(AlertType.NEW_VERSION, OpenUpdatePage, Application.Quit);
                return;
            }
            RequestConfigs();
        }

        /// <summary>
        /// True when client is below required, compared part by part as numbers ("1.10" above
        /// "1.9"); an empty requirement accepts every client.
        /// </summary>
        private static bool IsOlder(string client, string required)
        {
            if (string.IsNullOrEmpty(required))
            {
                return false;
            }
            Version clientVersion;
            Version requiredVersion;
            if (Version.TryParse(client, out clientVersion) && Version.TryParse(required, out requiredVersion))
            {
                return clientVersion < requiredVersion;
            }
            return string.CompareOrdinal(client, required) < 0;
        }

        private void OpenUpdatePage()
        {
            if (!string.IsNullOrEmpty(updateURL))
            {
                Application.OpenURL(updateURL);
            }
            Application.Quit();
        }

        #endregion

        #region configs, bundle, account

        private void RequestConfigs()
        {
            if (DeltaDNAController.instance == null)
            {
                Debug.LogWarning("No remote configs on this scene; the fallbacks are used.");
                LoadBundle();
                return;
            }
            DeltaDNAController.instance.RequestConfigs(LoadBundle, ex =>
            {
                Debug.LogError("Remote configs failed: " + (ex != null ? ex.Message : "unknown error"));
                // Tried again from the alert; without it the game goes on with the fallbacks.
                if (!ShowAlert(AlertType.SERVER_CONNECTION_PROBLEM, RequestConfigs, LoadBundle, false))
                {
                    LoadBundle();
                }
            });
        }

        private void LoadBundle()
        {
            if (BundleManager.Instance == null)
            {
                ChooseSave();
                return;
            }
            BundleManager.Instance.LoadConfig(ChooseSave);
        }

        private void ChooseSave()
        {
            if (AccountManager.Instance == null)
            {
                if (string.IsNullOrEmpty(CognitoEntry.saveID))
                {
                    CognitoEntry.saveID = AWSSettings.Cognito;
                }
                LoadMainScene();
                return;
            }
            AccountManager.Instance.ChooseSave(LoadMainScene);
        }

        private void LoadMainScene()
        {
            if (mainSceneRequested)
            {
                return;
            }
            mainSceneRequested = true;
            CloseLoader();
            Debug.Log("Loading " + MAIN_SCENE + " with save " + CognitoEntry.saveID);
            SceneManager.LoadScene(MAIN_SCENE);
        }

        #endregion

        #region alerts

        /// <summary>
        /// Shows the alert with its OK and close actions. Without an alert popup on the scene the
        /// OK action runs after a pause when retryWithoutPopup is set. Answers whether it was shown.
        /// </summary>
        private bool ShowAlert(AlertType alertType, Action ok, Action exit, bool retryWithoutPopup = true)
        {
            GameObject panel = UIManager.onGetPanelReference != null ? UIManager.onGetPanelReference(UiPanel.AlertPopup) : null;
            AlertPopupInitializer popup = panel != null ? panel.GetComponent<AlertPopupInitializer>() : null;
            if (popup == null)
            {
                Debug.LogError("Alert " + alertType + (retryWithoutPopup && ok != null ? "; trying again in " + retryDelay + " s." : "."));
                if (retryWithoutPopup && ok != null)
                {
                    StartCoroutine(RunLater(retryDelay, ok));
                }
                return false;
            }

            CloseLoader();
            popup.Initlialize(alertType, () =>
            {
                CloseAlert();
                if (ok != null)
                {
                    ok();
                }
            }, () =>
            {
                CloseAlert();
                if (exit != null)
                {
                    exit();
                }
            });
            return true;
        }

        private void CloseAlert()
        {
            if (UIManager.onClosePanel != null)
            {
                UIManager.onClosePanel(UiPanel.AlertPopup);
            }
            ShowLoader();
        }

        /// <summary>
        /// The no-connection popup, whose reload starts the loading scene again; without the popup
        /// the scene is reloaded after a pause.
        /// </summary>
        private void ShowConnectionLost(NoInternetConnectionPoupType type)
        {
            GameObject panel = UIManager.onGetPanelReference != null ? UIManager.onGetPanelReference(UiPanel.ConnectionLost) : null;
            NoInternetConnectionPopupInitializer popup = panel != null ? panel.GetComponent<NoInternetConnectionPopupInitializer>() : null;
            if (popup == null)
            {
                Debug.LogError("No connection (" + type + "); the loading scene starts again in " + retryDelay + " s.");
                StartCoroutine(RunLater(retryDelay, () => SceneManager.LoadScene(SceneManager.GetActiveScene().name)));
                return;
            }
            CloseLoader();
            popup.Initialize(type);
            if (UIManager.onShowPanel != null)
            {
                UIManager.onShowPanel(UiPanel.ConnectionLost);
            }
        }

        /// <summary>
        /// The loader panel of this scene. LoaderController is not used here: its timeout runs on
        /// GameState, which only the main scene has.
        /// </summary>
        private void ShowLoader()
        {
            if (!loaderShown && UIManager.onShowPanel != null)
            {
                UIManager.onShowPanel(UiPanel.Loader);
                loaderShown = true;
            }
        }

        private void CloseLoader()
        {
            if (loaderShown && UIManager.onClosePanel != null)
            {
                UIManager.onClosePanel(UiPanel.Loader);
            }
            loaderShown = false;
        }

        private IEnumerator RunLater(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }

        #endregion
    }
}
