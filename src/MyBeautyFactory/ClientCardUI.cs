/*
 * A Unity view for the customer card screen: it holds inspector-assigned references to labels,
 * buttons, the gift area, the avatar pivot and the service-name rect, and exposes setters and
 * getters that other code uses to fill them. It makes no decisions of its own beyond the
 * single-versus-multiple layout switch. The only runtime state is the spawned avatar instance,
 * which each SetCustomerAvatar call replaces. The service panel list and the door button are
 * handed out through getters so callers can work with them directly.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace MyBeautyFactory
{
    public class ClientCardUI : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI bundleNameLabel;
        [SerializeField] private ClientServicePanelsManager clientServicePanelsManager;
        [SerializeField] public ButtonUI closeButton;
        /// <summary>
        /// The avatar instance this component created; SetCustomerAvatar destroys it before making
        /// or skipping a new one.
        /// </summary>
        private GameObject currentCustomerAvatar;
        [SerializeField] private Transform customerAvatarPivot;
        [SerializeField] private TextMeshProUGUI customerInfoLabel;
        [SerializeField] private TextMeshProUGUI customerNameLabel;
        [SerializeField] private ButtonUI2 doorButton;
        [SerializeField] private GameObject giftContainer;
        [SerializeField] private Image giftIcon;
        [SerializeField] private ButtonUI nextCustomerButton;
        [SerializeField] private ButtonUI previousCustomerButton;
        [SerializeField] private RectTransform serviceNameRect;
        [SerializeField] private TextMeshProUGUI servicesCounterLabel;
        [SerializeField] private TouchHandler ServicesNameTouchHandler;
        /// <summary>
        /// Left inset used by SetServiceNameRect when there are several services; can be changed in
        /// the inspector.
        /// </summary>
        [SerializeField] private float serviceNameLeftMarginMultipleServices = 270;
        [SerializeField] private float serviceNameLeftMarginSingleService = 20;

        public void SetGiftContainerActive(bool setActive)
        {
            giftContainer.SetActive(setActive);
        }

        /// <summary>
        /// Only the left inset (offsetMin.x) changes; the bottom inset is read back and kept. With
        /// the defaults, true gives a left offset of 20 and false gives 270.
        /// </summary>
        public void SetServiceNameRect(bool isSingleService)
        {
            serviceNameRect.offsetMin =
                new Vector2(
                    isSingleService ? serviceNameLeftMarginSingleService : serviceNameLeftMarginMultipleServices,
                    serviceNameRect.offsetMin.y);
        }

        public void SetPreviousCustomerButtonActive(bool setActive)
        {
            previousCustomerButton.gameObject.SetActive(setActive);
        }

        public void SetNextCustomerButtonActive(bool setActive)
        {
            nextCustomerButton.gameObject.SetActive(setActive);
        }

        public void SetScreenActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        /// <summary>
        /// The old avatar is destroyed before the null check, so passing a null prefab or null data
        /// just clears the avatar. Object.Destroy takes effect at the end of the frame, not
        /// immediately.
        /// </summary>
        public void SetCustomerAvatar(GameObject customerAvatarPrefab, CustomerAvatarData customerAvatarData)
        {
            if (currentCustomerAvatar != null)
            {
                Object.Destroy(currentCustomerAvatar);
            }

            if (customerAvatarPrefab == null || customerAvatarData == null)
            {
                return;
            }

            // Parented to the pivot, then position and scale are reset so the avatar sits exactly
            // on the pivot at unit scale whatever transform the prefab was saved with.
            currentCustomerAvatar = Instantiate(customerAvatarPrefab, customerAvatarPivot);
            currentCustomerAvatar.transform.localPosition = new Vector3(0f, 0f, 0f);
            currentCustomerAvatar.transform.localScale = new Vector3(1f, 1f, 1f);
            // The prefab must carry a CustomerAvatarController; otherwise GetComponent returns
            // null and this call throws.
            currentCustomerAvatar.GetComponent<CustomerAvatarController>().Initialize(customerAvatarData);
        }

        public void SetPreviousCustommerButton(UnityAction OnClick)
        {
            previousCustomerButton.SetButton(OnClick);
        }

        public void SetNextCustomerButton(UnityAction OnClick)
        {
            nextCustomerButton.SetButton(OnClick);
        }

        public void SetCloseButton(UnityAction OnClick)
        {
            closeButton.SetButton(OnClick);
        }

        public void SetDoorButton(ButtonUI2Data data)
        {
            doorButton.SetButton(data);
        }

        public void SetCustomerNameLabel(string customerName)
        {
            customerNameLabel.text = customerName;
        }

        public void SetCustomerInfoLabel(string customerInfo)
        {
            customerInfoLabel.text = customerInfo;
        }

        public void SetBundleNameLabel(string bundleName)
        {
            bundleNameLabel.text = bundleName;
        }

        /// <summary>
        /// Example: currentCount 2 and maxCount 5 show "2/5"; no check that the first is not
        /// larger.
        /// </summary>
        public void SetServicesCounterLabel(int currentCount, int maxCount)
        {
            servicesCounterLabel.text = string.Format("{0}/{1}", currentCount, maxCount);
        }

        public void SetGiftIcon(Sprite giftIconsprite)
        {
            giftIcon.sprite = giftIconsprite;
        }

        public ClientServicePanelsManager GetClientServicePanelsManager()
        {
            return clientServicePanelsManager;
        }

        public ButtonUI2 GetDoorButton()
        {
            return doorButton;
        }

        /// <summary>
        /// Both pointer handlers go to the same touch area over the service name.
        /// </summary>
        public void SetServicesNameOnPointerDownHandler(UnityEngine.Events.UnityAction action)
        {
            ServicesNameTouchHandler.SetOnPointerDownHandler(action);
        }
        public void SetServicesNameOnPointerUpHandler(UnityEngine.Events.UnityAction action)
        {
            ServicesNameTouchHandler.SetOnPointerUpHandler(action);
        }
    }
}
