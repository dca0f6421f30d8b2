using System;
using MireTra;
using MyBeautyFactory;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Hospital
{
    /// <summary>
    /// Loads the player's save from the Saves table at the start of the main scene (a new player
    /// gets the default save, written at once) and hands it to the map; writes the running game
    /// back, at once (InstantSave) or a little later when asked (MarkToSave). Nothing is written
    /// before a save was loaded, while visiting another spa, or after a critical error until the
    /// game is loaded again.
    /// </summary>
    public class SaveDynamoConnector : AWSConnector
    {
        /// <summary>
        /// Seconds before the game starts again when a save cannot be read and no popup can say so.
        /// </summary>
        private const float RELOAD_DELAY = 5f;

        private static SaveDynamoConnector instance;

        private bool loaded;
        private bool saving;
        private bool saveAgain;
        private bool saveAgainPublic;
        private bool marked;
        private float markedSaveTime;

        public static SaveDynamoConnector Instance
        {
            get
            {
                if (instance == null)
                {
                    Debug.LogWarning("No instance of SaveDynamoConnector was found on scene!");
                }
                return instance;
            }
        }

        private void Awake()
        {
            if (instance != null && instance != this)
            {
                Debug.LogWarning("Multiple instances of SaveDynamoConnector were found!");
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

        private void Update()
        {
            if (marked && Time.time >= markedSaveTime)
            {
                marked = false;
                InstantSave(false);
            }
        }

        #region loading

        /// <summary>
        /// Reads the save of CognitoEntry.saveID, upgrades it to the current format and loads it into
        /// the map; with no save stored the default save is generated and stored. firstLoad false
        /// is a reload of a running game, whose loading popup is closed when done.
        /// </summary>
        public void LoadGame(bool firstLoad = true)
        {
            loaded = false;
            marked = false;
            if (string.IsNullOrEmpty(CognitoEntry.saveID))
            {
                // The main scene was started on its own: sign in here to know the save.
                CognitoEntry.Instance.Credentials.GetIdentityIdAsync(result =>
                {
                    if (result.Exception != null)
                    {
                        OnLoadFailed(result.Exception);
                        return;
                    }
                    CognitoEntry.saveID = result.Response + CognitoEntry.postfixSave;
                    LoadGame(firstLoad);
                });
                return;
            }

            string saveID = CognitoEntry.saveID;
            Debug.Log("Loading save " + saveID);
            Context.LoadAsync<Save>(saveID, result =>
            {
                if (result.Exception != null)
                {
                    OnLoadFailed(result.Exception);
                    return;
                }

                Save save;
                bool isNew = result.Result == null;
                if (isNew)
                {
                    Debug.Log("No save stored for " + saveID + ": a new game starts.");
                    save = SaveLoadController.GenerateDefaultSave();
                }
                else
                {
                    Debug.Log("Loaded the stored save " + saveID + " (game version " + result.Result.GameVersion + ")");
                    save = SaveUpgrader.Upgrade(result.Result, false);
                }
                save.ID = saveID;
                StartGame(save, firstLoad);
                if (isNew)
                {
                    Write(save, true);
                }
            });
        }

        private void StartGame(Save save, bool firstLoad)
        {
            SaveLoadController.SaveState = save;
            HospitalAreasMapController.Map.ReloadGame(save);
            loaded = true;
            if (GlobalDataHolder.instance != null)
            {
                // The stored save is on the map again: a state broken by an earlier error is gone.
                GlobalDataHolder.instance.IsCriticalErrorOccured = false;
            }
            if (!firstLoad && UIManager.onClosePanel != null)
            {
                UIManager.onClosePanel(UiPanel.LoadingPopup);
            }
        }

        /// <summary>
        /// The save could not be read: the player may reload from the loading scene.
        /// </summary>
        private void OnLoadFailed(Exception ex)
        {
            Debug.LogError("Save could not be loaded: " + (ex != null ? ex.Message : "unknown error"));
            GameObject panel = UIManager.onGetPanelReference != null ? UIManager.onGetPanelReference(UiPanel.ConnectionLost) : null;
            NoInternetConnectionPopupInitializer popup = panel != null ? panel.GetComponent<NoInternetConnectionPopupInitializer>() : null;
            if (popup != null)
            {
                popup.Initialize(NoInternetConnectionPoupType.ServerProblem);
                if (UIManager.onShowPanel != null)
                {
                    UIManager.onShowPanel(UiPanel.ConnectionLost);
                }
            }
            else
            {
                Debug.LogError("The game starts again from the loading scene in " + RELOAD_DELAY + " s.");
                Invoke("ReloadLoadingScene", RELOAD_DELAY);
            }
        }

        private void ReloadLoadingScene()
        {
            SceneManager.LoadScene("LoadingScene");
        }

        #endregion

        #region saving

        /// <summary>
        /// Collects the running game and writes it now; updatePublicSave also refreshes what
        /// friends see. A call while a write is under way is written right after it.
        /// </summary>
        public void InstantSave(bool updatePublicSave = true)
        {
            if (!CanSave())
            {
                return;
            }
            marked = false;
            if (saving)
            {
                saveAgain = true;
                saveAgainPublic |= updatePublicSave;
                return;
            }

            Save save = SaveLoadController.Get().CollectSave();
            SaveLoadController.SaveState = save;
            Write(save, updatePublicSave);
        }

        /// <summary>
        /// Asks for a save within the seconds the priority allows; earlier requests keep their
        /// earlier time.
        /// </summary>
        public void MarkToSave(SavePriorities priority)
        {
            if (!CanSave())
            {
                return;
            }
            float due = Time.time + (int)priority;
            if (!marked || due < markedSaveTime)
            {
                markedSaveTime = due;
            }
            marked = true;
        }

        private bool CanSave()
        {
            if (!loaded || SaveLoadController.SaveState == null)
            {
                return false;
            }
            if (GlobalDataHolder.instance != null && GlobalDataHolder.instance.IsCriticalErrorOccured)
            {
                Debug.LogWarning("Not saved: a critical error occurred.");
                return false;
            }
            if (HospitalAreasMapController.Map != null && HospitalAreasMapController.Map.VisitingMode)
            {
                return false;
            }
            return true;
        }

        private void Write(Save save, bool updatePublicSave)
        {
            saving = true;
            Context.SaveAsync(save, result =>
            {
                saving = false;
                if (result.Exception != null)
                {
                    new SaveErrorException("Save not written: " + result.Exception.Message);
                }
                else
                {
                    Debug.Log("Saved " + save.ID);
                    if (updatePublicSave)
                    {
                        PublicSaveManager.Instance.UpdatePublicSave();
                    }
                }

                if (saveAgain)
                {
                    bool again = saveAgainPublic;
                    saveAgain = false;
                    saveAgainPublic = false;
                    InstantSave(again);
                }
            });
        }

        #endregion
    }
}
