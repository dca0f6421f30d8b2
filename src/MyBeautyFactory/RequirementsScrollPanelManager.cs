/*
 * Scroll list that shows QuestsRequirementPanelData items in QuestsRequirementPanelUI views.
 */
namespace MyBeautyFactory
{
    public class RequirementsScrollPanelManager : AbstractScrollUIManager<QuestsRequirementPanelData, QuestsRequirementPanelUI>
    {
        
    }
}
