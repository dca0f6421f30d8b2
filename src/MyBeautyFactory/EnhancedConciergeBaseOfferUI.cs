/*
 * Holds the UI references for one concierge base offer card, tagged with a tier chosen in the
 * Inspector, and exposes setters that each write one widget: ticket count and time-left text, the
 * offer button's click action and active state, and a badge with its count. Callers match a card
 * to a tier through GetTierType and may call the setters in any order.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class EnhancedConciergeBaseOfferUI : MonoBehaviour
    {
        [SerializeField] private EnhancedConciergeInitializer.TierType _tierType;
        [SerializeField] private ButtonUI _baseOfferButton;

        [Header("Ticket Time ")]
        [SerializeField] private TMPro.TextMeshProUGUI _ticketAmount;
        [SerializeField] private TMPro.TextMeshProUGUI _leftTime;

        [SerializeField] private GameObject _badge;
        [Header("Badge Amount ")]
        [SerializeField] private TMPro.TextMeshProUGUI _badgeAmount;

        #region Public Methods
        /// <summary>
        /// Read-only, so the tier can only come from the serialized field.
        /// </summary>
        public EnhancedConciergeInitializer.TierType GetTierType { get { return _tierType; } }
        public void SetTicketAmount(int amount)
        {
            _ticketAmount.text = amount.ToString();
        }
        public void SetLeftTime(string time)
        {
            _leftTime.text = time;
        }
        public void SetBaseOfferButtonAction(UnityAction action)
        {
            _baseOfferButton.SetOnClickAction(action);
        }

        public void SetBaseOfferButtonActive(bool isOn)
        {
            _baseOfferButton.SetButtonActive(isOn);
        }
        public void SetBadgeState(bool isOn)
        {
            _badge.SetActive(isOn);
        }
        public void SetBadgeAmount(int amount)
        {
            _badgeAmount.text = amount.ToString();
        }
        #endregion
    }
}
