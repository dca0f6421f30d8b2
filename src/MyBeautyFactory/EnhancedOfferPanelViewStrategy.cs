/*
 * Fills an EnhancedOfferPanelUI from an EnhancedOfferData. It clears touch handlers first and then
 * sets the buy button, labels, icon, pointer actions, discount background and tier view. Last, it
 * fires an animator trigger.
 */
using MireTra;
namespace MyBeautyFactory
{
    public class EnhancedOfferPanelViewStrategy 
    {
        public void SetView(EnhancedOfferData data, EnhancedOfferPanelUI enhancedOfferPanelUI)
        {
            enhancedOfferPanelUI.ClearTouchHandlers();
            enhancedOfferPanelUI.SetBuyButtonObjectActive(true);
            enhancedOfferPanelUI.SetOfferButton(data.onClick);
            enhancedOfferPanelUI.SetPriceLabel(data.price);
            enhancedOfferPanelUI.SetLocalOfferIcon(data.offerIcon, false);
            enhancedOfferPanelUI.SetOfferNameLabel(data.offerName);
            enhancedOfferPanelUI.SetOfferAmountLabel(data.offerAmount);
            enhancedOfferPanelUI.SetOnPointerDown(data.onPointerDown);
            enhancedOfferPanelUI.SetOnPointerUp(data.onPointerUp);
            enhancedOfferPanelUI.SetBgAmountActive(data.showDiscount);
            enhancedOfferPanelUI.SetEnhancedTypeView(data.enhancedTier);
            var animator = enhancedOfferPanelUI.GetAnimator();
            // The trigger fires only when the panel has an animator and the data names a non-empty
            // trigger. Otherwise the animator state is left as it was.
            if(animator != null && !string.IsNullOrEmpty(data.triggerName))
            {
                animator.SetTrigger(data.triggerName);
            }
        }
    }
}
