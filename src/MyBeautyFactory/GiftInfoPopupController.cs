/*
 * View holder for the gift info popup: on create it shows itself and lets the data's view strategy
 * fill its GiftInfoPopupUI.
 */
using SmartUI;

namespace MyBeautyFactory
{
	public class GiftInfoPopupController : IItemViewHolder<GiftInfoPopupData, GiftInfoPopupUI>
   {
      public override void OnViewCreate()
      {
         gameObject.SetActive(true);
         SetGiftData(data);
      }

      public override void OnViewDestroy()
      {
         gameObject.SetActive(false);
      }

      protected virtual void SetGiftData(GiftInfoPopupData data)
      {
         var panel = GetPopupUI();
         // Uses this.data's strategy with the passed data; both are the same object when called
         // from OnViewCreate.
         this.data.viewStrategy.SetView(data, panel);
      }

      public GiftInfoRewardPanelManager GetGiftInfoRewardPanelManager()
      {
         var popupUI = GetPopupUI();
         if (popupUI == null)
         {
            return null;
         }
         return popupUI.GetGiftInfoRewardPanelManager();
      }

      public override void DestroyGameObject()
      {
         // GiftInfoPopupUI.DestroyView removes the object only while it is inactive in the
         // hierarchy.
         var panel = GetPopupUI();
         panel.DestroyView();
      }
   }
}
