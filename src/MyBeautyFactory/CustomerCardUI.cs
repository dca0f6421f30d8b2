/*
 * Holds the scene references of a customer card and exposes small setters and getters for them,
 * which CustomerCardViewStrategy drives in one pass. It owns the spawned avatar instance and
 * replaces it on each SetCustomerAvatar call. It also hands its bookmark list, info panel, discard
 * button and toggle group to callers that drive them directly.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class CustomerCardUI : MonoBehaviour
    {
        [SerializeField] private GameObject GiftButton;
        
        [Header("CustomerAvatar")]
        [SerializeField] Transform customerAvatarPivot;

        [Header("Buttons")]
        [SerializeField] private ButtonUI previousCustomerButton;
        [SerializeField] private ButtonUI nextCustomerButton;
        [SerializeField] public ButtonUI closeButton;

        [Header("Discard Button")]
        [SerializeField] private ButtonUI2 discardButton;
        
        [Header("Customer info labels")]
        [SerializeField] private TextMeshProUGUI customerNameLabel;
        [SerializeField] private TextMeshProUGUI customerInfoLabel;
        [SerializeField] private Image giftIcon;

        [Header("Customer Avatar")]
        [SerializeField] ServicesBookmarkListManager bookmarksManager;
        [SerializeField] private ServiceInfoPanelController serviceInfoPanel;

        [Header("Tooltip")]
        [SerializeField] private ServicePackageTooltipController packageTooltip;
        [SerializeField] private ToggleGroup serviceBookmarksToggleGroup;

        /// <summary>
        /// Avatar spawned under customerAvatarPivot by the last SetCustomerAvatar call; it is
        /// destroyed when the next call arrives.
        /// </summary>
        private GameObject currentCustomerAvatar;

        public void SetGiftButtonActive(bool setActive)
        {
            GiftButton.SetActive(setActive);
        }
        public void SetPreviousCustomerButtonActive(bool setActive)
        {
            previousCustomerButton.gameObject.SetActive(setActive);
        }
        
        public void SetNextCustomerButtonActive(bool setActive)
        {
            nextCustomerButton.gameObject.SetActive(setActive);
        }

        public void SetCustomerAvatar(GameObject customerAvatarPrefab, CustomerAvatarData customerAvatarData)
        {
            // A destroyed Unity object compares equal to null, so a reference left stale by an
            // earlier call that returned early is skipped here.
            if (currentCustomerAvatar != null)
            {
                Destroy(currentCustomerAvatar);
            }
            // A null prefab or null data leaves the card with no avatar, because the old one has
            // already been destroyed above.
            if(customerAvatarPrefab == null || customerAvatarData == null)
            {
                return;
            }
            currentCustomerAvatar = Instantiate(customerAvatarPrefab, customerAvatarPivot);
            // Position and scale are reset so the avatar sits exactly on the pivot, whatever the
            // prefab's own transform holds.
            currentCustomerAvatar.transform.localPosition = new Vector3(0, 0, 0);
            currentCustomerAvatar.transform.localScale = new Vector3(1, 1, 1);
            // The prefab must carry a CustomerAvatarController; otherwise GetComponent returns
            // null and this call throws.
            currentCustomerAvatar.GetComponent<CustomerAvatarController>().Initialize(customerAvatarData);
        }

        public void SetPreviousCustommerButton(UnityAction OnClick)
        {
            previousCustomerButton.SetButton(OnClick, null, null, null, true, false);
        }

        public void SetNextCustomerButton(UnityAction OnClick)
        {
            nextCustomerButton.SetButton(OnClick, null, null, null, true, false);
        }

        public void SetCloseButton(UnityAction OnClick)
        {
            closeButton.SetButton(OnClick, null, null, null, true, false);
        }

        public void SetDiscardButton(ButtonUI2Data data)
        {
            discardButton.SetButton(data);
        }

        public void SetCustomerNameLabel(string customerName)
        {
            customerNameLabel.text = customerName;
        }

        public void SetCustomerInfoLabel(string customerInfo)
        {
            customerInfoLabel.text = customerInfo;
        }

        public void SetGiftIcon(Sprite giftIconsprite)
        {
            giftIcon.sprite = giftIconsprite;
        }

        public ButtonUI2 GetDiscardButton()
        {
            return discardButton;
        }

        public ButtonUI2 GetActionButton()
        {
            return serviceInfoPanel.GetActionButton();
        }

        public void SetBookmarks(List<ServiceBookmarkData> data)
        {
            // Rebuilds the list from scratch: existing entries are cleared, then one view is added
            // per item, in list order.
            bookmarksManager.ClearScroll();
            for (var i = 0; i < data.Count; i++)
            {
                bookmarksManager.AddView(data[i]);
            }
        }

        public void SetServiceInfoPanel(ServiceInfoPanelData data)
        {
            serviceInfoPanel.Initialize(data);
        }

        public ServiceRequiredMedicinesManager GetRequiredMedicinesList()
        {
            return serviceInfoPanel.GetRequiredMedicinesList();
        }

        public ToggleGroup GetServiceBookmarksToggleGroup()
        {
            return serviceBookmarksToggleGroup;
        }

        public ServicesBookmarkListManager GetBookmarksManager()
        {
            return bookmarksManager;
        }

        public ServiceInfoPanelController GetServiceInfoPanel()
        {
            return serviceInfoPanel;
        }

        public void SetPackageTooltip(ServicePackageTooltipData data)
        {
            // Holds whether the tooltip was hidden before this call.
            bool initiallyActive = !packageTooltip.gameObject.activeSelf;
            if(data != null)
            {
                // Null data keeps the tooltip's previous content.
                packageTooltip.Initialize(data);
            }
            // A tooltip that was hidden stays hidden after Initialize, so filling it never makes
            // it appear; a visible one keeps whatever state Initialize leaves.
            if(initiallyActive)
            {
                packageTooltip.gameObject.SetActive(false);
            }
        }
    }
}
