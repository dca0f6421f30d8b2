/*
 * Keeps the concierge HUD button in step with the service state. It reads the state from the
 * controller, shows one of three content wrappers and sets the click action for that state. It
 * re-reads the state on each OnServiceStateChanged event rather than using the event argument, and
 * hides itself when the concierge feature is not unlocked.
 */
using Hospital;
using UnityEngine;
using UnityEngine.Events;
using MyBeautyFactory;

namespace MireTra
{
    public class ConciergeServiceButtonUI : ButtonUI
    {
        [SerializeField]
        private GameObject WaitingForPlayerContentWrapper;

        [SerializeField]
        private GameObject OrderInProgressContentWrapper;

        [SerializeField]
        private GameObject ReadyToCollectContentWrapper;

        [SerializeField]
        private Sprite[] packageSprites;

        /// <summary>
        /// The subscription stays while the object is inactive, so a button hidden here still keeps
        /// its view updated.
        /// </summary>
        void Start()
        {
            UpdateButtonState();

            // Removing before adding keeps a single subscription, so one event never runs the
            // handler twice.
            ConciergeServiceController.OnServiceStateChanged -= ConciergeServiceController_OnServiceStateChanged;
            ConciergeServiceController.OnServiceStateChanged += ConciergeServiceController_OnServiceStateChanged;

            UnlockableData.FeatureStatus featureStatus = ReferenceHolder.Get().unlockableStaticsController.GetFeatureUnlockingStatus(HospitalAreasMapController.Map.concierge.GetLockedFeatureType());
            if (featureStatus != UnlockableData.FeatureStatus.unlocked)
            {
                this.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The argument is ignored and the controller's computed state is used instead.
        /// </summary>
        void ConciergeServiceController_OnServiceStateChanged(ConciergeServiceController.ConciergeServiceOrderState state)
        {
            UpdateButtonState();
        }

        void OnDestroy()
        {
            ConciergeServiceController.OnServiceStateChanged -= ConciergeServiceController_OnServiceStateChanged;
        }

        void UpdateButtonState()
        {
            ConciergeServiceController.ConciergeServiceOrderState state = ReferenceHolder.Get().conciergeServiceController.GetCurreServiceOrderState();
            switch (state)
            {
                case ConciergeServiceController.ConciergeServiceOrderState.ReadyToCollect:
                    SetReadyToCollectStateView();
                    break;

                case ConciergeServiceController.ConciergeServiceOrderState.InProgress:
                    SetInProgressStateView();
                    break;

                case ConciergeServiceController.ConciergeServiceOrderState.WaitingForPlayerOrder:
                    SetWaitingForPlayerStateView();
                    break;

                // Default and Tutorial show the same view as WaitingForPlayerOrder.
                default:
                    SetWaitingForPlayerStateView();
                    break;
            }
        }

        void SetWaitingForPlayerStateView()
        {
            SetOnClickAction(() => {
                ConciergeServiceController.TriggerButtonEvent();
                UIManager.onGetPanelReference(UiPanel.EnhancedConciergePopup).GetComponent<EnhancedConciergeInitializer>().Open();
            });

            OrderInProgressContentWrapper.SetActive(false);
            ReadyToCollectContentWrapper.SetActive(false);
            WaitingForPlayerContentWrapper.SetActive(true);
        }

        /// <summary>
        /// In-progress and ready states both open the delivery popup; only the icon and the shown
        /// wrapper differ.
        /// </summary>
        void SetInProgressStateView()
        {
            SetOnClickAction(() => {
                ConciergeServiceController.TriggerButtonEvent();
                UIManager.onGetPanelReference(UiPanel.EnhancedDeliveryPopup).GetComponent<EnhancedDeliveryInitializer>().Open(false);
            });

            ReadyToCollectContentWrapper.SetActive(false);
            WaitingForPlayerContentWrapper.SetActive(false);
            OrderInProgressContentWrapper.SetActive(true);
        }

        void SetReadyToCollectStateView()
        {
            // Tier 1 maps to sprite 0, and tier 0 or a tier beyond the array gives a null icon.
            // Example: tier 3 uses packageSprites[2] when three sprites are set.
            int index = ConciergeServiceSynchronizer.Instance.CurrentServiceTier - 1;

            Sprite packageIcon = null;

            if (index < packageSprites.Length && index >= 0)
            {
                packageIcon = packageSprites[index];
            }

            SetOnClickAction(() => {
                ConciergeServiceController.TriggerButtonEvent();
                UIManager.onGetPanelReference(UiPanel.EnhancedDeliveryPopup).GetComponent<EnhancedDeliveryInitializer>().Open(false);
            });

            SetButtonIcon(packageIcon);

            OrderInProgressContentWrapper.SetActive(false);
            WaitingForPlayerContentWrapper.SetActive(false);
            ReadyToCollectContentWrapper.SetActive(true);
        }
    }
}
