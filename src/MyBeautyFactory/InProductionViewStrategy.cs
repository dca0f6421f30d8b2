/*
 * Draws a card with an item in production. It clears the panel, fills the item image, speed-up
 * button, buy option and progress bar, then turns them and the glow on.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class InProductionViewStrategy : BasicInProductionViewStrategy
    {
        public override void SetView(InProductionData panelData, InProductionUI panelUI)
        {
            ClearView(panelUI, panelData);

            panelUI.SetItemImage(panelData.itemImage);

            panelUI.SetSpeedUpButton(panelData.speedUpButtonData);
            panelUI.SetFreeButton(panelData.isForFree);

            // true marks this as the initial setup of the bar.
            panelUI.SetProgressBar(panelData.timePassed, panelData.timeRequired, true);

            panelUI.SetGlowActive(true);
            panelUI.SetGlowParticlesActive(true);
            panelUI.SetItemImageActive(true);
            panelUI.SetSpeedUPButtonActive(true);
            panelUI.SetProgressBarActive(true);
        }
    }
}
