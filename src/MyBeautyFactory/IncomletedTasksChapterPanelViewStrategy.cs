/*
 * Layout for a chapter with tasks still open. Like the completed-tasks layout it shows the title,
 * teaser and in-progress panel, but it leaves the tasks-completed panel and its button off, so no
 * completion sound plays.
 */
namespace MyBeautyFactory
{
    public class IncomletedTasksChapterPanelViewStrategy : ChapterPanelViewStrategy
    {
        public override void SetView(ChapterPanelData chapterPanelData, ChapterPanelUI chapterPanelUI) {
             ClearPanel(chapterPanelUI);
             chapterPanelUI.SetChapterTitle(chapterPanelData.chapterTitle);
             chapterPanelUI.SetChapterTeaser(chapterPanelData.chapterTeaser);
             chapterPanelUI.SetChapterInProgressInfo(chapterPanelData.chapterInProgress);
             chapterPanelUI.SetChapterInProgressPanelActive(true);
             
             chapterPanelUI.SetChapterTeaserActive(chapterPanelData.isTeaserActive);
             chapterPanelUI.SetBacklogBubblesScrollPanelActive(chapterPanelData.isBacklogActive);
             chapterPanelUI.SetChapterInProgressInfoActive(chapterPanelData.isInProgressTextActive);
        }
    }
}
