/*
 * Applies AlertPopupData to an AlertPopupUI. The close and OK actions are cleared and then set
 * from the data, followed by the title, body, contact action and contact button visibility.
 */
namespace MyBeautyFactory {
	public class AlertPopupStrategy {
		public void SetView(AlertPopupData data, AlertPopupUI popup) {
			ClearView(popup);
			popup.SetCloseButton(data.onExtiButton);
			popup.SetOkButton(data.onOkButton);
			popup.SetAlertTitle(data.titleKey);
			popup.SetAlertInfo(data.infoKey);
			popup.SetContactButton(data.onContactButton);
			popup.SetContactButtonActive(data.onContactButton != null);
		}

		private void ClearView(AlertPopupUI popup) {
			popup.SetCloseButton(null);
			popup.SetOkButton(null);
		}
	}
}
