/*
 * Sets a GiftItemUI's sprite and range text from GiftItemData; ClearPanel has no body.
 */
namespace MyBeautyFactory
{
   public class GiftItemViewStrategy
   {
      public void SetView(GiftItemData data, GiftItemUI panel)
      {
         panel.SetItemSprite(data.giftItemToolSprite);
         panel.SetRangeText(data.giftItemToolMinValue, data.giftItemToolMaxValue);
      }

      public void ClearPanel(GiftItemUI panel)
      {

      }
   }
}
