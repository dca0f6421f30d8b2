/*
 * Plain data for one card in the unlocked-features scroll. dataType selects the strategy that
 * renders it, and that strategy reads only the fields of its kind plus the pointer callbacks.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class UnlockedFeatureData
    {
        /// <summary>
        /// Each value maps to one strategy in UnlockedFeaturePanelController.
        /// </summary>
        public enum UnlockedType { Building, Medicine, StoryChapter, Gift }
        public UnlockedType dataType;
        //building stuff
        public Sprite buildingImage;
        //medicine Stuff
        public Sprite medicineImage;
        //story chapter stuff
        public string storyChapterText;
        public Sprite storyCharacterImage;
        //gift stuff
        public int giftAmount;
        public Sprite giftImage, giftMiniature;

        /// <summary>
        /// Read by the pointer callbacks, not by the strategies.
        /// </summary>
        public ToolTipData toolTipData;

        public UnityAction onPointerDown, onPointerUp;

        public Sprite unlockedFeatureIcon;

        /// <summary>
        /// Read by the building, medicine and story-chapter strategies; the gift strategy leaves
        /// the badge hidden.
        /// </summary>
        public bool doesFeatureBadgeNewAppear;
    }
}
