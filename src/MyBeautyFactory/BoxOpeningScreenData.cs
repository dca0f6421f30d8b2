/*
 * Carries what a view strategy needs to fill the box opening screen: texts, sprites, amount,
 * callbacks and the strategy itself.
 */
using UnityEngine;
using UnityEngine.Events;


namespace MyBeautyFactory
{
    public class BoxOpeningScreenData
    {
        public string boxNameKey;
        public int giftAmount;
        public Sprite giftIconSprite;
        public string giftNameKey;
        public Sprite giftSmallIconSprite;
        /// <summary>
        /// The chest strategy treats null here as a story box unless isPremiumBox is set.
        /// </summary>
        public LootboxGfxData lootboxGfxData;
        public UnityAction onOpenBoxAnimationFinished;
        public UnityAction onBoxAppearedAction;
        public UnityAction onScreenButtonClicked;
        public string openingInfoKey;
        public BoxOpeningScreenViewStrategy viewStrategy;
        public bool isPremiumBox;
        public Sprite[] treatmentIcons;
    }
}
