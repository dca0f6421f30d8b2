/*
 * Copies a LoginToFacebookPopupData onto the popup UI: the four click actions go to their buttons,
 * and the diamond amount goes into the get button text. Both arguments are used without a null
 * check, so both must be set.
 */
namespace MyBeautyFactory
{
    public class LoginToFacebookViewStrategy
    {
        #region Methods

        public void SetView(LoginToFacebookPopupData loginToFacebookdata, LoginToFacebookPopupUI loginToFacebookUI)
        {
            loginToFacebookUI.SetCloseButton(loginToFacebookdata.CloseButtonOnClickAction);
            loginToFacebookUI.SetConnectToFacebookButton(loginToFacebookdata.LoginToFacebokButtonOnClickAction);
            loginToFacebookUI.SetDontShowAgainButton(loginToFacebookdata.DontShowAgainButtonOnClickAction);
            loginToFacebookUI.SetGetButtonText(loginToFacebookdata.DiamondRewardForLoggingToFacebook);
            loginToFacebookUI.SetNotNowButton(loginToFacebookdata.NotNowButtonOnClickAction);
        }

        #endregion
    }
}
