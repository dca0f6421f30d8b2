/*
 * Scroll manager that holds the shelf's offer views.
 */
namespace MyBeautyFactory
{
    public class EnhancedTreatmentShelfScrollPanelManager : AbstractScrollUIManager<EnhancedShelfOfferData, EnhancedShelfOfferUI>
    {
    }
}
