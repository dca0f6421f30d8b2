/*
 * Fills the enhanced shop screen. The base strategy first disables the back and concierge buttons.
 * It then sets the diamond and ticket amounts with the voucher tooltip actions, the title, the
 * close action and the back action, and enables the back button. The concierge variant does the
 * same clearing and currency setup but wires and enables the concierge button instead. Because its
 * back button is never re-enabled, each strategy shows exactly one of the two buttons.
 */
using MireTra;
namespace MyBeautyFactory
{
    public class EnhancedShopBaseViewStrategy 
    {
        public virtual void SetView(EnhancedShopData enhancedShopData, EnhancedShopUI enhancedShopUI)
        {
            Clear(enhancedShopUI);
            SetSetCurrencyAmount(enhancedShopData, enhancedShopUI);
            enhancedShopUI.SetTitle(enhancedShopData.screenTitle);
            enhancedShopUI.SetCloseButton(enhancedShopData.onExitButton);
            enhancedShopUI.SetBackButton(enhancedShopData.onBackButton);
            enhancedShopUI.SetBackButtonEnable(true);
        }

        /// <summary>
        /// Disables both optional buttons, so that each strategy turns on only its own button
        /// afterwards.
        /// </summary>
        public void Clear(EnhancedShopUI enhancedShopUI)
        {
            enhancedShopUI.SetBackButtonEnable(false);
            enhancedShopUI.SetConciergeButtonEnable(false);
        }

        protected void SetSetCurrencyAmount(EnhancedShopData enhancedShopData, EnhancedShopUI enhancedShopUI)
        {
            enhancedShopUI.SetDiamontsAmount(enhancedShopData.diamontsAmount);
            enhancedShopUI.SetTicketsAmount(enhancedShopData.ticketsAmount);
            enhancedShopUI.SetTouchVouchersToolTipHandlerDownAction(enhancedShopData.touchVouchersToolTipHandlerDownAction);
            enhancedShopUI.SetTouchVouchersToolTipHandlerUpAction(enhancedShopData.touchVouchersToolTipHandlerUp);
        }
    }

    /// <summary>
    /// Leaves the back button disabled by Clear and shows only the concierge button.
    /// </summary>
    public class EnhancedShopConciergeViewStrategy: EnhancedShopBaseViewStrategy 
    {
        public override void SetView(EnhancedShopData enhancedShopData, EnhancedShopUI enhancedShopUI)
        {
            Clear(enhancedShopUI);
            SetSetCurrencyAmount(enhancedShopData, enhancedShopUI);
            enhancedShopUI.SetTitle(enhancedShopData.screenTitle);
            enhancedShopUI.SetCloseButton(enhancedShopData.onExitButton);
            enhancedShopUI.SetConciergeButton(enhancedShopData.onConciergerButton);
            enhancedShopUI.SetConciergeButtonEnable(true);
            enhancedShopUI.SetDiamontsAmount(enhancedShopData.diamontsAmount);
        }
    }
}
