using System;
using MyBeautyFactory;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// Shows another player's spa and brings the player home again. A visit keeps the player's own
    /// game in memory (and writes it to the server), loads the other player's save from the Saves
    /// table (the mentor's spa comes from its resource), shows it on the map in visiting mode with
    /// the host bar, and announces it through InVisitingState; Restore shows the player's own game
    /// again. Nothing of the visited save is ever written.
    /// </summary>
    public class VisitingController : MonoBehaviour
    {
        /// <summary>
        /// Seconds the loading popup's bar takes while a visited save is read.
        /// </summary>
        private const float LOADING_POPUP_SECONDS = 1f;
        private const string LOADING_TEXT = "Loading...";

        private static VisitingController instance;

        /// <summary>
        /// Raised with true and the visited save when a visit is shown, with false and no save when
        /// the player's own game is back.
        /// </summary>
        public event Action<bool, Save> InVisitingState;

        private Save homeSave;
        private bool visitScheduled;
        private bool loadingPopupShown;

        /// <summary>
        /// The controller of the scene; one is made when the scene has none, so map objects may ask
        /// it from their own Awake.
        /// </summary>
        public static VisitingController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("VisitingController").AddComponent<VisitingController>();
                }
                return instance;
            }
        }

        public bool IsVisiting { get; private set; }

        /// <summary>
        /// A visit may start: the player's game is on the map and no other visit is loading.
        /// </summary>
        public bool canVisit
        {
            get
            {
                return !visitScheduled && HospitalAreasMapController.Map != null && HospitalAreasMapController.Map.Reconstructed;
            }
        }

        private void Awake()
        {
            if (instance != null && instance != this)
            {
                Debug.LogWarning("Multiple instances of VisitingController were found!");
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
                // The scene goes with the visited spa; map objects made later belong to the player.
                if (IsVisiting)
                {
                    SuperObject.visitingMode = false;
                }
            }
        }

        /// <summary>
        /// A visit was asked for and its save is still being read.
        /// </summary>
        public bool IsVisitingScheduled()
        {
            return visitScheduled;
        }

        /// <summary>
        /// Visits the spa of this save. showLoadingPopup shows the full loading popup while the save
        /// is read (a visit started on the map), else the small loader. The player's own save id
        /// brings the player home.
        /// </summary>
        public void Visit(string saveID, bool showLoadingPopup = true)
        {
            if (string.IsNullOrEmpty(saveID) || !canVisit)
            {
                return;
            }
            if (saveID == CognitoEntry.saveID)
            {
                Restore();
                return;
            }
            if (saveID == CognitoEntry.wiseID)
            {
                VisitWiseHospital();
                return;
            }

            AccountDynamoConnector connector = AccountDynamoConnector.Instance;
            if (connector == null || AWSSynchronizer.Instance == null || !AWSSynchronizer.Instance.UsingAWS)
            {
                Debug.LogWarning("Visit of " + saveID + " is not possible without the server.");
                return;
            }

            visitScheduled = true;
            ShowLoading(showLoadingPopup);
            connector.GetSave(saveID, save =>
            {
                CloseLoading();
                visitScheduled = false;
                ShowVisited(SaveUpgrader.Upgrade(save, true));
            }, ex =>
            {
                CloseLoading();
                visitScheduled = false;
                Debug.LogError("Save " + saveID + " could not be visited: " + (ex != null ? ex.Message : "unknown error"));
            });
        }

        /// <summary>
        /// Visits the mentor's spa, which ships with the game.
        /// </summary>
        public void VisitWiseHospital()
        {
            if (!canVisit)
            {
                return;
            }
            Save save;
            try
            {
                save = SaveLoadController.Get().LoadWiseFromJSON();
            }
            catch (Exception ex)
            {
                Debug.LogError("The mentor's spa could not be read: " + ex.Message);
                save = SaveLoadController.Get().LoadGameFromResource("wise");
                if (save != null)
                {
                    save.ID = CognitoEntry.wiseID;
                }
            }
            if (save != null)
            {
                ShowVisited(save);
            }
        }

        /// <summary>
        /// Brings the player home: their own game, as it was when the visit began with what the
        /// player earned or spent while away, goes back on the map (the time spent away counts, as
        /// after a load) with the home bar.
        /// </summary>
        public void Restore()
        {
            if (!IsVisiting || visitScheduled)
            {
                return;
            }
            CloseHostBar();

            IsVisiting = false;
            SuperObject.visitingMode = false;
            HospitalAreasMapController.Map.VisitingMode = false;

            Save save = homeSave;
            homeSave = null;
            if (save != null)
            {
                GameState.Get().Save(save);
                HospitalAreasMapController.Map.ReloadGame(save);
            }
            else if (SaveDynamoConnector.Instance != null)
            {
                SaveDynamoConnector.Instance.LoadGame(false);
            }

            if (InVisitingState != null)
            {
                InVisitingState(false, null);
            }
            InitializeHelp();
        }

        private void ShowVisited(Save save)
        {
            if (save == null)
            {
                Debug.LogError("There is no save to visit.");
                return;
            }

            if (!IsVisiting)
            {
                // The player's own game stays in memory for Restore and is written to the server,
                // because nothing is saved while another spa is shown.
                homeSave = SaveLoadController.Get().CollectSave();
                SaveLoadController.SaveState = homeSave;
                if (SaveDynamoConnector.Instance != null)
                {
                    SaveDynamoConnector.Instance.InstantSave();
                }
            }

            IsVisiting = true;
            SuperObject.visitingMode = true;
            HospitalAreasMapController.Map.VisitingMode = true;
            SaveLoadController.SaveState = save;
            HospitalAreasMapController.Map.ReloadGame(save);

            new HUDPanelInitialize().InitializeVisiting(save.HospitalName, save.Level, save.ID);

            if (InVisitingState != null)
            {
                InVisitingState(true, save);
            }
            InitializeHelp();
        }

        /// <summary>
        /// The plantation help of the spa now shown: the visited plots waiting for help, or the
        /// player's own plots friends helped.
        /// </summary>
        private static void InitializeHelp()
        {
            ReferenceHolder holder = ReferenceHolder.Get(true);
            if (holder != null && holder.floraHelpController != null)
            {
                holder.floraHelpController.Init();
            }
        }

        private static void CloseHostBar()
        {
            GameObject panel = UIManager.onGetPanelReference(UiPanel.HostBar);
            HostBarController hostBar = panel != null ? panel.GetComponent<HostBarController>() : null;
            if (hostBar != null)
            {
                hostBar.Close();
            }
        }

        private void ShowLoading(bool showLoadingPopup)
        {
            GameObject panel = showLoadingPopup ? UIManager.onGetPanelReference(UiPanel.LoadingPopup) : null;
            LoadingPopUpController popup = panel != null ? panel.GetComponent<LoadingPopUpController>() : null;
            if (popup != null)
            {
                popup.Open(0, 100, LOADING_POPUP_SECONDS, LOADING_TEXT);
                UIManager.onShowPanel(UiPanel.LoadingPopup);
                loadingPopupShown = true;
            }
            else
            {
                LoaderController.ShowLoader();
                loadingPopupShown = false;
            }
        }

        private void CloseLoading()
        {
            if (loadingPopupShown)
            {
                UIManager.onClosePanel(UiPanel.LoadingPopup);
                loadingPopupShown = false;
            }
            else
            {
                LoaderController.CloseLoader();
            }
        }
    }
}
