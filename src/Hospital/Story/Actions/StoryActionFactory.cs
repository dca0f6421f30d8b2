/*
 * Picks the StoryAction subclass that tracks a given action type and returns a new, unconfigured
 * instance.
 */
using UnityEngine;
using Hospital;

namespace Hospital.Story.Actions
{
    public class StoryActionFactory : MonoBehaviour
    {
        public StoryActionFactory()
        {
        }

        public static StoryAction CreateObjectOfType(StoryAction.StoryActionType actionType)
        {
            // Several types share one tracker. BUILD and MOVE use building tracking; COMPLETE,
            // INTERACT, REMOVE and FILL use tag interaction; EARN and GET use currency. BUY,
            // COLLECT, PRODUCE, SELL, HARVEST and PUT_ON_SALE use resource items, and ASK and HELP
            // use help requests. DONATE and TREAT have their own classes.
            switch (actionType)
            {
                case StoryAction.StoryActionType.BUILD:
                case StoryAction.StoryActionType.MOVE:
                    return new StoryActionBuilding();
				case StoryAction.StoryActionType.COMPLETE:
				case StoryAction.StoryActionType.INTERACT:
				case StoryAction.StoryActionType.REMOVE:
				case StoryAction.StoryActionType.FILL:
					return new StoryActionInteract();
				case StoryAction.StoryActionType.EARN:
				case StoryAction.StoryActionType.GET:
					return new StoryActionCurrency();
				case StoryAction.StoryActionType.BUY:
				case StoryAction.StoryActionType.COLLECT:
				case StoryAction.StoryActionType.PRODUCE:
				case StoryAction.StoryActionType.SELL:
				case StoryAction.StoryActionType.HARVEST:
				case StoryAction.StoryActionType.PUT_ON_SALE:
					return new StoryActionResource();
                case StoryAction.StoryActionType.DONATE:
                    return new StoryActionDonate();
                case StoryAction.StoryActionType.ASK:
                case StoryAction.StoryActionType.HELP:
                    return new StoryActionHelp();
				case StoryAction.StoryActionType.TREAT:
					return new StoryActionClient();
                default:
                    // Any other type, including DEFAULT, returns null.
                    return null;
            }
        }
    }
}
