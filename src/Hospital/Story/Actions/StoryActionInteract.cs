/*
 * Advances complete, interact, remove and fill goals from interaction notifications, matching on
 * action type, subject and the exact item tag.
 */
using Hospital.Story.Actions.Items;
using UnityEngine;

namespace Hospital.Story.Actions
{
    public class StoryActionInteract : StoryAction
    {
        public StoryActionInteract()
        {
        }

        public override void AddListener()
        {
            RemoveListener();
            StoryNotificationCenter.Instance.interactActionEvent.Notification += InteractActionEvent_Notification;
        }

        public override void RemoveListener()
        {
            StoryNotificationCenter.Instance.interactActionEvent.Notification -= InteractActionEvent_Notification;
        }

        void InteractActionEvent_Notification(ActionEventTagArgs eventArgs)
        {
            if (!Completed)
			{
				if (eventArgs.ActionType == ActionType && eventArgs.ActionSubject == ActionSubject)
				{
                    // Only building-tag, story-name and feature-name items are matched, so events
                    // for an action whose item has any other type never add progress.
                    if (Item.ItemType == StoryActionItem.StoryActionItemType.BUILDING_TAG  ||  Item.ItemType == StoryActionItem.StoryActionItemType.STORY_NAME_TAG || Item.ItemType == StoryActionItem.StoryActionItemType.FEATURE_NAME)
                    {
                        // The comparison is ordinal and case-sensitive, and a null event tag
                        // matches only a null item tag.
                        if (string.Equals(eventArgs.Tag, Item.Tag))
                        {
						    AddProgress(eventArgs.Amount, true);
                        }
					}
				}
            }
        }
    }
}
