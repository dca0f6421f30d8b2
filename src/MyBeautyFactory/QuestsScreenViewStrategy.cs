/*
 * Abstract base for strategies that lay out a QuestsScreenUI from a QuestsScreenData;
 * QuestsScreenController calls SetView when its view is created.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using SmartUI;

namespace MyBeautyFactory{
    public abstract class QuestsScreenViewStrategy
    {
        public abstract void SetView(QuestsScreenData questsScreenData, QuestsScreenUI questsScreenUI);

        /// <summary>
        /// Helper for subclasses that hides every panel, button and the speech bubble so a strategy
        /// can enable only what it needs. The avatar pivots and facility icons are left as they
        /// are.
        /// </summary>
        protected void ClearScreen(QuestsScreenUI questsScreenUI)
        {
            questsScreenUI.SetScreenTitlePanelChatActive(false);
            questsScreenUI.SetScreenTitlePanelBacklogActive(false);
            questsScreenUI.SetCloseButtonActive(false);
            questsScreenUI.SetConfirmChapterButtonActive(false);
            questsScreenUI.SetChapterPanelsScrollManagerActive(false);
            questsScreenUI.SetTalkButtonsPanelManagerActive(false);
            questsScreenUI.SetTasksScrollPanelManagerActive(false);
            questsScreenUI.SetStaffPrtraitsScrollPanelActive(false);
            questsScreenUI.SetStaffSpeechBubbleActive(false);
        }
    }
}
