/*
 * Advances ask and help goals from help notifications whose type and subject match and whose help
 * request type fits the action's help-request item.
 */
using Hospital.Story.Actions.Items;
using UnityEngine;

namespace Hospital.Story.Actions
{
	public class StoryActionHelp : StoryAction
	{
		public StoryActionHelp()
		{
		}

		public override void AddListener()
		{
			RemoveListener();
			StoryNotificationCenter.Instance.helpActionEvent.Notification += HelpActionEvent_Notification;
		}

		public override void RemoveListener()
		{
			StoryNotificationCenter.Instance.helpActionEvent.Notification -= HelpActionEvent_Notification;
		}

		void HelpActionEvent_Notification(ActionEventHelpArgs eventArgs)
		{
			if (!Completed  &&  eventArgs.ActionType == ActionType  &&  eventArgs.ActionSubject == ActionSubject  &&  Item.ItemType == StoryActionItem.StoryActionItemType.HELP_REQUEST_TYPE)
			{
				StoryActionItemHelpRequestType storyHelpRequestType = Item as StoryActionItemHelpRequestType;
				if (storyHelpRequestType != null)
				{
					// ANY_HELP_REQUEST and UNKNOWN on the item accept every event type; otherwise
					// the types must be equal, so an item of ANY_HELP_REQUEST counts a help event
					// of any type.
					if (storyHelpRequestType.helpRequestType == eventArgs.HelpRequestType  ||  storyHelpRequestType.helpRequestType == HelpRequestType.ANY_HELP_REQUEST  ||  storyHelpRequestType.helpRequestType == HelpRequestType.UNKNOWN)
					{
						AddProgress(eventArgs.Amount, true);
					}
				}
			}
		}
    }
}
