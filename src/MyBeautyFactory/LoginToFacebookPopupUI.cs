/*
 * Serialized references to the Facebook login popup's buttons and localization parts, with setters
 * that the view strategy calls to attach click actions and the reward amount.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using I2.Loc;
using MyBeautyFactory;

namespace MyBeautyFactory
{
    public class LoginToFacebookPopupUI : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        ButtonUI CloseButton = default;

        [SerializeField]
        ButtonUI ConnectToFacebookButton = default;

        [SerializeField]
        ButtonUI DontShowAgainButton = default;

        [SerializeField]
        Localize GetButtonLocalize = default;

        [SerializeField]
        LocalizationParamsManager GetButtonParamLoc = default;

        [SerializeField]
        Image Image = default;

        [SerializeField]
        ButtonUI NotNowButton = default;

        #endregion

        #region Methods

        public void SetGetButtonText(int rewardAmount)
        {
            // The amount goes into localization parameter "0" of the get button, so the translated
            // text must contain that parameter for the number to appear.
            GetButtonParamLoc.SetParameterValue("0", rewardAmount.ToString());
        }

        public void SetCloseButton(UnityAction unityAction)
        {
            // Each button setter forwards its action to ButtonUI.SetButton on the matching
            // serialized button.
            CloseButton.SetButton(unityAction);
        }

        public void SetNotNowButton(UnityAction unityAction)
        {
            NotNowButton.SetButton(unityAction);
        }

        public void SetConnectToFacebookButton(UnityAction unityAction)
        {
            ConnectToFacebookButton.SetButton(unityAction);
        }

        public void SetDontShowAgainButton(UnityAction unityAction)
        {
            DontShowAgainButton.SetButton(unityAction);
        }

        #endregion
    }
}
