/*
 * Advances donation goals from one of two notifications, chosen by the action subject. Resource
 * donations match on the MedicineRef item; other subjects match on currency tag and chapter.
 */
using Hospital.Story.Actions.Items;
using UnityEngine;

namespace Hospital.Story.Actions
{
	public class StoryActionDonate : StoryAction
    {
        public StoryActionDonate()
        {
        }

        public override void AddListener()
        {
            RemoveListener();

            // Any subject other than RESOURCE listens for currency donations.
            if (ActionSubject == StoryAction.StoryActionSubject.RESOURCE)
            {
                StoryNotificationCenter.Instance.donateItemActionEvent.Notification += DonateItemActionEvent_Notification;
            }
            else
            {
                StoryNotificationCenter.Instance.donateCurrencyActionEvent.Notification += DonateCurrencyActionEvent_Notification;
            }
        }

        /// <summary>
        /// Both events are detached whatever the subject, so AddListener can switch events cleanly
        /// if the subject differs from the last subscription.
        /// </summary>
        public override void RemoveListener()
        {
            StoryNotificationCenter.Instance.donateItemActionEvent.Notification -= DonateItemActionEvent_Notification;
            StoryNotificationCenter.Instance.donateCurrencyActionEvent.Notification -= DonateCurrencyActionEvent_Notification;
        }

        void DonateItemActionEvent_Notification(ActionEventItemArgs eventArgs)
        {
			if (!Completed  &&  eventArgs.ActionType == ActionType && eventArgs.ActionSubject == ActionSubject  &&  Item.ItemType == StoryActionItem.StoryActionItemType.RESOURCE_ITEM_CODE)
			{
				StoryActionItemResourceItem resourceItem = Item as StoryActionItemResourceItem;
				if (resourceItem != null)
				{
					// Matching uses MedicineRef.Equals against the donated item, not the Tag
					// string.
					if (resourceItem.Item.Equals(eventArgs.Item))
					{
						AddProgress(eventArgs.Amount, true);
					}
				}
            }
        }

        void DonateCurrencyActionEvent_Notification(ActionEventTagArgs eventArgs)
        {
            if (!Completed  &&  eventArgs.ActionType == ActionType  &&  eventArgs.ActionSubject == ActionSubject  && string.Equals(eventArgs.Tag, Item.Tag) )
            {
				// An event tied to a chapter counts only for an action in the chapter with the
				// same ID, while an event with no chapter counts for every chapter.
				if (eventArgs.StoryChapter != null  &&  eventArgs.StoryChapter.ID == chapter.ID)
				{
					AddProgress(eventArgs.Amount, true);
				}
				else if (eventArgs.StoryChapter == null)
				{
					AddProgress(eventArgs.Amount, true);
				}
            }
        }
    }
}
