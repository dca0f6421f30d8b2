/*
 * Start-chapter layout: title, teaser and the start button panel. Before the panel is switched on,
 * the button gets startChapterButtonData and its label's staff parameter gets the translation of
 * staffNameKey. The teaser follows isTeaserActive.
 */
namespace MyBeautyFactory
{
    public class StartChapterPanelViewStrategy : ChapterPanelViewStrategy
    {
        public override void SetView(ChapterPanelData chapterPanelData, ChapterPanelUI chapterPanelUI) {
             ClearPanel(chapterPanelUI);
             chapterPanelUI.SetChapterTitle(chapterPanelData.chapterTitle);
             chapterPanelUI.SetChapterTeaser(chapterPanelData.chapterTeaser);
             chapterPanelUI.SetStartChapterButton(chapterPanelData.startChapterButtonData);
             chapterPanelUI.SetStartChapterButtonLabelParamLoc(chapterPanelData.staffNameKey);
             chapterPanelUI.SetStartChapterButtonPanelActive(true);
             
             chapterPanelUI.SetChapterTeaserActive(chapterPanelData.isTeaserActive);
        }
    }
}
