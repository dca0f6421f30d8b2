/*
 * Toggles the parts of one daily reward day slot and plays its reward or claimed animation. The
 * two Subscribe methods hook the static panel-shown event so that the matching animator trigger
 * fires when the daily reward popup appears. OnDisable removes both hooks and resets both
 * triggers, so a trigger that is still pending does not fire when the slot is shown again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class DailyRewardDayUI : MonoBehaviour
    {
        [SerializeField]
        private GameObject checkmark;

        [SerializeField]
        private GameObject glow;

        [SerializeField]
        private GameObject reward;

        [SerializeField]
        private GameObject BG_inactive;

        [SerializeField]
        private GameObject BG_active;

        [SerializeField]
        private Sprite collectedBgSprite;

        [SerializeField]
        private Sprite availableBgSprite;

        [SerializeField]
        private Animator anim;

        private const string REWARD_TRIGGER = "reward";

        private const string CLAIMED_TRIGGER = "claimed";

        private void OnDisable()
        {
            // Both are removed even if only one was added; removing a handler that is not
            // subscribed does nothing.
            UIComponent.OnShowed -= RunAnimationOnShowed;
            UIComponent.OnShowed -= RunAnimationOnClaimed;

            anim.ResetTrigger(REWARD_TRIGGER);
            anim.ResetTrigger(CLAIMED_TRIGGER);
        }

        public void SetCheckmarkActive(bool setActive)
        {
            checkmark.SetActive(setActive);
        }

        public void SetGlowActive(bool setActive)
        {
            glow.SetActive(setActive);
        }

        public void SetRewardActive(bool setActive)
        {
            reward.SetActive(setActive);
        }

        /// <summary>
        /// The two backgrounds are mutually exclusive: a collected day shows the inactive one and
        /// an uncollected day shows the active one.
        /// </summary>
        public void SetBg(bool isCollected)
        {
            BG_inactive.SetActive(isCollected);
            BG_active.SetActive(!isCollected);
        }

        /// <summary>
        /// The handler stays subscribed until OnDisable, and any popup show in between fires the
        /// trigger.
        /// </summary>
        public void SubscribeRevealAnimation()
        {
            UIComponent.OnShowed += RunAnimationOnShowed;
        }

        /// <summary>
        /// Other panels being shown are ignored; only the daily reward popup starts the animation.
        /// </summary>
        private void RunAnimationOnShowed(UiPanel panel)
        {
            if (panel == UiPanel.DailyRewardPopup)
            {
                anim.SetTrigger(REWARD_TRIGGER);
            }
        }

        public void SubscribeClaimedAnimation()
        {
            UIComponent.OnShowed += RunAnimationOnClaimed;
        }

        private void RunAnimationOnClaimed(UiPanel panel)
        {
            if (panel == UiPanel.DailyRewardPopup)
            {
                anim.SetTrigger(CLAIMED_TRIGGER);
            }
        }

        public void SetAnimatorEnabled(bool setEnabled)
        {
        }
    }
}
