/*
 * List-item view holder that applies the data's strategy to its FrindshipManagementUI when its
 * view is created, and hides its GameObject on destroy.
 */
using SmartUI;
using UnityEngine;

namespace MyBeautyFactory
{
   public class FriendshipManagementController : IItemViewHolder<FriendshipManagementData, FrindshipManagementUI>
   {
      public override void OnViewCreate()
      {
         SetCardData(data);
      }

      private void SetCardData(FriendshipManagementData data)
      {
         var popupUI = GetPopupUI();
         // A missing UI only logs an error and leaves the view unset.
         if(popupUI == null)
         {
            Debug.LogError("ui is null");
            return;
         }
         data.strategy.SetView(data, popupUI);
      }

      public override void OnViewDestroy()
      {
         gameObject.SetActive(false);
      }
   }
}
