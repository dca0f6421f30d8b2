/*
 * Serialized references to a panel's widgets, with small setters that show, hide or fill each one.
 * The view strategies call these setters in sequence to build a layout. The panel owns at most one
 * spawned customer avatar and replaces it on each SetCustomerAvatar call. It hands its progress
 * bar and speed-up button out to callers that configure them directly.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class CustomerServicePanelUI : MonoBehaviour
    {
        [SerializeField]
        private GameObject addClientImage = null;
        [SerializeField]
        private Transform customerAvatarPivot = null;
        [SerializeField]
        private ButtonUI speedupButton = null;
        [SerializeField]
        private ButtonUI addCustomerButton = null;
        [SerializeField]
        private ButtonUI enlargeButton = null;
        [SerializeField]
        private ProgressBarUI progressBar = null;
        [SerializeField]
        private TMPro.TextMeshProUGUI customerName = null;

        [SerializeField]
        private TMPro.TextMeshProUGUI InQueueText = null;
        [SerializeField]
        private TMPro.TextMeshProUGUI QueueSizeText = null;

        /// <summary>
        /// Avatar instance spawned by SetCustomerAvatar under customerAvatarPivot, destroyed before
        /// the next one is spawned.
        /// </summary>
        private GameObject currentCustomerAvatar = null;

        public void SetPanelActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        public void SetAddCustomerButtonActive(bool setActive)
        {
            addCustomerButton.SetButtonActive(setActive);
        }

        public void SetSpeedUpButtonActive(bool setActive)
        {
            speedupButton.SetButtonActive(setActive);
        }

        public void SetProgressBarActive(bool setActive)
        {
            progressBar.SetBarActive(setActive);
        }

        public void SetCustomerNameActive(bool setActive)
        {
            customerName.gameObject.SetActive(setActive);
        }


        public void SetCustomerAvatarActive(bool setActive)
        {
            customerAvatarPivot.gameObject.SetActive(setActive);
        }

        public void SetAddClientImageActive(bool setActive)
        {
            addClientImage.SetActive(setActive);
        }

        public void SetCustomerAvatar(GameObject customerAvatarPrefab, CustomerAvatarData customerAvatarData)
        {
            // The old avatar is removed before the null check, so passing a null prefab or null
            // data clears the pivot and leaves it empty.
            if (currentCustomerAvatar != null)
            {
                Destroy(currentCustomerAvatar);
            }

            if (customerAvatarPrefab == null || customerAvatarData == null)
            {
                return;
            }

            // Parented to the pivot, then local position and scale are reset so the avatar sits
            // exactly at the pivot at unit size whatever the prefab's own transform.
            currentCustomerAvatar = Instantiate(customerAvatarPrefab, customerAvatarPivot);
            currentCustomerAvatar.transform.localPosition = new Vector3(0,0,0);
            currentCustomerAvatar.transform.localScale = new Vector3(1, 1, 1);
            // The prefab root must carry a CustomerAvatarController, which receives the avatar
            // data to set itself up.
            currentCustomerAvatar.GetComponent<CustomerAvatarController>().Initialize(customerAvatarData);
        }

        public void SetSpeedUpButton(UnityAction onClick, int price)
        {
            // The price is shown as plain text; for example, 25 becomes "25".
            speedupButton.SetButton(onClick, price.ToString());
        }

        public void SetAddCustomerButton(UnityAction onClick)
        {
            addCustomerButton.SetButton(onClick);
        }

        public void SetEnlargeButton(UnityAction onClick)
        {
            enlargeButton.SetButton(onClick);
        }

        /// <summary>
        /// Unlike the other widgets, the enlarge button is toggled on its game object directly, and
        /// the strategies' ClearScreen leaves it alone.
        /// </summary>
        public void SetEnlargeButtonVisible(bool isVisisble)
        {
            enlargeButton.gameObject.SetActive(isVisisble);
        }

        public void SetProgressBar(int timePast, int totalTime)
        {
            progressBar.SetBar(timePast, totalTime, ProgressBarUI.progressBarType.time, 0, false);
        }

        public void SetCustomerName(string customerNameText)
        {
            customerName.text = customerNameText;
        }

        public void SetQueueSize(int queueSize)
        {
            // Builds the label without localization; for example, 3 gives "QueueSize: 3".
            QueueSizeText.text = "QueueSize: " + queueSize;
        }

        public void SetInQueueAmount(int inQueueAmount)
        {
            InQueueText.text = "InQueue: " + inQueueAmount;
        }

        public void SetPanelHorizontalPosition(float horizontalPosition)
        {
            // Only x changes, while y and z keep their current local values, so the strategies can
            // slide the panel sideways to 0 or 70.
            transform.localPosition = new Vector3(horizontalPosition, transform.localPosition.y, transform.localPosition.z);
        }

        /// <summary>
        /// Returned directly so callers can set the bar values that the strategies do not set.
        /// </summary>
        public ProgressBarUI GetProgressBar()
        {
            return progressBar;
        }

        public ButtonUI GetSpeedupButton()
        {
            return speedupButton;
        }
    }
}
