/*
 * Copies an ExpandPopupData's close and buy actions, price and area sprite onto an ExpandPopupUI
 * in one SetView call.
 */
using MyBeautyFactory;

namespace MyBeautyFactory
{

    public class ExpandPopupViewStratey
    {
        public void SetView(ExpandPopupData data, ExpandPopupUI expand)
        {
            expand.SetCloseButton(data.onButtonClose);
            expand.SetBuyButton(data.onButtonBuy, data.price);
            expand.SetAreaSprite(data.areaSprite);
            
        }
    }
}
