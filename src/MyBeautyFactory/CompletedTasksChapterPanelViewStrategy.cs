/*
 * Completed-tasks layout: title, teaser, the in-progress panel and text, and the tasks-completed
 * panel with its button. The teaser, backlog and in-progress text follow their data flags.
 */
namespace MyBeautyFactory
{
    public class CompletedTasksChapterPanelViewStrategy : ChapterPanelViewStrategy
    {
        public override void SetView(ChapterPanelData chapterPanelData, ChapterPanelUI chapterPanelUI) {
             ClearPanel(chapterPanelUI);
             chapterPanelUI.SetChapterTitle(chapterPanelData.chapterTitle);
             chapterPanelUI.SetChapterTeaser(chapterPanelData.chapterTeaser);
             chapterPanelUI.SetTasksCompletedButton(chapterPanelData.onTasksCompletedButtonClick);
             
             chapterPanelUI.SetChapterInProgressInfo(chapterPanelData.chapterInProgress);
             chapterPanelUI.SetChapterInProgressPanelActive(true);
             
             // Switching this panel on plays the chapter-completed sound, so the sound plays every
             // time this strategy runs.
             chapterPanelUI.SetTasksCompletedPanelActive(true);
             
             chapterPanelUI.SetChapterTeaserActive(chapterPanelData.isTeaserActive);
             chapterPanelUI.SetBacklogBubblesScrollPanelActive(chapterPanelData.isBacklogActive);
             chapterPanelUI.SetChapterInProgressInfoActive(chapterPanelData.isInProgressTextActive);
        }
    }
}
