/*
 * Everything a strategy needs to draw one customer avatar: one sprite per feature layer, where
 * null hides that layer, plus the click callback, the strategy itself and the display flags.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class CustomerAvatarData
    {
        public Sprite chestSprite;
        public Sprite earSprite;
        public Sprite eyebrowsSprite;
        public Sprite eyesMakeupSprite;
        public Sprite eyesSprite;
        public Sprite faceSprite;
        public Sprite glasesSprite;
        public Sprite hairsBackSprite;
        public Sprite hairsFrontSprite;
        public Sprite mouthSprite;
        public Sprite neckSprite;
        public Sprite noseSprite;
        public Sprite clothSprite;
        public UnityAction onAvatarButtonClick;
        public CustomerAvatarViewStrategy viewStrategy;
        public SelectionState selectionState;
        public bool isPremium = false;
        public bool isCustomerInService = false;
        public bool isGrayScale = false;

        /// <summary>
        /// Strategies overwrite the stored value with invisible while the tutorial flag is off;
        /// invisible hides the selection frame.
        /// </summary>
        public enum SelectionState
        {
            invisible,
            deselected,
            selected
        }
    }
}
