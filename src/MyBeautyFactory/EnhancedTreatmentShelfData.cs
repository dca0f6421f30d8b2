/*
 * Holds the shelf strategy and the array of offer entries to display.
 */
namespace MyBeautyFactory
{
    public class EnhancedTreatmentShelfData
    {
        public EnhancedTreatmentShelfViewStrategy viewStrategy;
        public EnhancedShelfOfferData[] enhancedShelfOfferDatas;
    }
}
