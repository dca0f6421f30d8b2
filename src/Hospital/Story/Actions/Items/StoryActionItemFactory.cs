/*
 * Maps an item type to a new StoryActionItem that the caller still has to fill through Init or
 * LoadFromString.
 */
using UnityEngine;
using Hospital.Story.Actions.Items;
using Hospital;

namespace Hospital.Story.Actions.Items
{
    public class StoryActionItemFactory : MonoBehaviour
    {
        public StoryActionItemFactory()
        {
        }

        /// <summary>
        /// RESOURCE_ITEM_CODE, BUILDING_TAG, HELP_REQUEST_TYPE and CURRENCY_SOURCE get their own
        /// subclasses, and STORY_NAME_TAG gets the base class carrying that type. DEFAULT,
        /// CHAPTER_NAME and FEATURE_NAME return null, so callers must check the result.
        /// </summary>
        public static StoryActionItem CreateObjectOfType(StoryActionItem.StoryActionItemType itemType)
        {
            switch (itemType)
            {
                case StoryActionItem.StoryActionItemType.RESOURCE_ITEM_CODE:
                    return new StoryActionItemResourceItem();
                case StoryActionItem.StoryActionItemType.BUILDING_TAG:
                    return new StoryActionItemBuildingTag();
                case StoryActionItem.StoryActionItemType.HELP_REQUEST_TYPE:
                    return new StoryActionItemHelpRequestType();
				case StoryActionItem.StoryActionItemType.CURRENCY_SOURCE:
					return new StoryActionItemCurrency();
				case StoryActionItem.StoryActionItemType.STORY_NAME_TAG:
				return new StoryActionItem(itemType);
                default:
                    return null;
            }
        }
    }
}
