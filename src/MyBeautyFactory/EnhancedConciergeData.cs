/*
 * Plain container that the initializer fills and hands to EnhancedConciergeController. Any
 * callback may be left null, and the amount and speech fields are preformatted strings that
 * default to empty.
 */
namespace MyBeautyFactory
{
    using UnityEngine.Events;
    public class EnhancedConciergeData
    {
        public EnhancedConciergeBaseViewStategy viewStrategy;
        public UnityAction CloseButtonAction;
        public UnityAction BackButtonAction;
        public UnityAction InfoButtonAction;
        public UnityAction CollectVouchersAction;
        public UnityAction touchVouchersToolTipHandlerDownAction;
        public UnityAction touchVouchersToolTipHandlerUpAction;
        public string diamontsAmount = string.Empty;
        public string ticketsAmount = string.Empty;
        public string speechBubbleText = string.Empty;
    }
}
