/*
 * Finished-chapter layout: sets the title, teaser, epilogue and in-progress text. It then shows
 * each section, including the second backlog list and the epilogue, only when that section's data
 * flag is true. No panel is forced on here.
 */
namespace MyBeautyFactory
{
    public class FinishedChapterPanelViewStrategy : ChapterPanelViewStrategy
    {
        public override void SetView(ChapterPanelData chapterPanelData, ChapterPanelUI chapterPanelUI) {
             ClearPanel(chapterPanelUI);
             chapterPanelUI.SetChapterTitle(chapterPanelData.chapterTitle);
             chapterPanelUI.SetChapterTeaser(chapterPanelData.chapterTeaser);
             chapterPanelUI.SetChapterEpilogue(chapterPanelData.chapterEpilogue);
             chapterPanelUI.SetChapterInProgressInfo(chapterPanelData.chapterInProgress);
             
             // ClearPanel has already hidden most of these sections, so a false flag keeps its
             // section hidden. The teaser flag also overrides a teaser left visible earlier.
             chapterPanelUI.SetChapterTeaserActive(chapterPanelData.isTeaserActive);
             chapterPanelUI.SetBacklogBubblesScrollPanelActive(chapterPanelData.isBacklogActive);
             chapterPanelUI.SetChapterInProgressInfoActive(chapterPanelData.isInProgressTextActive);
             chapterPanelUI.SetThxBacklogBubblesScrollPanelActive(chapterPanelData.isThxBacklogActive);
             chapterPanelUI.SetChapterEpilogueActive(chapterPanelData.isEpilogueActive);
        }
    }
}
