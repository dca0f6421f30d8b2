/*
 * Scene-side view for a customer's info panel. It spawns and replaces the customer's avatar prefab
 * under a pivot and fills the name, info and timer labels. It also toggles the placeholder avatar,
 * question mark, timer and dismiss button. Its only state is the avatar instance it created, so
 * the next SetCustomerAvatar call can destroy that instance first.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Serialization;
using UnityEngine.Events;
using SimpleUI;

namespace MyBeautyFactory
{
    public class CCV3CustomerInfoPanelUI : MonoBehaviour
    {
        #region Serialized Fields
        [SerializeField] private Transform customerAvatarPivot;
        [SerializeField] private TextMeshProUGUI customerNameLabel;
        [SerializeField] private TextMeshProUGUI customerInfoLabel;
        [SerializeField] private GameObject unknownCustomerAvatar;

        [SerializeField] private GameObject timerContent;
        [SerializeField] private GameObject questionMark;
        [SerializeField] private TextMeshProUGUI timerText;
        [SerializeField] private ButtonUI dismissButton;
        #region PrivateFields
        /// <summary>
        /// The avatar instance spawned by the last SetCustomerAvatar call; this panel owns it and
        /// destroys it on the next call.
        /// </summary>
        private GameObject currentCustomerAvatar;
        #endregion
        #endregion

        #region PublicMethods
        public void SetCustomerAvatar(GameObject customerAvatarPrefab, CustomerAvatarData customerAvatarData)
        {
            // The old avatar is destroyed before the null check, so a call with nulls just clears
            // the pivot; the unknown-customer strategy relies on this.
            if (currentCustomerAvatar != null)
            {
                Destroy(currentCustomerAvatar);
            }

            // Both the prefab and its data are needed; if either is null, no avatar is shown.
            if ((customerAvatarPrefab == null) || (customerAvatarData == null))
            {
                return;
            }

            currentCustomerAvatar = Instantiate(customerAvatarPrefab, customerAvatarPivot);
            // Resets to the pivot's origin and unit scale so the prefab's own local position and
            // scale do not offset or resize it inside the panel.
            currentCustomerAvatar.transform.localPosition = new Vector3(0, 0, 0);
            currentCustomerAvatar.transform.localScale = new Vector3(1, 1, 1);
            // The prefab must carry a CustomerAvatarController; otherwise GetComponent returns
            // null and this line throws.
            currentCustomerAvatar.GetComponent<CustomerAvatarController>().Initialize(customerAvatarData);
        }

        public void SetCustomerNameLabelActive(bool setActive)
        {
            customerNameLabel.gameObject.SetActive(setActive);
        }

        public void SetDismissButtonActive(bool setActive)
        {
            dismissButton.gameObject.SetActive(setActive);
        }

        public void SetDismissButtonAction(UnityAction onClick)
        {
            // Only the click callback varies; the other arguments are the same fixed values the
            // cinema popup's buttons pass.
            dismissButton.SetButton(onClick, null, null, null, true, false);
        }

        public void SetCustomerNameLabel(string customerName)
        {
            customerNameLabel.text = customerName;
        }

        public void SetCustomerInfoLabelActive(bool setActive)
        {
            customerInfoLabel.gameObject.SetActive(setActive);
        }

        public void SetCustomerInfoLabel(string customerInfo)
        {
            customerInfoLabel.text = customerInfo;
        }
        
        public void SetUnknownCustomerAvatarActive(bool setActive)
        {
            unknownCustomerAvatar.SetActive(setActive);
        }

        public void SetTimerContentActive(bool setActive)
        {
            timerContent.SetActive(setActive);
        }

        public void SetQuestionMarkActive(bool setActive)
        {
            questionMark.SetActive(setActive);
        }
        
        public void SetTimerText(int timeLeft)
        {
            // timeLeft is handed to TimeHelper.GetFormattedShortTime as an int, and that helper
            // decides its unit and format.
            timerText.text = TimeHelper.GetFormattedShortTime(timeLeft);
        }

        public TextMeshProUGUI GetTimerText()
        {
            return timerText;
        }
        #endregion
    }
}
