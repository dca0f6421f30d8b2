/*
 * Holds the expansion popup's area sprite, buy and close actions, and price.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class ExpandPopupData
    {
        public Sprite areaSprite;
        public UnityAction onButtonBuy;
        public UnityAction onButtonClose;
        public int price;
    }
}
