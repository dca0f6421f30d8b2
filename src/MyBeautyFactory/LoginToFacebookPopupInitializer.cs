/*
 * Decides whether the Facebook login reminder popup may be shown, and if it may, fills the popup
 * with button actions and opens it through UIManager. OpenIfPossible checks account, visiting,
 * saved-state, tutorial and cooldown conditions. On success it fetches this component from the
 * popup panel, calls Initialize and shows the panel. Initialize builds the popup data, passes it
 * to the controller and records the opening time in GameState, which IsCooldownConditionFullfiled
 * later compares against. Every button closes the panel first and then runs the caller's
 * onCloseAction.
 */
using UnityEngine;
using UnityEngine.Events;
using Hospital;

namespace MyBeautyFactory
{
    public class LoginToFacebookPopupInitializer : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        LoginToFacebookPopupController loginToFacebookPopupController = default;

        #endregion

        #region Methods

        public void OnEnable()
        {
        }

        public static bool OpenIfPossible(UnityAction onCloseAction)
        {
            // All of these must hold: not connected to Facebook, not visiting, reminders not
            // turned off, the connection reward neither enabled nor claimed, never logged in
            // before, home pharmacy visited, the tutorial condition met, and the cooldown elapsed.
            // && stops at the first false, so later checks, including the cooldown, are skipped
            // once one fails.
            bool openingPossible =
                !Hospital.AccountManager.Instance.IsFacebookConnected &&
                !Hospital.VisitingController.Instance.IsVisiting &&
                !GameState.Get().NoMoreRemindFBConnection &&
                !GameState.Get().FBConnectionRewardEnabled &&
                !GameState.Get().FBRewardConnectionClaimed &&
                !GameState.Get().EverLoggedInFB &&
                GameState.Get().HomePharmacyVisited &&
                TutorialConditions_MBF.IsFulfilled(new LoginToFacebookPopupOpenTutorialCondition()) &&
                IsCooldownConditionFullfiled();
            if (openingPossible)
            {
                // The static method reaches the instance that lives on the registered popup panel,
                // so that panel must carry this component.
                LoginToFacebookPopupInitializer popupInicializer =
                    UIManager.onGetPanelReference(UiPanel.LoginToFacebookPopup).GetComponent<LoginToFacebookPopupInitializer>();
                popupInicializer.Initialize(onCloseAction);
                UIManager.onShowPanel(UiPanel.LoginToFacebookPopup);
            }
            return openingPossible;
        }

        public static bool IsCooldownConditionFullfiled()
        {
            // A stored -1 skips the time comparison and allows opening.
            if (GameState.Get().lastFBLoginPopupOpened == -1)
            {
                return true;
            }
            // Requires strictly later than last opening plus interval; e.g. a last opening at 1000
            // with an interval of 3600 allows opening only once server time reaches 4601.
            return ServerTime.getTime() > GameState.Get().lastFBLoginPopupOpened + BundleManager.GetOpenFBReminderPopupIntervalInSeconds();
        }

        public void Initialize(UnityAction onCloseAction)
        {
            // The reward shown on the get button is fixed at 5 here and reaches the text through
            // the view strategy.
            LoginToFacebookPopupData loginToFacebookPopupData = new LoginToFacebookPopupData()
            {
                CloseButtonOnClickAction = () =>
                {
                    Exit();
                    onCloseAction?.Invoke();
                },
                DontShowAgainButtonOnClickAction = () =>
                {
                    // Saved at once through InstantSave, so OpenIfPossible keeps failing on this
                    // flag from then on.
                    GameState.Get().NoMoreRemindFBConnection = true;
                    SaveDynamoConnector.Instance.InstantSave();
                    Exit();
                    onCloseAction?.Invoke();
                },
                LoginToFacebokButtonOnClickAction = () =>
                {
                    // The connection is started before the panel closes, and the caller's callback
                    // runs after both.
                    ConnectToFacebook();
                    Exit();
                    onCloseAction?.Invoke();
                },
                NotNowButtonOnClickAction = () =>
                {
                    Exit();
                    onCloseAction?.Invoke();
                },
                CurrencySprite = ResourcesHolder.Get().diamondSprite,
                DiamondRewardForLoggingToFacebook = 5,
            };
            loginToFacebookPopupController.Initialize(loginToFacebookPopupData);
            // Recorded on every Initialize, including the context-menu call, so the cooldown
            // restarts from this moment.
            GameState.Get().lastFBLoginPopupOpened = ServerTime.getTime();
        }

        void ConnectToFacebook()
        {
            AccountManager.Instance.ConnectToFacebook(false, SocialEntryPoint.FBPopUp);
        }

        public void Exit()
        {
            // Only closes the panel; onCloseAction is run by the button handlers, not here.
            UIManager.onClosePanel(UiPanel.LoginToFacebookPopup);
        }

        [ContextMenu("test")]
        public void Testuj()
        {
            Initialize(null);
        }

        #endregion
    }
}
