/*
 * Base story-action item that holds a Tag, taken from item data or from a save string, plus an
 * ItemType that subclasses set in their constructors. It saves as the checked ItemType value, then
 * '~', then Tag. Loading reads back only the part after the first '~'. Subclasses extend Init,
 * LoadFromString and GetSprite.
 */
using UnityEngine;
using System.Text;
using System;

namespace Hospital.Story.Actions.Items
{
    public class StoryActionItem
    {
        public StoryActionItem()
        {
            ItemType = StoryActionItemType.DEFAULT;
        }

        public StoryActionItem(StoryActionItemType itemType)
        {
            ItemType = itemType;
        }

		public enum StoryActionItemType
		{
			DEFAULT,
			BUILDING_TAG,
			CHAPTER_NAME,
			HELP_REQUEST_TYPE,
			RESOURCE_ITEM_CODE,
			CURRENCY_SOURCE,
			STORY_NAME_TAG,
			FEATURE_NAME,
		}

		public StoryActionItemType ItemType
        {
            get;
            protected set;
        }

        public string Tag
        {
            get;
            private set;
        }

        public virtual bool Init(StoryDataModel.ItemData data)
        {
            Tag = data.code;
            return true;
        }

        public virtual bool LoadFromString(string saveString)
        {
            if (!string.IsNullOrEmpty(saveString))
            {
                string[] data = saveString.Split('~');
                // A string with no '~' yields one element and fails, and a Tag that contains '~'
                // is cut at that character on load.
                if (data != null  &&  data.Length > 1)
                {
                    Tag = data[1];
                    return true;
                }
            }
            return false;
        }

        public virtual string SaveToString()
        {
            StringBuilder result = new StringBuilder();
            result.Append(Checkers.CheckedEnumValue(ItemType));
            result.Append('~');
            result.Append(Tag);

            return result.ToString();
        }

		public virtual Sprite GetSprite()
		{
			// Fallback icon that subclasses return when they have no specific sprite.
			return ResourcesHolder.Get().uiversalTaskIcon;
		}
    }
}
