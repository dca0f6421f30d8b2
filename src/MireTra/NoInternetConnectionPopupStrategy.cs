/*
 * Copies the popup data onto the popup: both button actions, and the title and body keyed by popup
 * type. The contact button is shown only when its action is non-null.
 */
namespace MireTra
{
    public class NoInternetConnectionPopupStrategy
    {
        public void SetView(NoInternetConnectionPopupData data, NoInternetConnectionPopup popup)
        {
            popup.SetReloadButtonAction(data.reloadButtonOnClickAction);
            popup.SetContactButtonAction(data.contactButtonOnClickAction);
            popup.SetTitle(data.popupType);
            popup.SetBody(data.popupType);
            popup.SetContactButtonActive(data.contactButtonOnClickAction != null ? true : false);
        }
    }
}
