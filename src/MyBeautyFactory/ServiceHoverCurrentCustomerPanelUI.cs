/*
 * Controls one current-customer queue slot: its widgets, a scripted bounce, and two Animators, one
 * for the slot and one for its timer. Strategies call the setters to build a view and then call
 * SetAnimation. SetAnimation resets every configured trigger and fires the ones mapped from the
 * slot and timer tags, deferring to the slot's state monitor while an animator's object is
 * inactive. The bounce is deferred the same way through animateOnEnable and OnEnable.
 * SetDataOnRemoveFromQueueAnimationExit registers with RemoveFromQueueStateBehaviour, so the end
 * of the remove animation redraws the same data with the tag cleared.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class ServiceHoverCurrentCustomerPanelUI : MonoBehaviour
    {
        /// <summary>
        /// A tag resolves to a trigger only through slotAnimationTriggers; unmapped tags fire
        /// nothing.
        /// </summary>
        public enum SlotAnimationTag
        {
            none, addToQueue, landIntoQueue, removeFromQueue, idleEmpty, idleTaken, reset, selectedIdleTaken
        }


        public enum TimerAnimationTag
        {
            none, showTimer, hideTimer, reset
        }

        [System.Serializable]
        private struct SlotAnimationTrigger
        {
            public SlotAnimationTag tag;
            public string trigger;
        }

        [System.Serializable]
        private struct TimerAnimationTrigger
        {
            public TimerAnimationTag tag;
            public string trigger;
        }

        [SerializeField] private GameObject glow = null;
        [SerializeField] private GameObject emptyLabel = null;
        [SerializeField] private ProgressBarUI progressBar = null;
        [SerializeField] private ServiceCustomerPortraitController customerPortrait = null;
        [SerializeField] private ButtonUI2 speedupButton = null;
        [SerializeField] private GameObject diamondBuy = null;
        [SerializeField] private GameObject freeBuy = null;
        [SerializeField] private Image facilityIcon = null;
        [SerializeField] private BounceScriptAnimation bounceAnimator = null;
        [SerializeField] private PointerDownUI pointerDown = null;

        /// <summary>
        /// Pending bounce start that SetBounce stores while the object is inactive; OnEnable runs
        /// it and then clears it.
        /// </summary>
        UnityAction animateOnEnable = null;

        [Header("Animation")]
        [SerializeField] private Animator slotAnimator = null;
        [SerializeField] private Animator timerAnimator = null;
        [SerializeField] private GameObjectStateMonitor slotAnimatorGameObjectStateMonitor = null;
        [SerializeField] private SlotAnimationTrigger[] slotAnimationTriggers = null;
        [SerializeField] private TimerAnimationTrigger[] timerAnimationTriggers = null;

        /// <summary>
        /// ResetAvatarPivotScale restores this value. It is serialized, so the prefab or scene
        /// value overrides this initializer.
        /// </summary>
        [SerializeField] private Vector3 defaultAvatarPivotScale = new Vector3(0.07056092f, 0.07056092f, 0.09163757f);

        /// <summary>
        /// Clearing after the call makes a deferred bounce run on the first enable only, not on
        /// every later one.
        /// </summary>
        void OnEnable()
        {
            if (animateOnEnable != null)
            {
                animateOnEnable();
                animateOnEnable = null;
            }
        }
        public void SetBounce(bool shouldBounce, bool loop)
        {
            // With shouldBounce false nothing happens, so an animation that is already running is
            // not stopped here.
            if (shouldBounce)
            {
                bounceAnimator.SetLoop(loop);

                if (gameObject.activeInHierarchy)
                {
                    RunAnimation();
                }
                else
                {
                    // Only one bounce can be pending; a later deferred call replaces the earlier
                    // delegate.
                    animateOnEnable = delegate { RunAnimation(); };
                }
            }
        }

        void RunAnimation()
        {
            bounceAnimator.StartAnimation();
        }

        public void SetGlowActive(bool setActive)
        {
            glow.SetActive(setActive);
        }

        public void SetEmptyLabelActive(bool setActive)
        {
            emptyLabel.SetActive(setActive);
        }

        public void SetProgressBarActive(bool setActive)
        {
            progressBar.SetBarActive(setActive);
        }

        public void SetCustomerPortraitActive(bool setActive)
        {
            customerPortrait.gameObject.SetActive(setActive);
        }

        public void SetSpeedupButtonActive(bool setActive)
        {
            speedupButton.SetButtonActive(setActive);
        }

        public void SetFacilityIconActive(bool setActive)
        {
            facilityIcon.gameObject.SetActive(setActive);
        }

        public void SetCustomerPortrait(ServiceCustomerPortraitData data)
        {
            customerPortrait.Initialize(data);
        }

        public void SetSpeedupButton(ButtonUI2Data data)
        {
            speedupButton.SetButton(data);
        }

        public void SetFacilityIcon(Sprite facilitySprite)
        {
            facilityIcon.sprite = facilitySprite;
        }

        public void SetProgressBar(int productionTimePassed, int productionTime,bool onInit = false)
        {
            // Uses the shortTime bar type, unlike the booking counter, which uses amount.
            progressBar.SetBar(productionTimePassed, productionTime, ProgressBarUI.progressBarType.shortTime, 0, onInit: onInit);
        }

        /// <summary>
        /// Exactly one of the two purchase objects is active after this call.
        /// </summary>
        public void SetFreeButton(bool isForFree)
        {
            if(isForFree)
            {
                diamondBuy.SetActive(false);
                freeBuy.SetActive(true);
            }
            else
            {
                diamondBuy.SetActive(true);
                freeBuy.SetActive(false);
            }
        }

        public void SetOnPointerDown(UnityAction onPointerDown)
        {
            pointerDown.SetOnPointerDownAction(onPointerDown);
        }

        public ProgressBarUI GetProgressBar()
        {
            return progressBar;
        }

        public ButtonUI2 GetSpeedUpButton()
        {
            return speedupButton;
        }

        public ServiceCustomerPortraitController GetCustomerPortrait()
        {
            return customerPortrait;
        }


        /// <summary>
        /// Null and zero-length tables both count as empty, so the lookups skip their loops when
        /// nothing is configured.
        /// </summary>
        private bool IsSlotAnimationTriggersEmpty()
        {
            if (slotAnimationTriggers == null) return true;
            if (slotAnimationTriggers.Length == 0) return true;

            return false;
        }

        private bool IsTimerAnimationTriggersEmpty()
        {
            if (timerAnimationTriggers == null) return true;
            if (timerAnimationTriggers.Length == 0) return true;

            return false;
        }

        /// <summary>
        /// Resets the configured triggers on both animators, so an earlier unconsumed trigger
        /// cannot fire after the new ones.
        /// </summary>
        private void ClearAllTriggers()
        {
            if (!IsSlotAnimationTriggersEmpty())
            {
                for (int i = 0; i < slotAnimationTriggers.Length; i++)
                {
                    if (!string.IsNullOrEmpty(slotAnimationTriggers[i].trigger))
                    {
                        slotAnimator.ResetTrigger(slotAnimationTriggers[i].trigger);
                    }
                }
            }

            if (!IsTimerAnimationTriggersEmpty())
            {
                for (int i = 0; i < timerAnimationTriggers.Length; i++)
                {
                    if (!string.IsNullOrEmpty(timerAnimationTriggers[i].trigger))
                    {
                        timerAnimator.ResetTrigger(timerAnimationTriggers[i].trigger);
                    }
                }
            }
        }

        public void SetAnimation(SlotAnimationTag slotAnimationTag, TimerAnimationTag timerAnimationTag)
        {
            ClearAllTriggers();

            string slotTrigger = GetSlotTriggerFromTag(slotAnimationTag);
            string timerTrigger = GetTimerTriggerFromTag(timerAnimationTag);

            // The slot trigger is set now if its animator's object is active in the hierarchy;
            // otherwise it is deferred to the slot monitor's on-enable action.
            if (!string.IsNullOrEmpty(slotTrigger))
            {
                if (slotAnimator.gameObject.activeInHierarchy)
                {
                    slotAnimator.SetTrigger(slotTrigger);
                }
                else
                {
                    slotAnimatorGameObjectStateMonitor.SetOnEnableAction(delegate { slotAnimator.SetTrigger(slotTrigger); });
                }
            }
            if (!string.IsNullOrEmpty(timerTrigger))
            {
                if (timerAnimator.gameObject.activeInHierarchy)
                {
                    timerAnimator.SetTrigger(timerTrigger);
                }
                else
                {
                    // The timer has no monitor of its own, so its deferred trigger also waits on
                    // the slot monitor. slotDeferred makes that delegate set the slot trigger too
                    // when it was deferred above. Example: slot active and timer inactive gives
                    // false, so the slot fires now and only the timer waits; both inactive gives
                    // true, so one delegate sets both.
                    bool slotDeferred = !string.IsNullOrEmpty(slotTrigger) && !slotAnimator.gameObject.activeInHierarchy;
                    slotAnimatorGameObjectStateMonitor.SetOnEnableAction(delegate
                    {
                        if (slotDeferred) slotAnimator.SetTrigger(slotTrigger);
                        timerAnimator.SetTrigger(timerTrigger);
                    });
                }
            }
        }

        /// <summary>
        /// The first entry with a matching tag wins. An empty table, or no match, gives the empty
        /// string, which SetAnimation skips.
        /// </summary>
        private string GetSlotTriggerFromTag(SlotAnimationTag tag)
        {
            if (IsSlotAnimationTriggersEmpty())
            {
                return string.Empty;
            }

            for (int i = 0; i < slotAnimationTriggers.Length; i++)
            {
                if (slotAnimationTriggers[i].tag == tag)
                {
                    return slotAnimationTriggers[i].trigger;
                }
            }

            return string.Empty;
        }

        private string GetTimerTriggerFromTag(TimerAnimationTag tag)
        {
            if (IsTimerAnimationTriggersEmpty())
            {
                return string.Empty;
            }

            for (int i = 0; i < timerAnimationTriggers.Length; i++)
            {
                if (timerAnimationTriggers[i].tag == tag)
                {
                    return timerAnimationTriggers[i].trigger;
                }
            }

            return string.Empty;
        }

        public void SetDataOnRemoveFromQueueAnimationExit(ServiceHoverCurrentCustomerPanelData data)
        {
            // Declared before assignment so the delegate can unregister itself.
            UnityAction onRemove = null;

            // Runs on exit from the remove animation's state: the tag becomes none and the same
            // strategy redraws. In the empty strategy this takes the non-remove branch and builds
            // the empty slot. The handler then removes itself so it runs once.
            onRemove = delegate
            {
                data.animationTag = SlotAnimationTag.none;
                data.viewStrategy.SetView(data, this);
                RemoveFromQueueStateBehaviour.RemoveExitAction(slotAnimator, onRemove);
            };

            RemoveFromQueueStateBehaviour.AddExitAction(slotAnimator, onRemove);
        }

        /// <summary>
        /// Puts the avatar pivot back to the serialized default; the empty view calls this after
        /// building its layout.
        /// </summary>
        public void ResetAvatarPivotScale()
        {
            customerPortrait.GetCustomerAvatarPivot().localScale = defaultAvatarPivotScale;
        }

    }
}
