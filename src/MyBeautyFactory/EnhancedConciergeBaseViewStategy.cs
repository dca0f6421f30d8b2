/*
 * Default view strategy for the concierge panel. SetView clears the panel, binds the close, info
 * and back actions and the speech text, re-enables only the info button, shows the base offer
 * panel and then fills the currency counters. Subclasses override SetView and ClearView and reuse
 * the protected currency helper.
 */
namespace MyBeautyFactory
{
    public class EnhancedConciergeBaseViewStategy
    {
        #region Public Methods
        public virtual void SetView(EnhancedConciergeData data, EnhancedConciergeUI panel)
        {
            // ClearView is virtual, so a subclass override changes what gets cleared here; in this
            // class it leaves the back button disabled.
            ClearView(panel);
            panel.SetCloseButton(data.CloseButtonAction);
            panel.SetInfoButton(data.InfoButtonAction);
            panel.SetBackButton(data.BackButtonAction);
            panel.SetSpeechBubbleText(data.speechBubbleText);
            panel.SetInfoButtonEnable(true);
            panel.SetActiveBaseOfferPanel();

            SetSetCurrencyAmount(data, panel);
        }

        public virtual void ClearView(EnhancedConciergeUI panel)
        {
            panel.SetBackButtonEnable(false);
            panel.SetInfoButtonEnable(false);
        }
        #endregion

        protected void SetSetCurrencyAmount(EnhancedConciergeData data, EnhancedConciergeUI panel)
        {
            panel.SetDiamontsAmount(data.diamontsAmount);
            panel.SetTicketsAmount(data.ticketsAmount);
            panel.SetTouchVouchersToolTipHandlerDownAction(data.touchVouchersToolTipHandlerDownAction);
            panel.SetTouchVouchersToolTipHandlerUpAction(data.touchVouchersToolTipHandlerUpAction);
        }
    }
}
