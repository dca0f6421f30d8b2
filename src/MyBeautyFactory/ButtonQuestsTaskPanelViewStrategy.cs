/*
 * Fills a quest task panel with title, icon and counter, plus one clickable button. After
 * clearing, it shows the icon and counter and exactly one of the two buttons.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class ButtonQuestsTaskPanelViewStrategy : QuestsTaskPanelViewStrategy
    {
        public override void SetView(QuestsTaskPanelData questsTaskPanelData, QuestsTaskPanelUI questsTaskPanelUI)
        {
            ClearPanel(questsTaskPanelUI);

            questsTaskPanelUI.SetTaskTitle(questsTaskPanelData.taskTitle);
            questsTaskPanelUI.SetTaskIcon(questsTaskPanelData.taskIcon, questsTaskPanelData.iconType);
            questsTaskPanelUI.SetTaskCounter(questsTaskPanelData.currentAmount, questsTaskPanelData.requiredAmount);

            questsTaskPanelUI.SetPanelButton(questsTaskPanelData.onPanelButtonClick);
            questsTaskPanelUI.SetTutorialButton(questsTaskPanelData.onTutorialButtonClick);

            // A tutorial callback swaps the buttons: when one is set only the tutorial button
            // shows, and when it is null only the panel button shows.
            bool shouldShowTutorialButton = questsTaskPanelData.onTutorialButtonClick != null;

            questsTaskPanelUI.SetSetTaskIconActive(true);
            questsTaskPanelUI.SetTaskCounterActive(true);
            questsTaskPanelUI.SetPanelButtonActive(!shouldShowTutorialButton);
            questsTaskPanelUI.SetTutorialButtonActive(shouldShowTutorialButton);
        }
    }
}
