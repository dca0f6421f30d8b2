/*
 * Tutorial view of the concierge panel. It works like the base view but also binds the collect
 * voucher button and shows the collect voucher panel. ClearView is inherited, so the back button
 * stays disabled while the info button is re-enabled.
 */
namespace MyBeautyFactory
{
    public class EnhancedConciergeTutorialViewStategy : EnhancedConciergeBaseViewStategy
    {
        #region Public Methods
        public override void SetView(EnhancedConciergeData data, EnhancedConciergeUI panel)
        {
            ClearView(panel);
            panel.SetCloseButton(data.CloseButtonAction);
            panel.SetInfoButton(data.InfoButtonAction);
            panel.SetBackButton(data.BackButtonAction);
            panel.SetCollectVoucherButton(data.CollectVouchersAction);
            panel.SetSpeechBubbleText(data.speechBubbleText);
            panel.SetInfoButtonEnable(true);
            panel.SetActiveCollectVoucherPanel();

            SetSetCurrencyAmount(data, panel);
        }
        #endregion
    }
}
