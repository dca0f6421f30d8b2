/*
 * Base strategy for an in-production panel. SetView is an empty hook for subclasses, and ClearView
 * hides the panel's elements before a subclass shows its own.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class BasicInProductionViewStrategy
    {
        public virtual void SetView(InProductionData panelData, InProductionUI panelUI)
        {

        }

        public void ClearView(InProductionUI inProductionUI, InProductionData panelData)
        {
            inProductionUI.SetGlowActive(false);
            // Glow particles stay visible whenever productsCount is nonzero, so a cleared panel
            // can still show them.
            inProductionUI.SetGlowParticlesActive(panelData.productsCount != 0);
            inProductionUI.SetEmptyActive(false);
            inProductionUI.SetServiceFacilityIconActive(false);
            inProductionUI.SetItemImageActive(false);
            inProductionUI.SetSpeedUPButtonActive(false);
            inProductionUI.SetProgressBarActive(false);
        }
    }
}
