/*
 * Binds the generic scroll UI manager to prerequisite item data and panels.
 */
using MyBeautyFactory;

public class PrerequisitesToolTipGridLayoutManager : AbstractScrollUIManager<PrerequisitesToolTipItemData, 
    PrerequisitesToolTipItemPanelUI>
{
}
