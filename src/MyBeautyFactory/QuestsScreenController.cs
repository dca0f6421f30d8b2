/*
 * Binds a QuestsScreenData item to its QuestsScreenUI view through the SmartUI item-view-holder
 * base. On creation it activates its object and hands both the data and the view to the data's
 * view strategy, which decides what the screen shows. The getter methods pass through to the
 * sub-panel managers held by the view and return null when no view is available.
 */
using I2.Loc;
using UnityEngine;
using SmartUI;
using ScriptableObjectArchitecture;
using UnityEngine.Events;

namespace MyBeautyFactory{

    public class QuestsScreenController : IItemViewHolder<QuestsScreenData, QuestsScreenUI>
    {
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            // data is the holder's current item, inherited from the base class; it is applied only
            // after the object is switched on.
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Does nothing when no view is bound or the data carries no strategy. All layout decisions
        /// live in the strategy, and subclasses can change this by overriding.
        /// </summary>
        protected virtual void SetCardData(QuestsScreenData questsScreenData)
        {
            QuestsScreenUI popup_UI = GetPopupUI();
            if (popup_UI == null)
                return;

            // set view strategy
            if (questsScreenData.viewStrategy != null)
                questsScreenData.viewStrategy.SetView(questsScreenData, popup_UI);
        }

        public StaffPrtraitsScrollPanelManager GetStaffPrtraitsScrollPanel()
        {
            QuestsScreenUI popup_UI = GetPopupUI();
            if (popup_UI == null)
                return null;

            return popup_UI.GetStaffPrtraitsScrollPanel();
        }

        public ChapterPanelsScrollManager GetChapterPanelsScrollManager()
        {
            QuestsScreenUI popup_UI = GetPopupUI();
            if (popup_UI == null)
                return null;

            return popup_UI.GetChapterPanelsScrollManager();
        }

        public TalkButtonsPanelManager GetTalkButtonsPanelManager()
        {
            QuestsScreenUI popup_UI = GetPopupUI();
            if (popup_UI == null)
                return null;

            return popup_UI.GetTalkButtonsPanelManager();
        }

        public TasksScrollPanelManager GetTasksScrollPanelManager()
        {
            QuestsScreenUI popup_UI = GetPopupUI();
            if (popup_UI == null)
                return null;

            return popup_UI.GetTasksScrollPanelManager();
        }

        /// <summary>
        /// Forwards a normalized ScrollRect position, where 0 is the bottom and 1 the top. The view
        /// ignores the call while its object is inactive in the hierarchy.
        /// </summary>
        public void SetChaptersScrollRectScrollVerticalPosition(float value)
        {
            QuestsScreenUI popup_UI = GetPopupUI();
            popup_UI.SetChaptersScrollRectScrollVerticalPosition(value);
        }
    }
}
