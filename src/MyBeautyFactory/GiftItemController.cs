/*
 * View holder for one reward item: on create it activates itself and applies its data's strategy
 * to the GiftItemUI; on destroy it deactivates.
 */
using SmartUI;

namespace MyBeautyFactory
{
   public class GiftItemController : IItemViewHolder<GiftItemData, GiftItemUI>
   {
      public override void OnViewCreate()
      {
         gameObject.SetActive(true);
         SetCardData(data);
      }

      public override void OnViewDestroy()
      {
         gameObject.SetActive(false);
      }

      protected virtual void SetCardData(GiftItemData data)
      {
         var panel = GetPopupUI();
         this.data.viewStrategy.SetView(data, panel);
      }
   }
}
