/*
 * Shows one reward's sprite and its amount range as text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory
{
   public class GiftItemUI : MonoBehaviour
   {
      [SerializeField]
      private Image giftItemToolImage;
	  [SerializeField]
	  private TextMeshProUGUI rangeText;

      public void SetItemSprite(Sprite sprite)
      {
         giftItemToolImage.sprite = sprite;
      }

      public void SetRangeText(int minValue, int maxValue)
      {
         // Min 2 and max 5 produce the text "2-5".
         rangeText.text = string.Format("{0}-{1}", minValue, maxValue);
      }
   }
}
