/*
 * Draws a card with only the item image and an initialized progress bar. Unlike
 * InProductionViewStrategy, it leaves the speed-up button hidden and does not turn the glow on.
 */
namespace MyBeautyFactory
{
    public class TempItemProductionViewStrategy : BasicInProductionViewStrategy
    {
        public override void SetView(InProductionData panelData, InProductionUI panelUI)
        {
            ClearView(panelUI, panelData);


            panelUI.SetItemImage(panelData.itemImage);

            panelUI.SetProgressBar(panelData.timePassed, panelData.timeRequired, true);

            panelUI.SetGlowActive(false);
            panelUI.SetItemImageActive(true);
            panelUI.SetProgressBarActive(true);
        }
    }
}
