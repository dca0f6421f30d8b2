/*
 * Opens the alert popup and fills it for one AlertType. Initlialize opens the UI, then picks the
 * title and body localization keys for the type, plus a contact action for server connection,
 * critical local and time errors. SetAlertPopup packs these with the caller's OK and exit
 * callbacks into an AlertPopupData for the serialized popupController. The constants are term
 * names and must match the terms in the localization data.
 */
using Hospital;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory {
	public class AlertPopupInitializer : UIInitializer {
		[SerializeField]
		private AlertPopupController popupController;

		public static readonly string TITLE_MAINTENANCE_KEY = "TITLE_MAINTENANCE";

		public static readonly string MAINTENANCE_KEY = "MAINTENANCE";

		public static readonly string TITLE_SERVER_CONNECTION_PROBLEM_KEY = "TITLE_SERVER_CONNECTION_PROBLEM";

		public static readonly string SERVER_CONNECTION_PROBLEM_KEY = "SERVER_CONNECTION_PROBLEM";

		public static readonly string TITLE_NEW_VERSION_KEY = "TITLE_NEW_VERSION";

		public static readonly string UPDATE_NOW_KEY = "NEW_VERSION_1";

		public static readonly string TITLE_NO_INTERNET_CONNECTION_KEY = "TITLE_NO_INTERNET_CONNECTION";

		public static readonly string NO_INTERNET_CONNECTION_KEY = "NO_INTERNET_CONNECTION";

		public static readonly string TITLE_CRITICAL_ERROR_LOCAL_KEY = "TITLE_CRITICAL_ERROR_LOCAL";

		public static readonly string CRITICAL_ERROR_LOCAL_KEY = "CRITICAL_ERROR_LOCAL";

		public static readonly string TITLE_TIME_ERROR_LOCAL_KEY = "WRONG_TIME_POPUP_TITLE";

		public static readonly string TIME_ERROR_LOCAL_KEY = "WRONG_TIME_POPUP_BODY";

		public static readonly string TITLE_WRONG_DEVICE_ERROR_LOCAL_KEY = "WRONG_DEVICE_TITLE";

		public static readonly string WRONG_DEVICE_ERROR_LOCAL_KEY = "WRONG_DEVICE_BODY";

		/// <summary>
		/// action becomes the OK callback and exit the close callback; either may be null.
		/// </summary>
		public void Initlialize(AlertType alertType, UnityAction action = null, UnityAction exit = null) {
			Open();
			switch (alertType) {
			case AlertType.MAINTENANCE:
				SetAlertPopup(action, exit, TITLE_MAINTENANCE_KEY, MAINTENANCE_KEY);
				break;
			case AlertType.SERVER_CONNECTION_PROBLEM:
				// Passing a contact action is what makes the contact button visible, since
				// AlertPopupStrategy activates it only when onContactButton is non-null.
				SetAlertPopup(action, exit, TITLE_SERVER_CONNECTION_PROBLEM_KEY, SERVER_CONNECTION_PROBLEM_KEY, GetContactButtonAction());
				break;
			case AlertType.NEW_VERSION:
				SetAlertPopup(action, exit, TITLE_NEW_VERSION_KEY, UPDATE_NOW_KEY);
				break;
			case AlertType.NO_INTERNET_CONNECTION:
				SetAlertPopup(action, exit, TITLE_NO_INTERNET_CONNECTION_KEY, NO_INTERNET_CONNECTION_KEY);
				break;
			case AlertType.CRITICAL_LOCAL: {
					SetAlertPopup(action, exit, TITLE_CRITICAL_ERROR_LOCAL_KEY, CRITICAL_ERROR_LOCAL_KEY, GetContactButtonAction());
					// A critical local error is also flagged on the GlobalDataHolder singleton; if
					// that instance is null the flag is skipped and only the popup shows.
					GlobalDataHolder instance = GlobalDataHolder.instance;
					if (instance != null) {
						instance.IsCriticalErrorOccured = true;
					}
					break;
				}
			case AlertType.TIME_ERROR:
				SetAlertPopup(action, exit, TITLE_TIME_ERROR_LOCAL_KEY, TIME_ERROR_LOCAL_KEY, GetContactButtonAction());
				break;
			case AlertType.WRONG_DEVICE_ERROR:
				SetAlertPopup(action, exit, TITLE_WRONG_DEVICE_ERROR_LOCAL_KEY, WRONG_DEVICE_ERROR_LOCAL_KEY);
				break;
			}
		}

		/// <summary>
		/// Returns a new delegate, so the permission check runs on each contact click. With
		/// WRITE_EXTERNAL_STORAGE granted it shows the FAQ at once; otherwise it requests the
		/// permission and then either shows the FAQ or defers to SettingsPopupInitializer's deny or
		/// deny-and-never-ask handler.
		/// </summary>
		private UnityAction GetContactButtonAction() {
			return delegate {
				if (UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE)) {
					HelpShiftManager.Instance.ShowFAQ();
				}
				else {
					UniAndroidPermission.RequestPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE, delegate {
						HelpShiftManager.Instance.ShowFAQ();
					}, delegate {
						SettingsPopupInitializer.OnAndroidDenyPermission();
					}, delegate {
						SettingsPopupInitializer.OnAndroidDenyAndNeverAskPermission();
					});
				}
			};
		}

		private void SetAlertPopup(UnityAction action, UnityAction exit, string titleKey, string infoKey, UnityAction contactButtonaction = null) {
			AlertPopupData alertPopupData = new AlertPopupData {
				onExtiButton = exit,
				onOkButton = action,
				titleKey = titleKey,
				infoKey = infoKey,
				onContactButton = contactButtonaction
			};
			popupController.Initialize(alertPopupData);
		}
	}
}
