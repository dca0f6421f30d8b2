/*
 * Tracks build and move goals for a tagged building. Progress comes from build notifications that
 * match type, subject and tag, and from CheckIsBuild, which inspects the map when listening starts
 * and on RecalcProgress.
 */
using Hospital.Story.Actions.Items;
using UnityEngine;

namespace Hospital.Story.Actions
{
	public class StoryActionBuilding : StoryAction
	{
		public StoryActionBuilding()
		{
		}

		public override void AddListener()
		{
			RemoveListener();
			StoryNotificationCenter.Instance.buildActionEvent.Notification += BuildActionEvent_Notification;
			// Credits a building that is already on the map when listening begins, because no
			// build event will arrive for it.
			CheckIsBuild();
		}

        public override void RecalcProgress()
        {
			if (!Completed)
			{
				CheckIsBuild();
			}
        }

		public override void RemoveListener()
		{
			StoryNotificationCenter.Instance.buildActionEvent.Notification -= BuildActionEvent_Notification;
		}

		void BuildActionEvent_Notification(ActionEventTagArgs eventArgs)
		{
			if (!Completed  &&  eventArgs.ActionType == ActionType  &&  eventArgs.ActionSubject == ActionSubject  &&  Item.ItemType == StoryActionItem.StoryActionItemType.BUILDING_TAG  &&  string.Equals(eventArgs.Tag, Item.Tag))
			{
				AddProgress(eventArgs.Amount, true);
			}
		}

        private void CheckIsBuild()
        {
			// Only BUILD actions inspect the map; MOVE actions progress through notifications
			// alone.
			if (!Completed  &&  Item.ItemType == StoryActionItem.StoryActionItemType.BUILDING_TAG  &&  ActionType == StoryAction.StoryActionType.BUILD)
            {
				RotatableObject map = HospitalAreasMapController.Map.FindRotatableObject(Item.Tag, false);
				if (map != null)
				{
					if (map.GetState() == RotatableObject.State.working)
					{
						if (map is ProbeTable)
						{	
							if (HospitalAreasMapController.Map.allProbeTableOnMap != null  &&  HospitalAreasMapController.Map.allProbeTableOnMap.Count > 0)
							{
								// Raises progress to the table count less
								// DEFAULT_SAVE_PLANT_COUNTER: with 5 tables and Progress 2 it adds
								// 3 minus that constant.
								AddProgress(HospitalAreasMapController.Map.allProbeTableOnMap.Count - Progress - SaveLoadController.DEFAULT_SAVE_PLANT_COUNTER, true);
							}
						}
						else if (string.Equals(Item.Tag, "OilPress"))
						{
							AddProgress(1, true);
						}
						else if (string.Equals(Item.Tag, "palm3"))
						{
							AddProgress(1, true);
						} 
						else if (!map.GetBaseRoomInfo().multiple)
						{
							// A working building whose room info allows multiple copies adds
							// nothing here.
							AddProgress(1, true);
						}
					}
				}
			}
        }
    }
}
