/*
 * Renders a finished quest requirement. After ClearPanel hides everything, it sets the title and
 * shows the title, the checkmark slot and the checkmark, leaving the facility icon and help button
 * hidden.
 */
namespace MyBeautyFactory
{

	public class CompletedQuestsRequirementPanelViewStrategy : QuestsRequirementPanelViewStrategy
	{


		public CompletedQuestsRequirementPanelViewStrategy() { }


		public override void SetView(QuestsRequirementPanelData questsRequirementPanelData, QuestsRequirementPanelUI questsRequirementPanelUI)
		{
			ClearPanel(questsRequirementPanelUI);

			questsRequirementPanelUI.SetTaskTitle(questsRequirementPanelData.taskTitle);
			questsRequirementPanelUI.SetCheckmarkSlotActive(true);
			questsRequirementPanelUI.SetCheckmarkActive(true);

			questsRequirementPanelUI.SetTaskTitleActive(true);
		}
	}
}
