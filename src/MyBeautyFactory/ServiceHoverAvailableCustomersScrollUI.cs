/*
 * Hover panel that shows available customers for a service, or an info text, a gift button or a
 * countdown in their place; strategies hide its optional parts, then switch on the ones they use.
 * A requested width is clamped, then either set directly when the width animator is inactive or
 * animated. Bounce waits until the service popup reports itself shown through a static event.
 * Animation triggers are looked up by tag and handed to a state monitor when the animator's object
 * is inactive.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using System;

namespace MyBeautyFactory
{
    public class ServiceHoverAvailableCustomersScrollUI : MonoBehaviour
    {
        /// <summary>
        /// Keys into animationTriggers; a tag has a trigger only if the inspector lists one for it.
        /// </summary>
        public enum AnimationTag
        {
            none = 0,
            showNewGuests = 1
        }

        [SerializeField]
        private RectTransform panelRect;
        [SerializeField]
        private AvailableCustomersScrollManager customersScroll;
        [SerializeField]
        private TextMeshProUGUI infoText;
        [SerializeField]
        private RectWidthScriptAnimation widthAnimator;
        [SerializeField]
        private BounceScriptAnimation arrowBounceAnimator;
        [SerializeField]
        private DragUI dragUI;
        [SerializeField]
        private Image serviceIcon;
        [SerializeField]
        private ButtonUI serviceGiftButton;
        [SerializeField]
        private Animator serviceAvailableCustomersAnimator;
        [SerializeField]
        private GameObject particlesStartsRewardObject;
        [SerializeField]
        private GameObject partilesIdleObject;
        /// <summary>
        /// The width limits and the per-slot step used by the slot-count overload of
        /// SetDesiredWidth.
        /// </summary>
        [SerializeField]
        private float minWidth;
        [SerializeField]
        private float maxWidth;
        [SerializeField]
        private float objectAndSpaceWidth;
        [SerializeField]
        private GameObject timerInfo;
        [SerializeField]
        private GameObject timerWrapper;
        [SerializeField]
        private ButtonUI2 timerSpeedupButton;
        [SerializeField]
        private GameObjectStateMonitor animatorGameObjectStateMonitor;
        [SerializeField]
        private float scrollAnimationLength = 0.3f;
        [SerializeField]
        private AnimationTrigger[] animationTriggers;
        [SerializeField]
        private TextMeshProUGUI timerText;
        [SerializeField]
        private TextMeshProUGUI speedupPriceText;

        public void SetTimerInfoActive(bool setActive)
        {
            timerInfo.SetActive(setActive);
        }

        public void SetTimerWrapperActive(bool setActive)
        {
            timerWrapper.SetActive(setActive);
        }

        public void SetTimerSpeedupButtonActive(bool setActive)
        {
            timerSpeedupButton.SetButtonActive(setActive);
        }

        public void SetTimerSpeedupButton(ButtonUI2Data data)
        {
            timerSpeedupButton.SetButton(data);
        }

        public void SetTimerText(int timeLeft)
        {
            timerText.text = SimpleUI.TimeHelper.GetFormattedShortTime(timeLeft);
        }

        public TextMeshProUGUI GetTimerText()
        {
            return timerText;
        }

        public void SetSpeedupPriceText(int price)
        {
            speedupPriceText.text = price.ToString();
        }

        public TextMeshProUGUI GetSpeedupPriceText()
        {
            return speedupPriceText;
        }

        /// <summary>
        /// A null sprite hides the icon rather than showing an empty image.
        /// </summary>
        public void SetServiceIcon(Sprite sprite)
        {
            if (sprite == null)
            {
                serviceIcon.gameObject.SetActive(false);
                return;
            }

            serviceIcon.sprite = sprite;
            serviceIcon.gameObject.SetActive(true);
        }

        public void SetCustomersScrollActive(bool setActive)
        {
            customersScroll.gameObject.SetActive(setActive);
        }

        public void SetInfoTextActive(bool setActive)
        {
            infoText.gameObject.SetActive(setActive);
        }

        /// <summary>
        /// Toggles both particle objects and the gift button together.
        /// </summary>
        public void SetServiceGiftActive(bool setActive)
        {
            particlesStartsRewardObject.SetActive(setActive);
            partilesIdleObject.SetActive(setActive);
            serviceGiftButton.SetButtonActive(setActive);
        }

        public void SetServiceGiftButtonAction(UnityAction action)
        {
            serviceGiftButton.SetButton(action, null, null, null, true, false);
        }

        public void SetInfoText(string term)
        {
            infoText.SetText(term);
        }

        public AvailableCustomersScrollManager GetCustomersScroll()
        {
            return customersScroll;
        }

        /// <summary>
        /// The width is clamped to the range minWidth to maxWidth. When the animator's object is
        /// inactive, only the rect width is set at once and its height is kept; otherwise the
        /// animator runs toward the new width.
        /// </summary>
        public void SetDesiredWidth(float width, bool useConstant = false)
        {
            widthAnimator.SetUseConstant(useConstant);
            width = Mathf.Clamp(width, minWidth, maxWidth);

            if (!widthAnimator.gameObject.activeInHierarchy)
            {
                panelRect.sizeDelta = new Vector2(width, panelRect.sizeDelta.y);
                return;
            }

            widthAnimator.SetEndWidth(width);
            widthAnimator.StartAnimation(null);
        }

        /// <summary>
        /// minWidth covers two slots, and each further slot adds objectAndSpaceWidth. Example:
        /// minWidth 300, step 100 and 5 slots give 300 + 3 × 100 = 600 before clamping. A count of
        /// 0 or 1 yields less than minWidth and is clamped back up.
        /// </summary>
        public void SetDesiredWidth(int objectCount, bool useConstant = false)
        {
            float width = minWidth + ((objectCount - 2) * objectAndSpaceWidth);
            SetDesiredWidth(width, useConstant);
        }

        /// <summary>
        /// Unsubscribes from the static event so that a disabled panel no longer starts the bounce.
        /// </summary>
        private void OnDisable()
        {
            UIComponent.OnShowed -= RunAnimationOnShowed;
        }

        /// <summary>
        /// Removing before adding keeps a single subscription across repeated calls; passing false
        /// leaves an existing subscription in place until OnDisable.
        /// </summary>
        public void SetBounce(bool shouldBounce)
        {
            if (shouldBounce)
            {
                UIComponent.OnShowed -= RunAnimationOnShowed;
                UIComponent.OnShowed += RunAnimationOnShowed;
            }
        }

        /// <summary>
        /// Called for every panel that is shown; only the service popup starts the bounce.
        /// </summary>
        private void RunAnimationOnShowed(UiPanel panel)
        {
            if (panel == UiPanel.ServicePopup)
            {
                arrowBounceAnimator.StartAnimation(null);
            }
        }

        public void SetDragUI(UnityAction onDragStart)
        {
            dragUI.SetOnDragStartAction(onDragStart);
        }

        private bool IsAnimationTriggersEmpty()
        {
            if (animationTriggers == null)
            {
                return true;
            }

            if (animationTriggers.Length == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resets every configured trigger so that one left set by an earlier call does not fire
        /// together with the new one.
        /// </summary>
        private void ClearAllTriggers()
        {
            if (IsAnimationTriggersEmpty())
            {
                return;
            }

            for (int i = 0; i < animationTriggers.Length; ++i)
            {
                if (!string.IsNullOrEmpty(animationTriggers[i].trigger))
                {
                    serviceAvailableCustomersAnimator.ResetTrigger(animationTriggers[i].trigger);
                }
            }
        }

        /// <summary>
        /// A tag with no trigger only clears triggers. When the animator's object is inactive,
        /// setting the trigger is handed to the state monitor to run when the object is enabled.
        /// </summary>
        public void SetAnimation(AnimationTag tag)
        {
            ClearAllTriggers();
            string trigger = GetTriggerFromTag(tag);

            if (string.IsNullOrEmpty(trigger))
            {
                return;
            }

            if (serviceAvailableCustomersAnimator.gameObject.activeInHierarchy)
            {
                serviceAvailableCustomersAnimator.SetTrigger(trigger);
            }
            else
            {
                animatorGameObjectStateMonitor.SetOnEnableAction(delegate
                {
                    serviceAvailableCustomersAnimator.SetTrigger(trigger);
                });
            }
        }

        /// <summary>
        /// Returns the first entry whose tag matches, ignoring later duplicates; a missing or empty
        /// array gives an empty string.
        /// </summary>
        private string GetTriggerFromTag(AnimationTag tag)
        {
            if (IsAnimationTriggersEmpty())
            {
                return string.Empty;
            }

            for (int i = 0; i < animationTriggers.Length; ++i)
            {
                if (animationTriggers[i].tag == tag)
                {
                    return animationTriggers[i].trigger;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Inspector pair that maps a tag to an animator trigger name.
        /// </summary>
        [Serializable]
        private struct AnimationTrigger
        {
            public AnimationTag tag;
            public string trigger;
        }
    }
}
