/*
 * Turns a character's beauty pack rewards into gift item data, capped by MAX_REWARD_VISIBLE_ITEM,
 * and sends it with a close callback to the popup controller. Disabling the panel unblocks camera
 * input and closes the popup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
   public class GiftInfoPopupInitializer : UIInitializer
   {
      private const int MAX_REWARD_VISIBLE_ITEM = 4;
      [SerializeField]
      private GiftInfoPopupController giftInfoPopupController;

      private void OnDisable()
      {
         // Restores camera input whenever the panel is disabled, however it was closed.
         ReferenceHolder.Get().engine.MainCamera.BlockUserInput = false;
         Exit();
      }

      public void InitializeUI(HospitalCharacterInfo info)
      {
         SetGiftData(info);
      }

      public override void Exit()
      {
         UIManager.onClosePanel(UiPanel.GiftInfoPopUp);
      }

      public void SetGiftData(HospitalCharacterInfo info)
      {
         // A null character, a missing pack, or a null or empty reward list leaves the popup
         // uninitialized.
         if(info != null && info.BeautyPack != null)
         {
            List<GiftItemData> giftDataList = new List<GiftItemData>();
            List<BeautyPackReward> beautyPaitRewards = info.BeautyPack.GetAllBeautyPackRewards();
            // With more than 4 rewards the cap drops to 3. So 2 rewards show 2, 4 show all 4,
            // and 6 show the first 3.
            int togglePrevRewardItemNumber = MAX_REWARD_VISIBLE_ITEM;

            if(beautyPaitRewards != null && beautyPaitRewards.Count > 0)
            {
               if(beautyPaitRewards.Count > MAX_REWARD_VISIBLE_ITEM)
               {
                  togglePrevRewardItemNumber -= 1;
               }

               // Loops over every reward, but only items below the cap are added.
               for(int i = 0; i < beautyPaitRewards.Count; i++)
               {
                  if(i < togglePrevRewardItemNumber)
                  {
                     GiftItemData data = new GiftItemData()
                     {
                        viewStrategy = new GiftItemViewStrategy(),
                        giftItemToolSprite = beautyPaitRewards[i].Reward.GetSprite(),
                        giftItemToolMinValue = beautyPaitRewards[i].RangeMin,
                        giftItemToolMaxValue = beautyPaitRewards[i].RangeMax
                     };

                     giftDataList.Add(data);
                  }
               }

               // Coins and experience are always sent as zero here.
               GiftInfoPopupData initializeData = new GiftInfoPopupData()
               {
                  viewStrategy = new GiftInfoPopupViewStrategy(),
                  giftsData = giftDataList.ToArray(),
                  cointAmount = 0,
                  expAmount = 0,
                  onCloseButtonClick = () => Exit()
               };

               giftInfoPopupController.Initialize(initializeData);
            }
         }
      }
   }
}
