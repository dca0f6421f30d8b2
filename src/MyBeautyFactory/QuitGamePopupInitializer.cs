/*
 * Builds the quit popup's data and hands it to the popup controller. Cancel closes the popup
 * panel, and confirm calls Application.Quit, which Unity ignores in the Editor.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class QuitGamePopupInitializer : UIInitializer
    {
        [SerializeField] private QuitGamePopupController _quitGamePopupController;

        public void Initialize()
        {
            QuitGamePopupData quitGamePopupData = new QuitGamePopupData
            {
                onCancelClicked = () =>
                {
                    UIManager.onClosePanel.Invoke(UiPanel.QuitGamePopup);
                },
                onConfirmClicked = () => { Application.Quit(); },
                viewStrategy = new QuitGamePopupViewStrategy()
            };

            _quitGamePopupController.Initialize(quitGamePopupData);
        }
    }
}
