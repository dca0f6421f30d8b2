/*
 * View for the gift info popup: shows coin and experience values as text, binds the close button
 * and rebuilds the reward scroll from gift item data.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
   public class GiftInfoPopupUI : MonoBehaviour
   {
      [SerializeField]
	  private ButtonUI closeButton;
	  [SerializeField]
	  private GiftInfoRewardPanelManager giftInfoRewardPanelManager;
      [SerializeField]
      private TextMeshProUGUI coinsValue;
	  [SerializeField]
	  private TextMeshProUGUI expValue;
      
      public void SetCloseButton(UnityAction OnClick)
      {
		 // Only the click action is set; the other button arguments are null.
		 closeButton.SetButton(OnClick, null, null, null);
      }

      public void SetRewards(GiftItemData[] giftsData)
      {
         // Clearing first means repeated calls replace the reward list rather than append to it.
         giftInfoRewardPanelManager.ClearScroll();

         for(int i = 0; i < giftsData.Length; i++)
         {
            giftInfoRewardPanelManager.AddView(giftsData[i]);
         }
      }

      public void SetCoinsValue(int coinsAmount)
      {
         coinsValue.text = coinsAmount.ToString();
      }

      public void SetExpValue(int expAmount)
      {
         expValue.text = expAmount.ToString();
      }

      public GiftInfoRewardPanelManager GetGiftInfoRewardPanelManager()
	  {
		 return giftInfoRewardPanelManager;
      }

      public void DestroyView()
      {
         // Destroys only when inactive in the hierarchy; an active popup is left as is.
         if(!gameObject.activeInHierarchy)
         {
            Destroy(gameObject);
            return;
         }
      }
   }
}
