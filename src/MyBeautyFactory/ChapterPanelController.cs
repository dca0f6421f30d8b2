/*
 * Binds one chapter card to its ChapterPanelUI. Creating the view activates it and passes the
 * bound data to the data's chapter strategy, which chooses the sections that show. The four
 * getters forward to the same UI so that callers can fill the card's nested scroll lists. Each
 * getter returns null when no UI is available, so callers must check.
 */
using UnityEngine;
using SmartUI;

namespace MyBeautyFactory
{
    public class ChapterPanelController : IItemViewHolder<ChapterPanelData, ChapterPanelUI>
    {
        public override void OnViewCreate() {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy() {
            gameObject.SetActive(false);
        }
        
        protected virtual void SetCardData(ChapterPanelData chapterPanelData) {
            var popupUI = GetPopupUI();

            // Unlike the backlog bubble controller, a missing UI or strategy is skipped here with
            // nothing logged.
            if (popupUI == null) {
                return;
            }

            if (chapterPanelData.viewStrategy != null) {
                chapterPanelData.viewStrategy.SetView(chapterPanelData, popupUI);
            }
        }

        public BacklogBubblesScrollPanelManager GetBacklogBubblesScrollPanelManager() {
            var popupUI = GetPopupUI();

            if (popupUI == null) {
                return null;
            }

            return popupUI.GetBacklogBubblesScrollPanelManager();
        }
        
        /// <summary>
        /// Returns the second backlog list, which the finished-chapter strategy shows according to
        /// isThxBacklogActive.
        /// </summary>
        public BacklogBubblesScrollPanelManager GetThxBacklogBubblesScrollPanelManager() {
            var popupUI = GetPopupUI();

            if (popupUI == null) {
                return null;
            }

            return popupUI.GetThxBacklogBubblesScrollPanelManager();
        }

        public RequirementsScrollPanelManager GetRequirementsScrollPanelManager() {
            var popupUI = GetPopupUI();

            if (popupUI == null) {
                return null;
            }

            return popupUI.GetRequirementsScrollPanelManager();
        }

        public TasksScrollPanelManager GetTasksScrollPanelManager() {
            var popupUI = GetPopupUI();

            if (popupUI == null) {
                return null;
            }

            return popupUI.GetTasksScrollPanelManager();
        }
    }
}
