/*
 * Holds everything the delivery popup view needs, built by EnhancedDeliveryInitializer.Open: the
 * strategy picked from the order state, texts, tier, button and touch actions, car tooltip
 * content, currency and time strings, speed-up cost and parallax speeds.
 */
using UnityEngine.Events;
using MireTra;

namespace MyBeautyFactory
{
    public class EnhancedDeliveryData
    {
        public EnhancedDeliveryBaseOrderViewStrategy viewStrategy;

        public string titleText;
        public string collectButtonText;
        public int enhancementTier;

        public UnityAction closeButtonAction;
        public UnityAction infoButtonAction;

        public UnityAction carToolTipTouchHandlerDownAction;
        public UnityAction carToolTipTouchHandlerUpAction;
        public UnityAction orderCarTooltipButtonAction;
        public EnhancedDeliveryOrderCarTooltipData enhancedDeliveryOrderCarTooltipData;

        public string diamontsAmount = string.Empty;
        public string ticketsAmount = string.Empty;

        public UnityAction touchVouchersToolTipHandlerDownAction;
        public UnityAction touchVouchersToolTipHandlerUpAction;

        public string timeLeft = string.Empty;
        public UnityAction speedUpDiamontsButtonAction;
        public int speedUpDiamontsCost;

        public UnityAction collectOrderButtonAction;
        /// <summary>
        /// Open fills three entries: all zero when the order is ready to collect, and nonzero
        /// speeds while waiting.
        /// </summary>
        public float[] parallexSpeed;
    }
}
