/*
 * One reward entry: its view strategy, tool sprite, and the min and max amounts shown.
 */
using UnityEngine;

namespace MyBeautyFactory
{
   public class GiftItemData
   {
      public GiftItemViewStrategy viewStrategy;
      public Sprite giftItemToolSprite;
      public int giftItemToolMinValue;
      public int giftItemToolMaxValue;
   }
}
