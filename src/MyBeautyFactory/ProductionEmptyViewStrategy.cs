/*
 * Shows the prompt state of the production info panel: it clears everything, then shows the
 * localized select title and the select text.
 */
namespace MyBeautyFactory
{
    public class ProductionEmptyViewStrategy : ProductionInformationBasicViewStrategy
    {
        const string selectItemKey = "PRODUCTION_SELECT_TITLE";

        public override void SetView(ProductionInfoData data, ProductionInformationUI infoUI)
        {
            ClearPanel(infoUI);

            infoUI.SetTitleName(I2.Loc.ScriptLocalization.Get(selectItemKey));
            infoUI.SetSelectTextActive(true);
        }
    }
}
