/*
 * Carries the expand button's data and whether the expand slot is active, which defaults to true.
 */
namespace MyBeautyFactory
{
    public class ProductionExpandData
    {
        public ButtonUI2Data expandButtonData;
        public bool active = true;
    }
}
