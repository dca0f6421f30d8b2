/*
 * Fills an UnknownCustomerPanelUI from its data: progress bar, speed-up button and info action,
 * then sets up the hard-currency panel as a diamond panel.
 */
namespace MireTra
{
    public class UnknownCustomerPanelViewStrategy
    {

        public void SetView(UnknownCustomerPanelData data, UnknownCustomerPanelUI panel)
        {
            panel.SetWaitingProgressBar(data.currentTime, data.totaltime);
            panel.SetSpeedupButton(data.speedupButtonData);
            panel.SetInfoButton(data.infoButtonAction);

            CurrencyPanelInitializer.SetDiamondPanel(panel.GetHardCurrencyPanel());
        }
    }
}
