/*
 * Base for quest requirement row renderers. ClearPanel hides the checkmark, its slot, the help
 * button, the facility icon and the title, so a reused row starts blank and each subclass switches
 * on only what it needs.
 */
namespace MyBeautyFactory
{

	public abstract class QuestsRequirementPanelViewStrategy
	{


		public abstract void SetView(QuestsRequirementPanelData questsRequirementPanelData, QuestsRequirementPanelUI questsRequirementPanelUI);
		

		protected QuestsRequirementPanelViewStrategy() { }


		protected void ClearPanel(QuestsRequirementPanelUI questsRequirementPanelUI)
		{
			questsRequirementPanelUI.SetCheckmarkActive(false);
			questsRequirementPanelUI.SetCheckmarkSlotActive(false);
			questsRequirementPanelUI.SetHelpButtonActive(false);
			
			questsRequirementPanelUI.SetFacilityIconActive(false);
			questsRequirementPanelUI.SetTaskTitleActive(false);
		}
	}
}
