/*
 * Drives one slot of the hover queue. It toggles the empty label, customer portrait and facility
 * icon, wires a pointer-down callback, and plays bounce and animator-trigger animations.
 * Animations requested while the slot is inactive are held back and run once the object is
 * enabled: the bounce through a local on-enable callback, triggers through a
 * GameObjectStateMonitor. View strategies call these setters, and
 * SetDataOnRemoveFromQueueAnimationExit lets a strategy redraw the slot after the removal
 * animation ends.
 */
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using MyBeautyFactory;

namespace MireTra
{
    public class ServiceHoverQueueSlotUI : MonoBehaviour
    {
        [SerializeField]
        private GameObject emptyLabel;

        [SerializeField]
        private ServiceCustomerPortraitController customerPortrait;

        [SerializeField]
        private Image facilityIcon;

        [SerializeField]
        private BounceScriptAnimation bounceAnimator;

        [SerializeField]
        private PointerDownUI pointerDown;

        [SerializeField]
        private Animator slotAnimator;

        [SerializeField]
        private GameObjectStateMonitor slotAnimatorGameObjectStateMonitor;

        /// <summary>
        /// Maps each animation tag to an Animator trigger name. Entries with an empty trigger are
        /// skipped when resetting, and a tag with no entry plays nothing.
        /// </summary>
        [SerializeField]
        private SlotAnimationTrigger[] slotAnimationTriggers;

        public enum SlotAnimationTag
        {
            none,
            addToQueue,
            landIntoQueue,
            removeFromQueue,
            idleEmpty,
            idleTaken,
            selectedIdleTaken
        }

        [System.Serializable]
        private struct SlotAnimationTrigger
        {
            public SlotAnimationTag tag;
            public string trigger;
        }

        /// <summary>
        /// Holds at most one pending bounce, so a later deferred request overwrites an earlier one.
        /// </summary>
        private UnityAction animateOnEnable;

        private void OnEnable()
        {
            if (animateOnEnable != null)
            {
                animateOnEnable();
                // Cleared after running so the bounce plays once, not on every later enable.
                animateOnEnable = null;
            }
        }

        public void SetEmptyLabelActive(bool setActive)
        {
            this.emptyLabel.SetActive(setActive);
        }

        public void SetCustomerPortraitActive(bool setActive)
        {
            this.customerPortrait.gameObject.SetActive(setActive);
        }

        public void SetFacilityIconActive(bool setActive)
        {
            this.facilityIcon.gameObject.SetActive(setActive);
        }

        public void SetCustomerPortrait(ServiceCustomerPortraitData data)
        {
            this.customerPortrait.Initialize(data);
        }

        public void SetFacilityIcon(Sprite facilitySprite)
        {
            this.facilityIcon.sprite = facilitySprite;
        }

        public void SetBounce(bool shouldBounce, bool loop)
        {
            // Passing false does nothing and leaves any running bounce as it is.
            if (shouldBounce)
            {
                this.bounceAnimator.SetLoop(loop);
                // A bounce requested while the object is inactive waits for OnEnable instead of
                // starting now.
                if (gameObject.activeInHierarchy)
                {
                    RunAnimation();
                }
                else
                {
                    animateOnEnable = delegate
                    {
                        RunAnimation();
                    };
                }
            }
        }

        public void SetOnPointerDown(UnityAction onPointerDown)
        {
            this.pointerDown.SetOnPointerDownAction(onPointerDown);
        }

        private void RunAnimation()
        {
            this.bounceAnimator.StartAnimation(null);
        }

        public ServiceCustomerPortraitController GetCustomerPortrait()
        {
            return this.customerPortrait;
        }

        private bool IsSlotAnimationTriggersEmpty()
        {
            if (this.slotAnimationTriggers == null)
            {
                return true;
            }

            if (this.slotAnimationTriggers.Length == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resets every configured trigger on the slot animator. It does nothing when no triggers
        /// are configured.
        /// </summary>
        private void ClearAllTriggers()
        {
            if (this.IsSlotAnimationTriggersEmpty())
            {
                return;
            }

            for (int i = 0; i < this.slotAnimationTriggers.Length; i++)
            {
                if (!string.IsNullOrEmpty(this.slotAnimationTriggers[i].trigger))
                {
                    this.slotAnimator.ResetTrigger(this.slotAnimationTriggers[i].trigger);
                }
            }
        }

        public void SetAnimation(SlotAnimationTag tag)
        {
            // All known triggers are reset first so that a trigger set earlier but not yet
            // consumed cannot fire alongside the new one. This happens even when the new tag has
            // no trigger.
            this.ClearAllTriggers();

            string trigger = this.GetTriggerFromTag(tag);
            if (string.IsNullOrEmpty(trigger))
            {
                return;
            }

            if (this.slotAnimator.gameObject.activeInHierarchy)
            {
                this.slotAnimator.SetTrigger(trigger);
            }
            else
            {
                // The trigger name is captured, so the requested state is applied when the
                // animator's object becomes active.
                this.slotAnimatorGameObjectStateMonitor.SetOnEnableAction(delegate() { this.slotAnimator.SetTrigger(trigger); });
            }
        }

        private string GetTriggerFromTag(SlotAnimationTag tag)
        {
            if (this.IsSlotAnimationTriggersEmpty())
            {
                return string.Empty;
            }

            // The first entry with a matching tag wins. For example, if two entries are tagged
            // addToQueue, only the first one's trigger is returned.
            for (int i = 0; i < this.slotAnimationTriggers.Length; i++)
            {
                if (this.slotAnimationTriggers[i].tag == tag)
                {
                    return this.slotAnimationTriggers[i].trigger;
                }
            }

            return string.Empty;
        }

        public void SetDataOnRemoveFromQueueAnimationExit(ServiceHoverQueueSlotData data)
        {
            // Declared before it is assigned so the delegate can refer to itself and unregister
            // after its first run, which makes it a one-shot exit hook on this animator.
            UnityAction onRemove = null;
            onRemove = delegate()
            {
                // Reset to none so the redraw below does not apply the removal tag again.
                data.animationTag = ServiceHoverQueueSlotUI.SlotAnimationTag.none;
                data.viewStrategy.SetView(data, this);

                RemoveFromQueueStateBehaviour.RemoveExitAction(this.slotAnimator, onRemove);
            };

            RemoveFromQueueStateBehaviour.AddExitAction(this.slotAnimator, onRemove);
        }
    }
}
