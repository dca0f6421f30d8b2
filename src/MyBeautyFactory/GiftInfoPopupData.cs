/*
 * Data for the gift info popup: view strategy, close callback, reward items, and coin and
 * experience amounts.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
   public class GiftInfoPopupData
   {
      public GiftInfoPopupViewStrategy viewStrategy;

      public UnityAction onCloseButtonClick;
      public GiftItemData[] giftsData;
      public int cointAmount;
      public int expAmount;
   }
}
