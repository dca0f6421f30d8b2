/*
 * Tier view of the concierge panel. It fills the currency first, binds the close, info and back
 * actions and the speech text, enables both the back and info buttons, and shows the tier offer
 * panel.
 */
namespace MyBeautyFactory
{
    public class EnhancedConciergeTierViewStategy : EnhancedConciergeBaseViewStategy
    {

        #region Public Methods
        public override void SetView(EnhancedConciergeData data, EnhancedConciergeUI panel)
        {
            // The base ClearView is called explicitly because this class's own ClearView override
            // is empty, so its two buttons are still reset before being enabled.
            base.ClearView(panel);

            SetSetCurrencyAmount(data, panel);

            panel.SetCloseButton(data.CloseButtonAction);
            panel.SetInfoButton(data.InfoButtonAction);
            panel.SetBackButton(data.BackButtonAction);
            panel.SetSpeechBubbleText(data.speechBubbleText);
            panel.SetBackButtonEnable(true);
            panel.SetInfoButtonEnable(true);
            panel.SetActiveTierOfferPanel();
        }

        public override void ClearView(EnhancedConciergeUI panel)
        {

        }
        #endregion
    }
}
