/*
 * Locked-chapter layout: the title, teaser and locked panel. ClearPanel has hidden the other
 * sections it covers, and the teaser follows isTeaserActive.
 */
namespace MyBeautyFactory
{
    public class RequirementsChapterPanelViewStrategy : ChapterPanelViewStrategy
    {
        public override void SetView(ChapterPanelData chapterPanelData, ChapterPanelUI chapterPanelUI) {
             ClearPanel(chapterPanelUI);
             chapterPanelUI.SetChapterTitle(chapterPanelData.chapterTitle);
             chapterPanelUI.SetChapterTeaser(chapterPanelData.chapterTeaser);
             chapterPanelUI.SetChapterLockedPanelActive(true);
            
             chapterPanelUI.SetChapterTeaserActive(chapterPanelData.isTeaserActive);
        }
    }
}
