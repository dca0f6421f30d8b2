/*
 * Base for the quest task panel strategies: each SetView draws one panel layout. ClearPanel hides
 * every optional element first, so nothing from a previous layout stays visible.
 */
namespace MyBeautyFactory
{
    public abstract class QuestsTaskPanelViewStrategy
    {
        public abstract void SetView(QuestsTaskPanelData questsTaskPanelData, QuestsTaskPanelUI questsTaskPanelUI);

        /// <summary>
        /// The title is not touched here; each strategy sets it.
        /// </summary>
        protected void ClearPanel(QuestsTaskPanelUI questsTaskPanelUI)
        {
            questsTaskPanelUI.SetPanelButtonActive(false);
            questsTaskPanelUI.SetTutorialButtonActive(false);
            questsTaskPanelUI.SetCheckmarkActive(false);
            questsTaskPanelUI.SetCheckmarkSlotActive(false);
            questsTaskPanelUI.SetSetTaskIconActive(false);
            questsTaskPanelUI.SetTaskCounterActive(false);
        }
    }
}
