/*
 * Advances earn and get currency goals from currency notifications whose action type, subject and
 * tag all match the action's item exactly. Calling RemoveListener before subscribing keeps a
 * single handler when AddListener is called again.
 */
using Hospital.Story.Actions.Items;
using UnityEngine;

namespace Hospital.Story.Actions
{
    public class StoryActionCurrency : StoryAction
    {
        public StoryActionCurrency()
        {
        }

        public override void AddListener()
        {
            RemoveListener();
            StoryNotificationCenter.Instance.currencyActionEvent.Notification += EarnActionEvent_Notification;
        }

        public override void RemoveListener()
        {
            StoryNotificationCenter.Instance.currencyActionEvent.Notification -= EarnActionEvent_Notification;
        }

        void EarnActionEvent_Notification(ActionEventTagArgs eventArgs)
        {
            // The tag comparison is ordinal and case-sensitive, and no wildcard tag is accepted
            // here.
            if (!Completed  &&  eventArgs.ActionType == ActionType  &&  eventArgs.ActionSubject == ActionSubject  &&  string.Equals(eventArgs.Tag, Item.Tag))
            {
                AddProgress(eventArgs.Amount, true);
            }
        }
    }
}
