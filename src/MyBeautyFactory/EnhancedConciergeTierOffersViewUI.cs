/*
 * Tier offer view of the concierge. It exposes a fixed array of tier offer slots, sets the ticket
 * cost and timer texts, controls the ticket button's gray state and click action, and maps a
 * 1-based tier to a background sprite. The initializer fills the slots and arms the button through
 * these members.
 */
namespace MyBeautyFactory
{
    using I2.Loc;
    using System;
    using TMPro;
    using UnityEngine;
    using UnityEngine.Events;
    public class EnhancedConciergeTierOffersViewUI : AbstractScrollUIManager<EnhancedConciergeTierOfferData, EnhancedConciergeTierOfferUI>
    {
        [Header("Offers Bg sprites")]
        [SerializeField]
        private EnhancedTypeView[] enhancedTypeView;
        [Header("Button")]
        [SerializeField]
        private ButtonUI2 _ticketButton;
        [Header("Timer & ticket cost")]
        [SerializeField]
        private TextMeshProUGUI _ticketCost;
        [SerializeField]
        private TextMeshProUGUI _timerText;
        [Header("Tier offers")]
        [SerializeField]
        private EnhancedConciergeTierOfferController[] enhancedConciergeTierOffer;

        private LightSweepScriptAnimation _lightSweep;
        public LightSweepScriptAnimation GetLightSweep
        {
            // Finds the first LightSweepScriptAnimation among the children on first access and
            // keeps it in _lightSweep for later calls.
            get => _lightSweep ?? (_lightSweep = GetComponentInChildren<LightSweepScriptAnimation>());
        }

        public void SetTicketButtonAction(UnityAction action)
        {
            _ticketButton.SetOnClickAction(action);
        }

        public void SetTicketButtonGrayScale(bool isGrayScale)
        {
            _ticketButton.SetGrayscale(isGrayScale);
            // Graying also clears the click action. Un-graying leaves the current action in place,
            // so callers assign one separately.
            if (isGrayScale) _ticketButton.SetOnClickAction(null);
        }

        public void SetTicketCount(string cost)
        {
            _ticketCost.text = cost;
        }

        public void SetTimer(string time)
        {
            _timerText.text = time;
        }

        public EnhancedConciergeTierOfferController[] GetEnhancedConciergeTierOfferController() => enhancedConciergeTierOffer;

        public Sprite GetImageBg(int tier)
        {
            // Tiers are 1-based: tier 3 reads index 2 and needs at least three entries. A missing,
            // empty or too-short array, or tier 0, returns null.
            int tierIndex = tier - 1;
            if (enhancedTypeView == null || enhancedTypeView.Length == 0 ||
                tierIndex < 0 || tierIndex >= enhancedTypeView.Length)
            {
                return null;
            }
            return enhancedTypeView[tierIndex].shineSprite;
        }

        [Serializable]
        public class EnhancedTypeView
        {
            public string Name;
            public Sprite shineSprite;
        }

    }
}
