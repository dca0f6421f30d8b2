/*
 * View holder for the Facebook login popup. When the view is created it activates its GameObject
 * and hands its data and the popup UI to LoginToFacebookViewStrategy. Destroying the view only
 * deactivates the GameObject.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class LoginToFacebookPopupController : SmartUI.IItemViewHolder<LoginToFacebookPopupData, LoginToFacebookPopupUI>
    {
        #region Fields

        LoginToFacebookViewStrategy loginToFacebookPopupStrategy = new LoginToFacebookViewStrategy();

        #endregion

        #region Methods

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData();
        }

        void SetCardData()
        {
            LoginToFacebookPopupUI panel = GetPopupUI();
            // If the holder has no popup UI, the data is simply left unapplied.
            if (panel != null)
            {
                loginToFacebookPopupStrategy.SetView(data, panel);
            }
        }

        #endregion
    }
}
