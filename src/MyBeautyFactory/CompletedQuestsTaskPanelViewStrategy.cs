/*
 * Shows a finished task. It clears the panel, sets only the title and turns on the checkmark and
 * its slot, leaving icon, counter and buttons hidden.
 */
namespace MyBeautyFactory
{
    public class CompletedQuestsTaskPanelViewStrategy: QuestsTaskPanelViewStrategy
    {
        public override void SetView(QuestsTaskPanelData questsTaskPanelData,QuestsTaskPanelUI questsTaskPanelUI)
        {
            ClearPanel(questsTaskPanelUI);

            questsTaskPanelUI.SetTaskTitle(questsTaskPanelData.taskTitle);

            questsTaskPanelUI.SetCheckmarkActive(true);
            questsTaskPanelUI.SetCheckmarkSlotActive(true);
        }
    }
}
