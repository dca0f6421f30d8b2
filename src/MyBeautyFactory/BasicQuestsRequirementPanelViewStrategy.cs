/*
 * Renders an unfinished quest requirement row. After ClearPanel hides every element, it fills the
 * title, facility icon and tutorial callback, then shows the title, and shows the icon only when a
 * sprite is supplied.
 */
using UnityEngine;

namespace MyBeautyFactory
{

	public class BasicQuestsRequirementPanelViewStrategy : QuestsRequirementPanelViewStrategy
	{


		public BasicQuestsRequirementPanelViewStrategy() { }


		public override void SetView(QuestsRequirementPanelData questsRequirementPanelData, QuestsRequirementPanelUI questsRequirementPanelUI)
		{
			ClearPanel(questsRequirementPanelUI);

			questsRequirementPanelUI.SetTaskTitle(questsRequirementPanelData.taskTitle);
			questsRequirementPanelUI.SetFacilityIcon(questsRequirementPanelData.facilityIconSprite);
			questsRequirementPanelUI.SetTutorialButton(questsRequirementPanelData.onTutorialButtonclick);

			bool bTutorialButtonExists = (questsRequirementPanelData.onTutorialButtonclick != null);
			
			questsRequirementPanelUI.SetTaskTitleActive(true);
			questsRequirementPanelUI.SetFacilityIconActive(questsRequirementPanelData.facilityIconSprite != null);
			// The checkmark slot and the help button never show together: the slot appears only
			// without a tutorial callback, and the checkmark inside it stays hidden from
			// ClearPanel.
			questsRequirementPanelUI.SetCheckmarkSlotActive(!bTutorialButtonExists);
			questsRequirementPanelUI.SetHelpButtonActive(bTutorialButtonExists);
		}
	}
}
