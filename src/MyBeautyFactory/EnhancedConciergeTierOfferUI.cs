/*
 * View for a single tier offer card. Its setters write the sprites, the frame's visibility, the
 * click action, the amount text and the badge, and two methods drive the select and unselect
 * animator triggers.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace MyBeautyFactory
{
    public class EnhancedConciergeTierOfferUI : MonoBehaviour
    {
        [SerializeField] private Image _bgImage;
        [SerializeField] private Image _offerIcon;
        [SerializeField] private Image _offerFrame;

        [SerializeField] private ButtonUI _offerButton;
        [SerializeField] private TMPro.TextMeshProUGUI _offerAmount;

        [SerializeField] private Animator _offerAnimator;

        [SerializeField] private GameObject _badge;
        [Header("Badge Amount ")]
        [SerializeField] private TMPro.TextMeshProUGUI _badgeAmount;

        /// <summary>
        /// Both names must match trigger parameters on the card's Animator controller.
        /// </summary>
        private const string SELECT_ANIMATION_TRIGGER = "SelectTier";
        private const string UNSELECT_ANIMATION_TRIGGER = "UnSelectTier";

        public void SetBgImage(Sprite sprite)
        {
            _bgImage.sprite = sprite;
        }
        public void SetOfferIcon(Sprite sprite)
        {
            _offerIcon.sprite = sprite;
        }
        public void SetOfferFrameEnable(bool isOn)
        {
            _offerFrame.gameObject.SetActive(isOn);
        }
        public void SetOfferButtonAction(UnityAction action)
        {
            _offerButton.SetOnClickAction(action);
        }
        public void SetOfferAmount(int amount)
        {
            _offerAmount.text = amount.ToString();
        }
        public void SetSelectAnimation()
        {
            // An Animator trigger stays set until a transition consumes it, so the opposite
            // trigger is reset first; otherwise a quick unselect then select could leave both
            // pending and play the stale one.
            _offerAnimator.ResetTrigger(UNSELECT_ANIMATION_TRIGGER);
            _offerAnimator.SetTrigger(SELECT_ANIMATION_TRIGGER);
        }
        public void SetUnSelectAnimation()
        {
            // This mirrors SetSelectAnimation: clearing the select trigger keeps an unconsumed
            // select from firing after this unselect.
            _offerAnimator.ResetTrigger(SELECT_ANIMATION_TRIGGER);
            _offerAnimator.SetTrigger(UNSELECT_ANIMATION_TRIGGER);
        }
        public void SetBadgeState(bool isOn)
        {
            _badge.SetActive(isOn);
        }
        public void SetBadgeAmount(int amount)
        {
            _badgeAmount.text = amount.ToString();
        }
    }
}
