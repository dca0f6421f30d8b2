/*
 * Copies coins, experience, close action and reward items from GiftInfoPopupData onto
 * GiftInfoPopupUI; ClearPanel has no body.
 */
namespace MyBeautyFactory
{
   public class GiftInfoPopupViewStrategy
   {
      public void SetView(GiftInfoPopupData data, GiftInfoPopupUI panel)
      {
         panel.SetCoinsValue(data.cointAmount);
         panel.SetExpValue(data.expAmount);
         panel.SetCloseButton(data.onCloseButtonClick);
         panel.SetRewards(data.giftsData);
      }

      public void ClearPanel(GiftInfoPopupUI panel)
      {

      }
   }
}
