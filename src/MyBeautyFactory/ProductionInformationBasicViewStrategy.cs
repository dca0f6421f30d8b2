/*
 * Base class for production info panel strategies. Each subclass SetView shown here starts with
 * ClearPanel, which hides the optional elements. As a result, each state shows only what it turns
 * back on.
 */
namespace MyBeautyFactory
{
    public abstract class ProductionInformationBasicViewStrategy
    {
        public abstract void SetView(ProductionInfoData data, ProductionInformationUI infoUI);

        protected void ClearPanel(ProductionInformationUI infoUI)
        {
            // The title is not hidden here, so it keeps its previous active state unless a
            // strategy sets it.
            infoUI.SetCureTimeActive(false);
            infoUI.SetStorageImageActive(false);
            infoUI.SetItemsInStorageActive(false);
            infoUI.SetProductionRequiredActive(false);
            infoUI.SetTimerImageActive(false);
            infoUI.SetSubtitleActive(false);
            infoUI.SetSelectTextActive(false);
            infoUI.SetUnlockTextActive(false);
            infoUI.SetPadlockIconActive(false);
            infoUI.SetSeparatorActive(false);
            infoUI.SetLevelParamManagerActive(false);
            infoUI.SetAddToQueueButtonActive(false);
        }
    }
}
