/*
 * Holds what a tool slot needs when items are short: the icon, the current and required counts,
 * the diamond price of the shortfall and the buy-button callback. UpgradeInitializer fills it, and
 * the not-enough view strategy reads it.
 */
namespace MyBeautyFactory
{
    using UnityEngine;
    using UnityEngine.Events;

    public class NotEnoughUpgradeToolPanelData : IUpgradeToolPanelData {
        /// <summary>
        /// UpgradeInitializer computes this as the unit diamond price times the shortfall.
        /// </summary>
        public int MissingToolsPrice {
            get { return missingToolsPrice; }
            set => missingToolsPrice = value;
        }

        public UnityAction OnBuyButtonClick {
            get { return onBuyButtonClick; }
            set => onBuyButtonClick = value;
        }

        public Sprite ToolSprite {
            get { return toolSprite; }
            set => toolSprite = value;
        }

        public int CurrentToolAmount {
            get { return currentToolAmount; }
            set => currentToolAmount = value;
        }

        public int RequiredToolAmount {
            get { return requiredToolAmount; }
            set => requiredToolAmount = value;
        }

        private int missingToolsPrice;

        private UnityAction onBuyButtonClick;

        private int currentToolAmount;

        private int requiredToolAmount;

        private Sprite toolSprite;
    }
}
