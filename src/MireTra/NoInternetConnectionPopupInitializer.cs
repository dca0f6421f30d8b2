/*
 * Builds the data for the no-connection popup and hands it to the controller. The reload action
 * shows the loading popup if one exists, destroys the hospital map if present, and starts loading
 * the loading scene asynchronously. The contact action depends on the problem type. NonActive and
 * NoInternet get none, which hides the contact button. Every other type opens the FAQ, first
 * requesting Android storage permission if it has not been granted.
 */
using MireTra;
using Hospital;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using MyBeautyFactory;

namespace MireTra
{
    public class NoInternetConnectionPopupInitializer : MonoBehaviour
    {
        [SerializeField] NoInternetConnectionPopupController popupController;

        public void Initialize(NoInternetConnectionPoupType problemType)
        {
            NoInternetConnectionPopupData data = new NoInternetConnectionPopupData();

            data.viewStrategy = new NoInternetConnectionPopupStrategy();
            data.popupType = problemType;
            data.reloadButtonOnClickAction = delegate ()
            {
                GameObject loadingPopup = UIManager.onGetPanelReference(UiPanel.LoadingPopup);
                if (loadingPopup != null)
                {
                    loadingPopup.GetComponent<LoadingPopUpController>().Open(0, 100, 5, "Loading Hospital...");
                    UIManager.onShowPanel(UiPanel.LoadingPopup);
                }
                if (Hospital.HospitalAreasMapController.Map != null)
                {
                    Hospital.HospitalAreasMapController.Map.DestroyMap();
                }
                SceneManager.LoadSceneAsync("LoadingScene");
            };
            data.contactButtonOnClickAction = GetContactButtonAction(problemType); 

            popupController.Initialize(data);
        }

        UnityAction GetContactButtonAction(NoInternetConnectionPoupType problemType)
        {
            // Returning null here is what hides the contact button, because the strategy shows it
            // only for a non-null action.
            if (problemType == NoInternetConnectionPoupType.NonActive || problemType == NoInternetConnectionPoupType.NoInternet)
            {
                return null;
            }

            return delegate ()
            {
                if (UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE) == true)
                {
                    HelpShiftManager.Instance.ShowFAQ();
                }
                else
                {
                    // The three callbacks cover three outcomes: granted, denied, and denied with
                    // never-ask. Only the granted path goes on to show the FAQ.
                    UniAndroidPermission.RequestPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE,
                                                            () => HelpShiftManager.Instance.ShowFAQ(),
                                                            () => SettingsPopupInitializer.OnAndroidDenyPermission(),
                                                            () => SettingsPopupInitializer.OnAndroidDenyAndNeverAskPermission());
                }
            };
        }
    }
}
