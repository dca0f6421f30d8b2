/*
 * Base for the chapter card layouts. ClearPanel hides the locked, in-progress, start-button,
 * tasks-completed, epilogue, backlog and in-progress text sections, and leaves the teaser and the
 * second backlog list alone. Each subclass calls ClearPanel first and then switches its own
 * sections back on.
 */
namespace MyBeautyFactory
{
    public abstract class ChapterPanelViewStrategy
    {
        public abstract void SetView(ChapterPanelData chapterPanelData, ChapterPanelUI chapterPanelUI);

        protected void ClearPanel(ChapterPanelUI chapterPanelUI) {
            chapterPanelUI.SetStartChapterButtonPanelActive(false);
            chapterPanelUI.SetChapterLockedPanelActive(false);
            chapterPanelUI.SetChapterInProgressPanelActive(false);
            chapterPanelUI.SetTasksCompletedPanelActive(false);
            chapterPanelUI.SetChapterEpilogueActive(false);
            chapterPanelUI.SetBacklogBubblesScrollPanelActive(false);
            chapterPanelUI.SetChapterInProgressInfoActive(false);
        }
    }
}
