/*
 * Draws a card with nothing in production: after clearing, it shows only the empty text and the
 * facility icon.
 */
namespace MyBeautyFactory
{
    public class NoneInProductionViewStrategy : BasicInProductionViewStrategy
    {
        public override void SetView(InProductionData panelData, InProductionUI panelUI)
        {
            ClearView(panelUI, panelData);

            panelUI.SetServiceFacilityIcon(panelData.facilityIconImage);

            panelUI.SetEmptyActive(true);
            panelUI.SetServiceFacilityIconActive(true);
        }
    }
}
