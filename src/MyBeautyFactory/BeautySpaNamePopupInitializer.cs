/*
 * Sets up and runs the popup where the player names the spa. Initialize hides the sign indicator,
 * records the current name from GameState, wires the exit, valid-confirm and invalid-confirm
 * callbacks into the popup controller, fills the input with the current name and selects the field
 * in a later frame. A confirmed name is written to GameState, with blank input becoming the
 * default name. Every exit goes through Exit, which compares the name with the recorded one. On a
 * change it reports analytics, updates the sign and the public save; in every case it then
 * broadcasts NamedSpa and closes the panel.
 */
using System.Collections;
using UnityEngine;
using I2.Loc;

namespace MyBeautyFactory
{
    public class BeautySpaNamePopupInitializer : MonoBehaviour
    {
        [SerializeField] private BeautySpaNamePopupController popupController;

        private const int SPA_NAME_LENGHT = 0;
        private const string SPA_DEFAULT_NAME = "DEFAULT SPA NAME";
        private const string WRONG_SPA_NAME = "WRONG_SPA_NAME";
        private const string EMPTY = "";

        /// <summary>
        /// Stored when the confirmed input is blank, and shown as an empty field by SetPreviewName.
        /// </summary>
        private string DEFAULT_SPA_NAME = "My Spa Resort";
        /// <summary>
        /// Name held when the popup opened; SignChange compares the current GameState name against
        /// it.
        /// </summary>
        private string openingHospitalName = string.Empty;

        public void Initialize()
        {
            ReferenceHolder.Get(false).BeautySpaNameSign.SetIndicatorVisible(false);
            // Captured before any confirm, because SetSpaNameInput overwrites
            // GameState.HospitalName and SignChange needs the old value.
            openingHospitalName = GameState.Get(false).HospitalName;

            Debug.LogError(string.Format("name is: {0}!", openingHospitalName));

            BeautySpaNamePopupData data = new BeautySpaNamePopupData()
            {
                onExitButtonPress = () =>
                {
                    Exit();
                },

                textInputPanelData = new TextInputPanelData()
                {
                    onInvalidTextInputConfirmAction = () =>
                    {
                        ShortName();
                    },

                    onValidTextInputConfirmAction = () =>
                    {
                        SetSpaNameInput();
                    },

                    textInputValidator = (string strInput) =>
                    {
                        // Input is rejected only when it is non-empty and shorter than
                        // SPA_NAME_LENGHT; empty input always passes and falls back to the default
                        // name later.
                        if (strInput.Length < SPA_NAME_LENGHT && strInput.Length != 0)
                        {
                            return false;
                        }
                        return true;
                    }
                }
            };

            popupController.Initialize(data);
            SetPreviewName();
            StartCoroutine(SelectInputField());
        }
        public void SetPreviewName()
        {
            // Example: a stored name of "My Spa Resort" leaves the field empty, and any other
            // stored name is shown as is.
            bool isEqual = DEFAULT_SPA_NAME.Equals(GameState.Get(false).HospitalName);

            popupController.GetSpaNamePanel().SetText(GameState.Get(false).HospitalName);
            if (isEqual)
            {
                popupController.GetSpaNamePanel().SetText(string.Empty);
            }
        }
        private IEnumerator SelectInputField()
        {
            // Yielding once moves the selection to a later frame, after Initialize has returned.
            yield return new WaitForSeconds(0F);
            popupController.SetInputTextSelected();
        }
        private bool SignChange()
        {
            // A missing opening name counts as a change, so the sign is refreshed.
            if (openingHospitalName == null)
            {
                return true;
            }
                
            // A case-sensitive compare, so "Spa" and "spa" count as different names.
            bool result = string.Compare(openingHospitalName,GameState.Get(false).HospitalName) != 0;

            Debug.LogError(string.Format("SignChange(), opening name: {0}, gamestate name: {1}", openingHospitalName, GameState.Get(false).HospitalName));
            
            if (result)
            {
                AnalyticsController.instance.ReportHospitalNameChanged(openingHospitalName, GameState.Get(false).HospitalName);
            }

            return result;
        }

        private void SetSpaNameInput(string name = null)
        {
            var tempName = popupController.GetSpaNamePanel().GetText();
            
            Debug.LogError(string.Format("temp spa name: {0}", tempName));

            // Null or empty input stores DEFAULT_SPA_NAME; for example, "" becomes "My Spa
            // Resort".
            GameState.Get(false).HospitalName = string.IsNullOrEmpty(tempName) ? DEFAULT_SPA_NAME : tempName;
            Exit();
        }
        private void ShortName()
        {
            Debug.LogError(string.Format("Invalid text input. Short Name: {0}", ScriptLocalization.Get(WRONG_SPA_NAME)));
            MessageController.instance.ShowMessage(ScriptLocalization.Get(WRONG_SPA_NAME));
        }
        private void Exit()
        {
            Debug.LogError(string.Format("Exitting!"));
            // The particles, sign text and public save change only when the name differs. The
            // NamedSpa event and the panel close below run either way, including on the exit
            // button with nothing confirmed.
            if (SignChange())
            {
                Debug.LogError(string.Format("Sign change."));
                ReferenceHolder.Get(false).BeautySpaNameSign.FireSignChangeParticles();
                ReferenceHolder.Get(false).BeautySpaNameSign.SetNameOnSign();
                Hospital.PublicSaveManager.Instance.UpdatePublicSave();
            }
            NotificationCenter.Instance.NamedSpa.Invoke(new SpaNamedEventArgs(GameState.Get(false).HospitalName, null));

            UIManager.onClosePanel(UiPanel.BeautySpaNamePopup);
        }
    }
}
