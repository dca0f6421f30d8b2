/*
 * Drives the booking panel's widgets and its Animator. Strategies toggle and fill the button,
 * icon, reward object and counter bar, then call SetAnimation. SetAnimation maps a
 * PanelAnimationTag to a trigger name from the serialized table and fires it, deferring through
 * the state monitor while the animator's object is inactive. SetBookingReadyAnimationExit links
 * this panel to BookingReadyStateBehaviour, so the end of the booking-ready state redraws the same
 * data as a gift.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class ServiceHoverBookingPanelUI : MonoBehaviour
    {
        /// <summary>
        /// A tag fires something only if panelAnimationTriggers has an entry for it; a tag with no
        /// entry, including none, plays nothing.
        /// </summary>
        public enum PanelAnimationTag
        {
            none, bookingLanding, bookingReady, bookingRewardIdle
        }

        [System.Serializable]
        private struct PanelAnimationTrigger
        {
            public PanelAnimationTag tag;
            public string trigger;
        }

        [SerializeField] private ButtonUI panelButton = null;
        [SerializeField] private Image treatmentIcon = null;
        [SerializeField] private GameObject rewardObject = null;
        [SerializeField] private ProgressBarUI counterProgressbar = null;

        [Header("Animation")]
        [SerializeField] private Animator panelAnimator = null;
        [SerializeField] private GameObjectStateMonitor panelAnimatorGameObjectStateMonitor = null;
        /// <summary>
        /// Several entries may share a tag, but only the first one found is used.
        /// </summary>
        [SerializeField] private PanelAnimationTrigger[] panelAnimationTriggers = null;

        public void SetPanelActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        public void SetPanelButton(UnityAction onClick)
        {
            panelButton.SetButton(onClick);
        }

        public void SetTreatmentIconActive(bool setActive)
        {
            treatmentIcon.gameObject.SetActive(setActive);
        }

        public void SetTreatmentIcon(Sprite iconSprite)
        {
            treatmentIcon.sprite = iconSprite;
        }

        public void SetRewardObjectActive(bool setActive)
        {
            rewardObject.SetActive(setActive);
        }

        public void SetCounterProgressbarActive(bool setActive)
        {
            counterProgressbar.SetBarActive(setActive);
        }

        public void SetCounterProgressbar(int currentCount, int requiredCount, bool onInit = false)
        {
            counterProgressbar.SetBar(currentCount, requiredCount, ProgressBarUI.progressBarType.amount, onInit: onInit);
        }

        public void SetPanelanimatorEnabled(bool setEnabled)
        {
            panelAnimator.enabled = setEnabled;
        }

        private bool IsPanelAnimationTriggersEmpty()
        {
            if (panelAnimationTriggers == null) return true;
            if (panelAnimationTriggers.Length == 0) return true;

            return false;
        }

        /// <summary>
        /// Triggers stay set until a transition consumes them, so every configured trigger is reset
        /// before a new one is set; otherwise an old unconsumed trigger could fire after the new
        /// one.
        /// </summary>
        private void ClearAllTriggers()
        {
            if (!IsPanelAnimationTriggersEmpty())
            {
                for (int i = 0; i < panelAnimationTriggers.Length; i++)
                {
                    if (!string.IsNullOrEmpty(panelAnimationTriggers[i].trigger))
                    {
                        panelAnimator.ResetTrigger(panelAnimationTriggers[i].trigger);
                    }
                }
            }
        }

        public void SetAnimation(PanelAnimationTag slotAnimationTag)
        {
            ClearAllTriggers();

            string slotTrigger = GetSlotTriggerFromTag(slotAnimationTag);

            if (!string.IsNullOrEmpty(slotTrigger))
            {
                // When the object is inactive, the trigger is handed to the monitor's on-enable
                // action and set once the object is enabled.
                if (panelAnimator.gameObject.activeInHierarchy)
                {
                    panelAnimator.SetTrigger(slotTrigger);
                }
                else
                {
                    panelAnimatorGameObjectStateMonitor.SetOnEnableAction(delegate { panelAnimator.SetTrigger(slotTrigger); });
                }
            }
        }

        /// <summary>
        /// Example: with entries only for bookingLanding and bookingReady, asking for
        /// bookingRewardIdle finds no match and returns the empty string, so SetAnimation only
        /// resets triggers.
        /// </summary>
        private string GetSlotTriggerFromTag(PanelAnimationTag tag)
        {
            if (IsPanelAnimationTriggersEmpty())
            {
                return string.Empty;
            }

            for (int i = 0; i < panelAnimationTriggers.Length; i++)
            {
                if (panelAnimationTriggers[i].tag == tag)
                {
                    return panelAnimationTriggers[i].trigger;
                }
            }

            return string.Empty;
        }

        public void SetBookingReadyAnimationExit(ServiceHoverBookingPanelData data)
        {
            // Declared first so the delegate can refer to itself when it unregisters.
            UnityAction onRemove = null;

            // Runs on exit from the booking-ready state: the data switches to the gift strategy
            // and the reward-idle tag, and the panel is redrawn with it. The handler then removes
            // itself so it runs only once.
            onRemove = delegate 
            {
                data.viewStrategy = new GiftServiceHoverBookingPanelViewStrategy();
                data.animationTag = ServiceHoverBookingPanelUI.PanelAnimationTag.bookingRewardIdle;
                data.viewStrategy.SetView(data, this);

                BookingReadyStateBehaviour.RemoveExitAction(panelAnimator, onRemove);
            };

            BookingReadyStateBehaviour.AddExitAction(panelAnimator, onRemove);
        }
    }
}
