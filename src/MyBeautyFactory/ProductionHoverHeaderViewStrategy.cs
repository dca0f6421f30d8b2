/*
 * Pushes every hover header field into the UI in one pass. The tips button's visibility follows
 * whether tipsButtonAction is null, while the navigation buttons get their callbacks with no
 * change to their visibility.
 */
namespace MyBeautyFactory
{
    public class ProductionHoverHeaderViewStrategy
    {
        public void SetView(ProductionHoverHeaderData data, ProductionHoverHeaderUI panel)
        {
            panel.SetTitleLoc(data.titleTerm);
            panel.SetPreviousProductionButton(data.previousProductionButtonAction);
            panel.SetNextProductionButton(data.nextProductionButtonAction);
            panel.SetPaginationIndicator(data.currentPageId, data.totalPagesCount);
            panel.SetTipsButton(data.tipsButtonAction);
        }
    }
}
