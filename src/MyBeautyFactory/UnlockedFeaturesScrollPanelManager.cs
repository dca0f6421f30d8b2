/*
 * Scroll list typed for unlocked-feature data and card UIs; all behaviour is inherited.
 */
namespace MyBeautyFactory
{
    public class UnlockedFeaturesScrollPanelManager : AbstractScrollUIManager<UnlockedFeatureData, UnlockedFeaturePanelUI>
    {
    }
}
