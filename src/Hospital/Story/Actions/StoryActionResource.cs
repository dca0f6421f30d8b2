/*
 * Advances buy, collect, produce, sell, harvest and put-on-sale goals from item notifications for
 * resource-code items. It matches either the "ANY_ITEM" tag or a specific MedicineRef.
 */
using Hospital.Story.Actions.Items;
using UnityEngine;

namespace Hospital.Story.Actions
{
    public class StoryActionResource : StoryAction
    {
        public StoryActionResource()
        {
        }

        public override void AddListener()
        {
            RemoveListener();
            StoryNotificationCenter.Instance.itemActionEvent.Notification += ResourceActionEvent_Notification;
        }

        public override void RemoveListener()
        {
            StoryNotificationCenter.Instance.itemActionEvent.Notification -= ResourceActionEvent_Notification;
        }

        void ResourceActionEvent_Notification(ActionEventItemArgs eventArgs)
        {
            if (!Completed)
			{
				if (eventArgs.ActionType == ActionType && eventArgs.ActionSubject == ActionSubject &&  Item.ItemType == StoryActionItem.StoryActionItemType.RESOURCE_ITEM_CODE)
				{
					// For an "ANY_ITEM" item, the event must also carry the tag "ANY_ITEM", and
					// the event's item itself is not compared.
					if (string.Equals("ANY_ITEM", Item.Tag))
					{
						if (string.Equals(eventArgs.Tag, Item.Tag))
						{
							AddProgress(eventArgs.Amount, true);
						}
					}
					else
					{
						StoryActionItemResourceItem resourceItem = Item as StoryActionItemResourceItem;
						// Otherwise the parsed MedicineRef must equal the event's item under
						// MedicineRef.Equals.
						if (resourceItem != null  &&  resourceItem.Item.Equals(eventArgs.Item))
						{
							AddProgress(eventArgs.Amount, true);
						}
					}
				}
            }
        }
	}
}
