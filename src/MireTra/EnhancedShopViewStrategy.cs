/*
 * Pushes an EnhancedShopData's pointer handlers, title, close action and currency amount onto an
 * EnhancedShopUI in a single SetView call.
 */
namespace MireTra {
    public class EnhancedShopViewStrategy {
        public EnhancedShopViewStrategy() {}

        public void SetView(EnhancedShopData enhancedShopData, EnhancedShopUI enhancedShopUI) {
            // Existing touch handlers are cleared before the new pointer-down and pointer-up
            // actions are set.
            enhancedShopUI.ClearTouchHandlers();
            enhancedShopUI.SetOnPointerDown(enhancedShopData.onInfoPointerDownAction);
            enhancedShopUI.SetOnPointerUp(enhancedShopData.onInfoPointerUpAction);
            enhancedShopUI.SetTitle(enhancedShopData.ScreenTitle);
            enhancedShopUI.SetCloseButton(enhancedShopData.OnButtonExit);
            enhancedShopUI.SetCurrencyAmount(enhancedShopData.currencyAmount);
        }
    }
}
