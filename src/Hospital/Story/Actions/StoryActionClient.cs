/*
 * Counts treat-client notifications whose type and subject match this action, for a matching tag,
 * or for any tag when the item tag is one of two wildcards.
 */
using Hospital.Story.Actions.Items;
using UnityEngine;

namespace Hospital.Story.Actions
{
    public class StoryActionClient : StoryAction
    {
        public StoryActionClient()
        {
        }

        public override void AddListener()
        {
            RemoveListener();
            StoryNotificationCenter.Instance.clientActionEvent.Notification += ClientActionEvent_Notification;
        }

        public override void RemoveListener()
        {
            StoryNotificationCenter.Instance.clientActionEvent.Notification -= ClientActionEvent_Notification;
        }

        void ClientActionEvent_Notification(ActionEventTagArgs eventArgs)
        {
			if (!Completed  &&  eventArgs.ActionType == ActionType  &&  eventArgs.ActionSubject == ActionSubject)
			{
				// When the item tag is "ANY_TREATMENT_ROOM" or "ANY_PRODUCTION_BUILDING", any
				// event tag passes.
				if (string.Equals(eventArgs.Tag, Item.Tag)  
				|| string.Equals(Item.Tag, "ANY_TREATMENT_ROOM") 
				|| string.Equals(Item.Tag, "ANY_PRODUCTION_BUILDING")) 
				{
					AddProgress(eventArgs.Amount, true);
				}
			}
        }
    }
}
