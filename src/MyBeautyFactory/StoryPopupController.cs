/*
 * Binds StoryPopupData to a StoryPopupUI as an item view holder. On view creation it activates its
 * game object and lets the data's view strategy push the data onto the UI that the inherited
 * GetPopupUI returns. On destroy it only deactivates the object. Its other public methods forward
 * to that same UI for the scroll panels, chapter visibility and chapter scroll position.
 */
using UnityEngine;
using UnityEngine.Events;
using SmartUI;

namespace MyBeautyFactory
{
    /// <summary>
    /// Controller designed to handle the <see cref="StoryPopupUI"/>
    /// </summary>
    public class StoryPopupController : IItemViewHolder<StoryPopupData, StoryPopupUI>
    {
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);

            // The strategy is read from data.viewStrategy, so the data must carry a non-null
            // strategy before the view is created.
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }
        #region Set Data
        protected virtual void SetCardData(StoryPopupData data)
        {
            StoryPopupUI storyPopupUI = GetPopupUI();
            data.viewStrategy.SetView(data, storyPopupUI);
        }

        #endregion

        public StaffPrtraitsScrollPanelManager GetStaffPortraitsScrollPanel()
        {
            StoryPopupUI storyPopupUI = GetPopupUI();
            return storyPopupUI.GetStaffPortraitsScrollPanel();
        }
        public ChapterPanelsScrollManager GetChapterPanelsScrollManager()
        {
            StoryPopupUI storyPopupUI = GetPopupUI();
            return storyPopupUI.GetChapterPanelsScrollManager();
        }
        public void SetChapterPanelsScrollActive(bool setActive)
        {
            StoryPopupUI storyPopupUI = GetPopupUI();
            storyPopupUI.SetChapterPanelsScrollActive(setActive);
        }
        public void SetMoreChaptersInfoActive(bool setActive)
        {
            StoryPopupUI storyPopupUI = GetPopupUI();
            storyPopupUI.SetMoreChaptersInfoActive(setActive);
        }
        /// <summary>
        /// The UI applies the value only while it is active in the hierarchy, and only after
        /// several frames.
        /// </summary>
        public void SetChaptersScrollRectScrollVerticalPosition(float value)
        {
            StoryPopupUI storyPopupUI = GetPopupUI();
            storyPopupUI.SetChaptersScrollRectScrollVerticalPosition(value);
        }
    }
}
