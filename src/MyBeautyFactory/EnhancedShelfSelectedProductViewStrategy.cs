/*
 * Fills a selected-product panel from its data. It resets the checkmark and counter first, then
 * applies the sprite, the check state with the held and required amounts, and the opacity flag.
 */
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace MyBeautyFactory
{
    public class EnhancedShelfSelectedProductViewStrategy
    {
        public void SetView(EnhancedShelfSelectedProductData data, EnhancedShelfSelectedProductUI panel)
        {
            ClearScreen(panel);
            panel.SetProductSprite(data.selectedProductSprite);
            panel.SetActiveCheckMarkAndResourceAmount(data.isCheckMarkOn, data.currentAmount, data.requiredAmount);
            panel.SetProductOpacity(data.isCheckMarkOn);
        }

        protected void ClearScreen(EnhancedShelfSelectedProductUI panel)
        {
            // Relies on the defaults, which briefly show the checkmark and "0/0" until SetView
            // writes the real amounts.
            panel.SetActiveCheckMarkAndResourceAmount(false);
        }
    }
}
