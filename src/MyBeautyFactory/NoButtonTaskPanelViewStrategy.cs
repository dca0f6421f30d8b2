/*
 * Fills a quest task panel with title, icon, counter and the checkmark slot, leaving the panel
 * button hidden as ClearPanel left it.
 */
namespace MyBeautyFactory
{
    public class NoButtonTaskPanelViewStrategy:QuestsTaskPanelViewStrategy
    {
        public override void SetView(QuestsTaskPanelData questsTaskPanelData,QuestsTaskPanelUI questsTaskPanelUI)
        {
            ClearPanel(questsTaskPanelUI);

            questsTaskPanelUI.SetTaskTitle(questsTaskPanelData.taskTitle);
            questsTaskPanelUI.SetTaskIcon(questsTaskPanelData.taskIcon, questsTaskPanelData.iconType);
            questsTaskPanelUI.SetTaskCounter(questsTaskPanelData.currentAmount, questsTaskPanelData.requiredAmount);

            questsTaskPanelUI.SetSetTaskIconActive(true);
            questsTaskPanelUI.SetTaskCounterActive(true);
            questsTaskPanelUI.SetCheckmarkSlotActive(true);

            // The tutorial button is the only button that may appear, and only when its callback
            // is set.
            bool shouldShowTutorialButton = questsTaskPanelData.onTutorialButtonClick != null;
            questsTaskPanelUI.SetTutorialButtonActive(shouldShowTutorialButton);
        }
    }
}
