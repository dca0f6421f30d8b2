/*
 * Plain data for one state of the treasure chest popup: the strategy that applies it, the click
 * and animation-finished callbacks, text keys, the amount, the sprites, and whether the gift icon
 * shows.
 */
using UnityEngine.Events;
using UnityEngine;

namespace MyBeautyFactory
{
    public class TreasureChestScreenData
    {
        public TreasureChestScreenViewStrategy viewStrategy;

        public UnityAction onScreenButtonClicked;
        public UnityAction onOpenBoxAnimationFinished;
        public string boxNameKey;

        public string giftNameKey;
        public string openingInfoKey;
        public bool isGiftShowed;
        public int giftAmount;
        public Sprite giftSmallIconSprite;
        public Sprite giftIconSprite;
    }
}
