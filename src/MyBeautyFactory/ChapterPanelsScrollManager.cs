/*
 * Scroll list that shows ChapterPanelData items in ChapterPanelUI views.
 */
namespace MyBeautyFactory
{
    public class ChapterPanelsScrollManager : AbstractScrollUIManager<ChapterPanelData, ChapterPanelUI>
    {

    }
}
